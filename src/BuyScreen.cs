/*
 * Shows the purchase image over a black clear while the title is in trial mode, and removes itself
 * as soon as trial mode ends. Pressing A opens the marketplace for the player who pressed it if
 * that player may buy, and otherwise pushes an error screen. Pressing B removes this screen and
 * then the topmost screen left after it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;


public class BuyScreen : MenuScreen
{
    public BuyScreen()
        : base("")
    { }

    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);
        // Checked every update after base processing, so a purchase closes this screen on the next
        // update.
        if (!Guide.IsTrialMode)
        {
            ScreenManager.RemoveScreen(this);
        }

    }

    public override void HandleInput(InputState input)
    {
        PlayerIndex playerIndex;

        if (input.IsButtonPress(Buttons.A, null, out playerIndex))
        {
            // Guide calls can throw, for example when the guide is already visible; such failures
            // are ignored.
            try
            {
                if (CanPlayerBuyGame(playerIndex))
                {
                    Guide.ShowMarketplace(playerIndex);
                }
                else
                {
                    ScreenManager.AddScreen(new NoBuyRightsEcranAchatErrorMenuScreen(AvDu.Inst.texMenu,playerIndex), playerIndex);
                }
            }
            catch { }
        }
        else if (input.IsButtonPress(Buttons.B, null))
        {
            
            ScreenManager.RemoveScreen(this);
            // GetScreens is read again after the first removal, so this removes whatever is last
            // in the list once this screen is gone.
            ScreenManager.RemoveScreen(ScreenManager.GetScreens()[ScreenManager.GetScreens().GetUpperBound(0)]);
        }
    }

    //Checks whether the selected player can buy the game
    private bool CanPlayerBuyGame(PlayerIndex player)
    {
        //Check whether player is signed in
        SignedInGamer gamer = Gamer.SignedInGamers[player];
        if (gamer == null)
            return false;

        //Check whether player is connected to Live
        if (!gamer.IsSignedInToLive)
            return false;

        //Check whether player has privileges for purchasing content
        return gamer.Privileges.AllowPurchaseContent;
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        AvDu.Inst.SpriteBatch.Begin();
        // Stretched to the fixed 1280x720 back buffer that AvDu requests.
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texEcranAchat, new Rectangle(0, 0, 1280, 720), Color.White);
        AvDu.Inst.SpriteBatch.End();

    }
}
