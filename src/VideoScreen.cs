using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// The "More" clip. MonoGame's DesktopGL plays no video, so the clip is a strip of 1280x720 frames
/// played once through TexMan, as the story plays its animations. It returns to the main menu at
/// its end or on B.
/// </summary>
class VideoScreen : GameScreen
{
    /// <summary>
    /// Frames each image of the clip is shown for.
    /// </summary>
    const int FRAME_LENGTH = 15;

    TexMan m_clip;
    int m_frameNum;

    public override void LoadContent()
    {
        m_clip = new TexMan("MoreGames.wmv");
    }

    public override void UnloadContent()
    {
        m_clip.Unload();
    }

    public override void HandleInput(InputState input)
    {
        m_frameNum++;
        if (m_frameNum / FRAME_LENGTH >= m_clip.ImgCount || input.IsNewButtonPress(Buttons.B, ControllingPlayer.Value))
            ExitScreen();
    }

    public override void Draw(GameTime gameTime)
    {
        int imageNum = Math.Min(m_frameNum / FRAME_LENGTH, m_clip.ImgCount - 1);
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(m_clip.getTex(imageNum), new Rectangle(0, 0, 1280, 720), m_clip.getSrcRect(imageNum), Color.White);
        AvDu.Inst.SpriteBatch.End();
    }
}
