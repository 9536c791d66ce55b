using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Shows the credits over the whole screen; B or A returns to the main menu.
/// </summary>
class CreditsScreen : GameScreen
{
    public override void HandleInput(InputState input)
    {
        if (input.IsNewButtonPress(Buttons.B, ControllingPlayer.Value) || input.IsNewButtonPress(Buttons.A, ControllingPlayer.Value))
            ExitScreen();
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texCredits, new Rectangle(0, 0, 1280, 720), Color.White);
        AvDu.Inst.SpriteBatch.End();
    }
}
