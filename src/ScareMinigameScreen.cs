/*
 * Runs a timed button-sequence minigame over a zoomed scare image. After START_OF_EVENT ticks, the
 * player must press the shoulder or trigger matching each code in Buttons before that step's
 * Timings count runs out. Finishing the sequence exits through Win, while a wrong press or an
 * expired count goes through Die. Draw samples the storyboard at the same tick to place the camera
 * and overlay, renders the image cube, then shows the current prompt and a faint preview of the
 * next one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class ScareMinigameScreen : MenuScreen
{

    const int START_OF_EVENT = 30;

    ScareChallenge m_scareChallenge;
    EndOfLevelManager m_eolManager;
    BatchCubeDrawManager m_imageDrawManager;
    BasicEffect m_effect;
    Texture2D m_texColorOverlay;
    Texture2D m_texColorBlack;
    DepthStencilState depthBufferState;

    PlayerIndex m_controllingPlayer;
    /// <summary>
    /// Starts at -1 so the first HandleInput makes it 0; until then Draw only clears the screen.
    /// </summary>
    int m_time = -1;
    /// <summary>
    /// Ticks left for the current button, reloaded from Timings on each correct press.
    /// </summary>
    int m_timeLeft;

    /// <summary>
    /// Index of the button being asked for; it equals Buttons.Length once the sequence is done.
    /// </summary>
    int m_buttonIdx;

    /// <summary>
    /// Static so that a new screen can dispose the instance left by an earlier one before starting
    /// its own.
    /// </summary>
    static SoundEffectInstance seiScary;

    GamePlayScreen m_gs;
    public ScareMinigameScreen(GamePlayScreen gs, ScareChallenge scareChallenge, PlayerIndex controllingPlayer): base("")
    {
        m_gs = gs;

        TransitionOnTime = TimeSpan.Zero;
        TransitionOffTime = new TimeSpan(0, 0, 0, 1, 0);

        ControllingPlayer = controllingPlayer;
        m_controllingPlayer = controllingPlayer;

        m_scareChallenge = scareChallenge;

        m_timeLeft = m_scareChallenge.Timings[0];

        // TexNum must be 1 to 6, because GenererCubeImage at the end of the constructor reads
        // m_eolManager.
        switch (m_scareChallenge.TexNum)
        {
            case 1: m_eolManager = EndOfLevelCreator.Centered_Scary1(); break;
            case 2: m_eolManager = EndOfLevelCreator.Centered_Scary2(); break;
            case 3: m_eolManager = EndOfLevelCreator.Centered_Scary3(); break;
            case 4: m_eolManager = EndOfLevelCreator.Centered_Scary4(); break;
            case 5: m_eolManager = EndOfLevelCreator.Centered_Scary5(); break;
            case 6: m_eolManager = EndOfLevelCreator.Centered_Scary6(); break;
        }

        m_effect = new BasicEffect(AvDu.Inst.GraphicsDevice);
        depthBufferState = new DepthStencilState();
        depthBufferState.DepthBufferEnable = true;

        if (seiScary != null)
            seiScary.Dispose();

        seiScary = EndOfLevelCreator.seScary.CreateInstance();
        seiScary.Play();

        m_imageDrawManager = new BatchCubeDrawManager(GenererCubeImage(), m_eolManager.Tex);
    }

    public override void HandleInput(InputState input)
    {
        m_time++;

        m_eolManager.Storyboard.CheckSoundTriggers(m_time);

        // During the lead-in, input is ignored and the time limit does not run down.
        if (m_time < START_OF_EVENT)
            return;


        if (input.IsNewButtonPress(Buttons.LeftShoulder, m_controllingPlayer) ||
            input.IsNewButtonPress(Buttons.RightShoulder, m_controllingPlayer) ||
            input.IsNewButtonPress(Buttons.LeftTrigger, m_controllingPlayer) ||
            input.IsNewButtonPress(Buttons.RightTrigger, m_controllingPlayer))
        {
            // Codes 1 to 4 stand for left shoulder, right shoulder, left trigger and right
            // trigger. When several are pressed on one tick, one match is enough; a press with no
            // match dies.
            if ((input.IsNewButtonPress(Buttons.LeftShoulder, m_controllingPlayer) && m_scareChallenge.Buttons[m_buttonIdx] == 1) ||
                (input.IsNewButtonPress(Buttons.RightShoulder, m_controllingPlayer) && m_scareChallenge.Buttons[m_buttonIdx] == 2) ||
                (input.IsNewButtonPress(Buttons.LeftTrigger, m_controllingPlayer) && m_scareChallenge.Buttons[m_buttonIdx] == 3) ||
                (input.IsNewButtonPress(Buttons.RightTrigger, m_controllingPlayer) && m_scareChallenge.Buttons[m_buttonIdx] == 4))
            {
                m_buttonIdx++;
                if (m_buttonIdx >= m_scareChallenge.Buttons.Length)
                {
                    Win();
                }
                else
                {
                    m_timeLeft = m_scareChallenge.Timings[m_buttonIdx];
                }
                int i = MathH.RandomInt(1, 4);
                if (i == 1)
                    EndOfLevelCreator.seGun1.Play();
                if (i == 2)
                    EndOfLevelCreator.seGun2.Play();
                if (i == 3)
                    EndOfLevelCreator.seGun3.Play();
                if (i == 4)
                    EndOfLevelCreator.seGun4.Play();
            }
            else
            {
                Die();
            }
        }
        else
        {
            // Idle ticks count down; with a limit of 3 the count goes 2, 1, 0, -1, so death comes
            // on the fourth idle tick.
            m_timeLeft--;
            if (m_timeLeft < 0)
                Die();
        }
    }

    void Win()
    {
        ExitScreen();
    }

    /// <summary>
    /// ScareChallengeManager.LifeLost is static, so the first death goes to GotoDeath1 and any
    /// later death goes to GotoDeath2 while the flag stays true.
    /// </summary>
    void Die()
    {
        EndOfLevelCreator.seDeath1.Play();
        if (ScareChallengeManager.LifeLost == false)
        {
            ScareChallengeManager.LifeLost = true;
            m_gs.GotoDeath1();
        }
        else
        {
            m_gs.GotoDeath2();
        }
        ExitScreen();
    }

    public override void LoadContent()
    {
        // Each 1x1 texture is refilled with its color in every Draw and stretched over the full
        // 1280x720 screen.
        m_texColorOverlay = new Texture2D(AvDu.Inst.GraphicsDevice, 1, 1);
        m_texColorBlack = new Texture2D(AvDu.Inst.GraphicsDevice, 1, 1);
    }

    public override void UnloadContent()
    {
        m_texColorOverlay.Dispose();
        m_texColorBlack.Dispose();
        m_effect.Dispose();
        depthBufferState.Dispose();

        seiScary.Dispose();
    }
    List<OptimizedCube> GenererCubeImage()
    {
        List<OptimizedCube> lc = new List<OptimizedCube>();
        // The cube is a twentieth of the image's pixel size with depth 1; a 1280x720 image gives
        // 64x36x1, with VCenter at (-64, -36, 0).
        Vector3 VTaille = new Vector3(m_eolManager.Tex.Width/20.0f, m_eolManager.Tex.Height / 20.0f, 1);
        Vector3 VCenter = new Vector3(-VTaille.X, -VTaille.Y, 0);

        lc.Add(new OptimizedCube(new CUBE_SETUP(m_eolManager.Tex.Width, m_eolManager.Tex.Height, 1, 1), VTaille, VCenter, 0, -1, -1, -1, -1));

        return lc;
    }
    public override void Draw(GameTime gameTime)
    {
        Vector3 CamPosition;
        Vector3 CamTarget;
        Color colorOverlay;
        float shakeCam;
        m_eolManager.Storyboard.CalculateVisuals(m_time, out CamPosition, out CamTarget, out colorOverlay, out shakeCam);

        AvDu.Inst.GraphicsDevice.Textures[0] = null;

        m_texColorOverlay.SetData(new[] { colorOverlay });

        m_texColorBlack.SetData(new Color[] {Color.Black});

        AvDu.Inst.GraphicsDevice.DepthStencilState = depthBufferState;
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);

        if (m_time < 0)
            return;



        Matrix mlaVue = Matrix.CreateLookAt(CamPosition, CamTarget, Vector3.Up);
        // The 45-degree view with near plane 1 and far plane 1000 keeps the storyboard's camera
        // distances of about 85 to 110 in range.
        Matrix mlaProj = Matrix.CreatePerspectiveFieldOfView(MathHelper.Pi / 4, AvDu.Inst.GraphicsDevice.Viewport.AspectRatio, 1, 1000);
        m_effect.TextureEnabled = true;
        m_effect.EnableDefaultLighting();
        m_effect.World = Matrix.Identity;
        
        // SpriteBatch queues sprites until End, so the overlay and prompts land on top of the cube
        // drawn inside the batch.
        AvDu.Inst.SpriteBatch.Begin();


        m_imageDrawManager.Draw(AvDu.Inst.GraphicsDevice, m_effect, mlaVue, mlaProj);
        AvDu.Inst.SpriteBatch.Draw(m_texColorOverlay, new Rectangle(0, 0, 1280, 720), Color.White);
        

        float slideX = 0;
        float slideY = 0;

        int delaisEnFrame = 10;

        if (m_time >= START_OF_EVENT)
        {
            if (m_buttonIdx < m_scareChallenge.Buttons.Length)
            {

                // Ticks passed since this button was asked for; the slide-in lasts delaisEnFrame
                // ticks.
                int timeUsed = m_scareChallenge.Timings[m_buttonIdx] - m_timeLeft;

                if (timeUsed < delaisEnFrame)
                {
                    // Example: at timeUsed 4, force is (10-4)/10 = 0.6, an offset of 0.6*275 =
                    // 165 pixels.
                    float force = (delaisEnFrame - timeUsed) * 1.0f / delaisEnFrame;

                    // The prompt slides in from the side tied to its code: 1 from below, 2 from
                    // the right, 3 from the left, 4 from above.
                    if (m_scareChallenge.Buttons[m_buttonIdx] == 1)
                        slideY = force;
                    if (m_scareChallenge.Buttons[m_buttonIdx] == 2)
                        slideX = force;
                    if (m_scareChallenge.Buttons[m_buttonIdx] == 3)
                        slideX = -force;
                    if (m_scareChallenge.Buttons[m_buttonIdx] == 4)
                        slideY = -force;
                }

                int posX = (1280 - 275) / 2;
                int posY = (720 - 275) / 2;
                AvDu.Inst.SpriteBatch.Draw(
                    m_scareChallenge.ButtonsTexture[m_buttonIdx],
                    new Rectangle((int)(posX + slideX * 275), (int)(posY + slideY * 275), 275, 275),
                    Color.White);

            }

            // The next button is shown at 150 pixels and alpha 75, 300 pixels from the centre spot
            // (565, 285) toward its code's side, and it moves with the current slide.
            if (m_buttonIdx + 1 < m_scareChallenge.Buttons.Length)
            {
                int posXSucc = 1280 / 2 - 150 / 2;
                int posYSucc = 720 / 2 - 150 / 2;
                if (m_scareChallenge.Buttons[m_buttonIdx + 1] == 1)
                    posYSucc += 300;
                if (m_scareChallenge.Buttons[m_buttonIdx + 1] == 2)
                    posXSucc += 300;
                if (m_scareChallenge.Buttons[m_buttonIdx + 1] == 3)
                    posXSucc -= 300;
                if (m_scareChallenge.Buttons[m_buttonIdx + 1] == 4)
                    posYSucc -= 300;

                AvDu.Inst.SpriteBatch.Draw(
                    m_scareChallenge.ButtonsTexture[m_buttonIdx + 1],
                    new Rectangle((int)(posXSucc + slideX * 275), (int)(posYSucc + slideY * 275), 150, 150),
                    Color.FromNonPremultiplied(255, 255, 255, 75));
            }

        }
        // TransitionAlpha runs 0..255, so the volume follows the fade-out from 1 down to 0. It is
        // set in Draw, which still runs during the transition off, when HandleInput does not.
        seiScary.Volume = this.TransitionAlpha / 255.0f;

        // During transitions, a black layer with alpha 255 - TransitionAlpha darkens the whole
        // frame.
        if (TransitionAlpha != 255)
        {
            AvDu.Inst.SpriteBatch.Draw(
                    m_texColorBlack,
                    new Rectangle(0, 0, 1280, 720),
                    Color.FromNonPremultiplied(255, 255, 255, 255 - TransitionAlpha));
        }
        

        
        
        AvDu.Inst.SpriteBatch.End();



        base.Draw(gameTime);
    }
}
