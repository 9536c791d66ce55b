using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Tells, over the screen it was opened from, that this profile cannot buy the game. A or B
/// closes it and returns to the screen below.
/// </summary>
class NoBuyRightsErrorMenuScreen : GameScreen
{
    Texture2D m_texBackground;
    Texture2D m_texMessage;
    PlayerIndex m_playerIndex;
    bool m_closing;

    public NoBuyRightsErrorMenuScreen(Texture2D texBackground, PlayerIndex playerIndex)
    {
        m_texBackground = texBackground;
        m_playerIndex = playerIndex;
    }

    public override void LoadContent()
    {
        m_texMessage = AvDu.Inst.Content.Load<Texture2D>("Images\\NoBuyRights");
    }

    public override void HandleInput(InputState input)
    {
        // Closes only once the A or B pressed here is let go: BuyScreen, below, acts on held
        // buttons and would otherwise take the same press.
        m_closing |= input.IsNewButtonPress(Buttons.A, m_playerIndex) || input.IsNewButtonPress(Buttons.B, m_playerIndex);
        if (m_closing && !input.IsButtonPress(Buttons.A, m_playerIndex) && !input.IsButtonPress(Buttons.B, m_playerIndex))
            ExitScreen();
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(m_texBackground, new Rectangle(0, 0, 1280, 720), Color.White);
        AvDu.Inst.SpriteBatch.Draw(m_texMessage, new Rectangle(320, 180, 640, 360), Color.White);
        AvDu.Inst.SpriteBatch.End();
    }
}

/// <summary>
/// The same message, opened from the purchase screen.
/// </summary>
class NoBuyRightsEcranAchatErrorMenuScreen : NoBuyRightsErrorMenuScreen
{
    public NoBuyRightsEcranAchatErrorMenuScreen(Texture2D texBackground, PlayerIndex playerIndex)
        : base(texBackground, playerIndex)
    {
    }
}
