/*
 * Runs the branching story: each situation from AvDu.Inst.Situations shows a still or animated
 * full-screen image and waits for A, B, X or Y, whose 1-based links pick the next situation. A
 * press starts a fade to black lasting FADE_LENGTH input frames, and only then does HandleInput
 * move on. It calls refreshFromSitNum, which swaps textures, plays cues, records continue unlocks
 * and may hand off to a minigame, buy or scare screen. The frame counter that drives animation and
 * fades advances in HandleInput, so it pauses whenever another screen holds input. GotoDeath1 and
 * GotoDeath2 let other code force the death situations.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

    public class GamePlayScreen : GameScreen
    {
        /// <summary>
        /// Zero-based index into AvDu.Inst.Situations; the links stored in a situation are
        /// one-based and get 1 subtracted.
        /// </summary>
        int m_sitNum;
        /// <summary>
        /// Texture of the situation before the current one; refreshFromSitNum unloads it on the
        /// following change, so at most two situation textures stay loaded.
        /// </summary>
        TexMan m_texLast;
        TexMan m_texNow;
        PlayerIndex m_playerIndex;
        /// <summary>
        /// Input frames between a press and the switch; Draw's fade adds 255 / 40 = 6 per frame, so
        /// it reaches 234 on frame 39.
        /// </summary>
        const int FADE_LENGTH = 40;
        /// <summary>
        /// Counts HandleInput calls since the current situation appeared; reset to 0 on each change
        /// so the fade-in and animation restart.
        /// </summary>
        int m_currentFrameNum;
        /// <summary>
        /// Frame of the pending press, or -1 when no choice is pending; while it is set, further
        /// presses are ignored.
        /// </summary>
        int m_buttonPressFrameNum = -1;
        Buttons m_buttonPressed = Buttons.A;
        /// <summary>
        /// Countdown for the bestiary unlock overlay: full opacity above 30, fading out over its
        /// last 30 frames.
        /// </summary>
        int m_timeLeftToDisplayUnlock;
        /// <summary>
        /// Situation to return to when A is pressed on the first death screen.
        /// </summary>
        int m_sitNumAfterDeath1;
        public GamePlayScreen(int pSituationNumber, PlayerIndex playerIndex)
        {
            m_playerIndex = playerIndex;
            m_sitNum = pSituationNumber;
            // Loads the starting situation through the same path as later changes, so its cues and
            // unlocks apply too; the scare check is skipped because AddScreen has not yet set
            // ScreenManager.
            refreshFromSitNum(new TexMan(AvDu.Inst.Situations[pSituationNumber].imageName));
        }
        public void GotoDeath1()
        {
            // Remember where the player was so HandleInput can send them back after the death
            // screen.
            m_sitNumAfterDeath1 = m_sitNum;
            m_sitNum = AvDu.SITNUM_DEATH1;
            // Cancel any pending choice and restart the frame count so the death screen fades in
            // from black.
            m_buttonPressFrameNum = -1;
            m_currentFrameNum = 0;
            refreshFromSitNum(new TexMan(AvDu.Inst.Situations[AvDu.SITNUM_DEATH1].imageName));
        }
        public void GotoDeath2()
        {
            m_buttonPressFrameNum = m_currentFrameNum;
            // Unlike GotoDeath1, no return situation is recorded; pressing A here removes the
            // screen.
            m_sitNum = AvDu.SITNUM_FINAL_DEATH;
            m_buttonPressFrameNum = -1;
            m_currentFrameNum = 0;
            refreshFromSitNum(new TexMan(AvDu.Inst.Situations[AvDu.SITNUM_FINAL_DEATH].imageName));
        }

        void refreshFromSitNum(TexMan texNow)
        {
            // Prints the one-based situation number to the console.
            Console.WriteLine(m_sitNum+1);
            // On the first call m_texLast is still null; the empty catch lets that and any other
            // Unload failure pass so the swap below still happens.
            try
            {
                m_texLast.Unload();
            }
            catch (Exception)
            {
            }
            m_texLast = m_texNow;
            m_texNow = texNow;
            // Cues are only started when the situation names one.
            if (AvDu.Inst.Situations[m_sitNum].musicCueName != "")
            {
                AvDu.Inst.PlayMusic(AvDu.Inst.Situations[m_sitNum].musicCueName);
            }
            if (AvDu.Inst.Situations[m_sitNum].soundCueName != "")
            {
                AvDu.Inst.PlaySound(AvDu.Inst.Situations[m_sitNum].soundCueName);
            }
            // Each continue flag is saved only the first time it is set, so revisiting a continue
            // situation writes nothing.
            if (m_sitNum == AvDu.SITNUM_CONTINUE)
            {
                if (!AvDu.Inst.savedData.unlockedContinue)
                {
                    AvDu.Inst.savedData.unlockedContinue = true;
                    AvDu.Inst.savedData.Save();
                }
            }
            if (m_sitNum == AvDu.SITNUM_CONTINUE_2)
            {
                if (!AvDu.Inst.savedData.unlockedContinue2)
                {
                    AvDu.Inst.savedData.unlockedContinue2 = true;
                    AvDu.Inst.savedData.Save();
                }
            }
            if (m_sitNum == AvDu.SITNUM_CONTINUE_3)
            {
                if (!AvDu.Inst.savedData.unlockedContinue3)
                {
                    AvDu.Inst.savedData.unlockedContinue3 = true;
                    AvDu.Inst.savedData.Save();
                }
            }
            // Minigame situations replace this screen: it exits and a minigame screen is pushed
            // with the win and lose situations to open next; the early return skips the later
            // checks.
            if (m_sitNum == AvDu.SITNUM_MINIGAME1_START)
            {
                ExitScreen();
                AvDu.Inst.ScreenManager.AddScreen(new Minigame1Screen(m_playerIndex, false, AvDu.SITNUM_MINIGAME1_WIN, AvDu.SITNUM_MINIGAME1_LOSE), m_playerIndex);
                return;
            }
            if (m_sitNum == AvDu.SITNUM_MINIGAME2_START)
            {
                ExitScreen();
                AvDu.Inst.ScreenManager.AddScreen(new Minigame1Screen(m_playerIndex, true, AvDu.SITNUM_MINIGAME2_WIN, AvDu.SITNUM_MINIGAME2_LOSE), m_playerIndex);
                return;
            }
            if (m_sitNum == AvDu.SITNUM_MINIGAME3_START)
            {
                ExitScreen();
                AvDu.Inst.ScreenManager.AddScreen(new Minigame2Screen(m_playerIndex, AvDu.SITNUM_MINIGAME3_WIN, AvDu.SITNUM_MINIGAME3_LOSE), m_playerIndex);
                return;
            }
            // In trial mode situation 38 pushes a BuyScreen on top without exiting this one.
            if (m_sitNum == 38 && Guide.IsTrialMode)
            {
                ScreenManager.AddScreen(new BuyScreen(), m_playerIndex);
                return;
            }
            // When a scare challenge is tied to this situation, a ScareMinigameScreen is pushed
            // over this one and given a reference to it.
            if (ScreenManager != null)
            {
                ScareChallenge challenge = ScareChallengeManager.CheckForScare(m_sitNum);
                if (challenge != null)
                {
                    ScreenManager.AddScreen(new ScareMinigameScreen(this, challenge, m_playerIndex), m_playerIndex);
                }
            }
        }
        public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);
            // Skip the countdown while a covering screen has input or this screen is leaving.
            if (otherScreenHasFocus)
                return;
            if (ScreenState == ScreenState.TransitionOff)
                return;

            if (m_timeLeftToDisplayUnlock > 0)
            {
                m_timeLeftToDisplayUnlock -= 1;
            }
        }
        public override void UnloadContent()
        {
            // m_texNow is set by the constructor, so only m_texLast needs a null check.
            m_texNow.Unload();
            if (m_texLast != null)
                m_texLast.Unload();
        }
        public override void HandleInput(InputState input)
        {
            // Advances only while this screen gets input, which ScreenManager gives to the topmost
            // active screen alone.
            m_currentFrameNum += 1;
            if (m_buttonPressFrameNum == -1)
            {
                // A is also accepted on the death and end-of-game situations, which continue or
                // quit on A rather than follow a link; other buttons need a link above 0. Checks
                // run A, B, X, Y, so one press is recorded per frame and A wins ties.
                if (input.IsNewButtonPress(Buttons.A, m_playerIndex) && (AvDu.Inst.Situations[m_sitNum].a > 0 || m_sitNum == AvDu.SITNUM_DEATH1 || m_sitNum == AvDu.SITNUM_FINAL_DEATH || m_sitNum == AvDu.SITNUM_ENDOFGAME))
                {
                    m_buttonPressed = Buttons.A;
                    m_buttonPressFrameNum = m_currentFrameNum;
                    return;
                }
                if (input.IsNewButtonPress(Buttons.B, m_playerIndex) && (AvDu.Inst.Situations[m_sitNum].b > 0))
                {
                    m_buttonPressed = Buttons.B;
                    m_buttonPressFrameNum = m_currentFrameNum;
                    return;
                }
                if (input.IsNewButtonPress(Buttons.X, m_playerIndex) && (AvDu.Inst.Situations[m_sitNum].x > 0))
                {
                    m_buttonPressed = Buttons.X;
                    m_buttonPressFrameNum = m_currentFrameNum;
                    return;
                }
                if (input.IsNewButtonPress(Buttons.Y, m_playerIndex) && (AvDu.Inst.Situations[m_sitNum].y > 0))
                {
                    m_buttonPressed = Buttons.Y;
                    m_buttonPressFrameNum = m_currentFrameNum;
                    return;
                }
            }
            else
            {
                // Acts only once the fade has run FADE_LENGTH frames; a press on frame 12 takes
                // effect on frame 52.
                if (m_currentFrameNum - m_buttonPressFrameNum >= FADE_LENGTH)
                {
                    // A on the first death screen goes back to the remembered situation.
                    if (m_sitNum == AvDu.SITNUM_DEATH1 && m_buttonPressed == Buttons.A)
                    {
                        m_sitNum = m_sitNumAfterDeath1;
                        refreshFromSitNum(new TexMan(AvDu.Inst.Situations[m_sitNum].imageName));
                        m_buttonPressFrameNum = -1;
                        m_currentFrameNum = 0;
                        return;
                    }
                    // A on the final death or end-of-game situation removes this screen at once,
                    // with no transition; B, X or Y fall through to the links.
                    if (m_sitNum == AvDu.SITNUM_FINAL_DEATH || m_sitNum == AvDu.SITNUM_ENDOFGAME)
                    {
                        if (m_buttonPressed == Buttons.A)
                        {
                            AvDu.Inst.ScreenManager.RemoveScreen(this);
                            return;
                        }
                    }
                    if (m_buttonPressed == Buttons.A)
                    {
                        // Converts the 1-based link to a 0-based index.
                        m_sitNum = AvDu.Inst.Situations[m_sitNum].a - 1;
                        refreshFromSitNum(new TexMan(AvDu.Inst.Situations[m_sitNum].imageName));
                    }
                    else if (m_buttonPressed == Buttons.B)
                    {
                        // Same one-based conversion for B, X and Y; a link of 5 opens
                        // Situations[4].
                        m_sitNum = AvDu.Inst.Situations[m_sitNum].b - 1;
                        refreshFromSitNum(new TexMan(AvDu.Inst.Situations[m_sitNum].imageName));
                    }
                    else if (m_buttonPressed == Buttons.X)
                    {
                        m_sitNum = AvDu.Inst.Situations[m_sitNum].x - 1;
                        refreshFromSitNum(new TexMan(AvDu.Inst.Situations[m_sitNum].imageName));
                    }
                    else if (m_buttonPressed == Buttons.Y)
                    {
                        m_sitNum = AvDu.Inst.Situations[m_sitNum].y - 1;
                        refreshFromSitNum(new TexMan(AvDu.Inst.Situations[m_sitNum].imageName));
                    }
                    // Clear the pending press and restart the counter so the new situation fades
                    // in.
                    m_buttonPressFrameNum = -1;
                    m_currentFrameNum = 0;
                    return;
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            AvDu.Inst.GraphicsDevice.Clear(Color.Black);
            AvDu.Inst.SpriteBatch.Begin();

            try
            {
                int frameLength = AvDu.Inst.Situations[m_sitNum].frameLength;
                // A one-image situation is stretched over the full 1280 by 720 screen.
                if (m_texNow.ImgCount == 1)
                {
                    AvDu.Inst.SpriteBatch.Draw(m_texNow.getTex(0), new Rectangle(0, 0, 1280, 720), Color.White);
                }
                else
                {
                    // Each character of animationSequence is a one-digit, one-based image index,
                    // and each is shown for frameLength frames.
                    string animationSeq = AvDu.Inst.Situations[m_sitNum].animationSequence;
                    int oneLoopFramesNum = animationSeq.Length;
                    if (oneLoopFramesNum == 0)
                    {
                        // Keeps the loop duration non-zero for the modulo below.
                        oneLoopFramesNum = 1;
                    }
                    int oneLoopDuration = oneLoopFramesNum * frameLength;
                    // Worked case: sequence "123" with frameLength 10 loops every 30 frames; on
                    // frame 47, 47 % 30 = 17 and 17 / 10 = 1, so character '2' picks image 1.
                    int i = (int)Math.Floor((float)(m_currentFrameNum % oneLoopDuration) / frameLength);
                    int imageNum = int.Parse(animationSeq.Substring(i, 1)) - 1;
                    // A non-looping animation holds its last image once the first pass is over.
                    if (!AvDu.Inst.Situations[m_sitNum].loopAnimation)
                    {
                        if (m_currentFrameNum >= oneLoopDuration)
                        {
                            imageNum = int.Parse(animationSeq.Substring(animationSeq.Length - 1, 1)) - 1;
                        }
                    }
                    AvDu.Inst.SpriteBatch.Draw(m_texNow.getTex(imageNum), new Rectangle(0, 0, 1280, 720), m_texNow.getSrcRect(imageNum), Color.White);
                }

            }
            catch (Exception e)
            {
                throw e;
            }
            AvDu.Inst.SpriteBatch.End();

            //draw unlock bestiary image
            if(m_timeLeftToDisplayUnlock > 30){
                AvDu.Inst.SpriteBatch.Begin();
                AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texBestiaryUnlock, new Rectangle(0, 0, 1280, 720), Color.White);
                AvDu.Inst.SpriteBatch.End();
            }else if(m_timeLeftToDisplayUnlock > 0){
                // Below 31 remaining frames the overlay fades out linearly; 15 frames left gives
                // alpha 0.5.
                float alpha = ((float)m_timeLeftToDisplayUnlock/30);
                AvDu.Inst.SpriteBatch.Begin();
                AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texBestiaryUnlock, new Rectangle(0, 0, 1280, 720), new Color(1,1,1, alpha));
                AvDu.Inst.SpriteBatch.End();
            }

            //draw fade
            if (m_buttonPressFrameNum != -1)
            {
                // While a choice is pending the screen darkens by 6 per frame since the press; the
                // clamps keep the value within a byte.
                int tempVal = (m_currentFrameNum - m_buttonPressFrameNum) * (255 / FADE_LENGTH);
                if (tempVal > 255)
                    tempVal = 255;
                if (tempVal < 0)
                    tempVal = 0;
                ScreenManager.FadeBackBufferToBlack(tempVal);
            }
            else
            {
                // Otherwise the first frames after a change fade in: alpha is 255 − 6 × frame, so
                // frame 0 is black, frame 30 leaves 75 and from frame 43 the clamp makes it 0.
                if (m_currentFrameNum < 60)
                {
                    int tempVal = (m_currentFrameNum) * 6;
                    if (tempVal > 255)
                        tempVal = 255;
                    if (tempVal < 0)
                        tempVal = 0;
                    ScreenManager.FadeBackBufferToBlack(255 - tempVal);
                }

            }
        }
    }
