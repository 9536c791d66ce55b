/*
 * Builds the main menu as texture-drawn entries. New Game comes first. Up to three checkpoint
 * entries follow, each shown only when unlocked in saved data and not in trial mode. Purchase
 * appears only in trial mode, and More, Credits and Quit always close the list. Each Update
 * re-syncs the list as trial status or unlocks change. MenuScreen then handles navigation and
 * raises each entry's Selected handler. Most handlers prepare ScareChallengeManager and call
 * startGame, which pushes a minigame or gameplay screen on top of the menu while the menu stays on
 * the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

class MainMenuScreen : MenuScreen
{
    MenuEntry continu;
    MenuEntry continu2;
    MenuEntry continu3;
    MenuEntry purchase;

    public MainMenuScreen(Texture2D pTexMenu, Texture2D pTexIntro):
        base("")
    {
        // Replaces MenuScreen's default start position (930, 150); the base Draw places the first
        // entry here and stacks the others below it.
        FirstItemPos = new Vector2(925, 260);
        // Create our menu entries.
        MenuEntry newGame = new MenuEntry(AvDu.Inst.texMenuItem_NewGameEnabled, null);
        continu = new MenuEntry(AvDu.Inst.texMenuItem_CheckPoint1, null);
        continu2 = new MenuEntry(AvDu.Inst.texMenuItem_CheckPoint2, null);
        continu3 = new MenuEntry(AvDu.Inst.texMenuItem_CheckPoint3, null);
        continu.m_height = 59;
        continu2.m_height = 59;
        continu3.m_height = 59;
        continu.Selected += new EventHandler<PlayerIndexEventArgs>(continuMenuEntrySelected);
        continu2.Selected += new EventHandler<PlayerIndexEventArgs>(continu2MenuEntrySelected);
        continu3.Selected += new EventHandler<PlayerIndexEventArgs>(continu3MenuEntrySelected);
        MenuEntry more = new MenuEntry(AvDu.Inst.texMenuItem_MoreEnabled, null);
        MenuEntry credits = new MenuEntry(AvDu.Inst.texMenuItem_CreditsEnabled, null);
        purchase = new MenuEntry(AvDu.Inst.texMenuItem_PurchaseEnabled, null);
        MenuEntry quit = new MenuEntry(AvDu.Inst.texMenuItem_QuitEnabled, null);
        newGame.m_height = 59;
        continu.m_height = 59;
        more.m_height = 59;
        credits.m_height = 59;
        purchase.m_height = 59;
        quit.m_height = 59;

        newGame.Selected += new EventHandler<PlayerIndexEventArgs>(newGameMenuEntrySelected);
        more.Selected += new EventHandler<PlayerIndexEventArgs>(moreMenuEntrySelected);
        credits.Selected += new EventHandler<PlayerIndexEventArgs>(creditsMenuEntrySelected);
        purchase.Selected += new EventHandler<PlayerIndexEventArgs>(purchaseMenuEntrySelected);
        quit.Selected += new EventHandler<PlayerIndexEventArgs>(quitEntrySelected);
                
        // Add entries to the menu. 
        MenuEntries.Add(newGame);
        // The empty branches leave each checkpoint entry out. An entry is added only when its
        // unlock flag is true and the game is not in trial mode.
        if (AvDu.Inst.savedData.unlockedContinue == false || Guide.IsTrialMode == true)
        {
        }
        else
        {
            MenuEntries.Add(continu);
        }
        if (AvDu.Inst.savedData.unlockedContinue2 == false || Guide.IsTrialMode == true)
        {
        }
        else
        {
            MenuEntries.Add(continu2);
        }
        if (AvDu.Inst.savedData.unlockedContinue3 == false || Guide.IsTrialMode == true)
        {
        }
        else
        {
            MenuEntries.Add(continu3);
        }
        if (Guide.IsTrialMode == true)
            MenuEntries.Add(purchase);
        MenuEntries.Add(more);
        MenuEntries.Add(credits);
        MenuEntries.Add(quit);
    }

    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        // Runs once the game is bought during the session. Selection resets to 0 because removing
        // Purchase shifts or shortens the list, so the old index could point at another entry or
        // past the end.
        if (MenuEntries.Contains(purchase) && Guide.IsTrialMode == false)
        {
            selectedEntry = 0;
            MenuEntries.Remove(purchase);
        }
        if (MenuEntries.Contains(continu) == false && AvDu.Inst.savedData.unlockedContinue == true && Guide.IsTrialMode == false)
        {
            // Inserts at fixed indexes directly after New Game. The list always holds at least New
            // Game, More, Credits and Quit, so index 3 is always in range.
            MenuEntries.Insert(1, continu);
        }
        if (MenuEntries.Contains(continu2) == false && AvDu.Inst.savedData.unlockedContinue2 == true && Guide.IsTrialMode == false)
        {
            MenuEntries.Insert(2, continu2);
        }
        if (MenuEntries.Contains(continu3) == false && AvDu.Inst.savedData.unlockedContinue3 == true && Guide.IsTrialMode == false)
        {
            MenuEntries.Insert(3, continu3);
        }

        // Only while nothing covers the menu, so the story and minigames keep their own music.
        if (!coveredByOtherScreen)
            AvDu.Inst.PlayMusicIfNotAlreadyPlaying("intromaster");
        // Called after the list changes, so the base per-entry update loop sees this frame's final
        // list.
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);
    }

    public override void LoadContent()
    {

    }

    public override void UnloadContent()
    {
    }

    void newGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // The challenge manager is reset to the matching start point before the game screen is
        // pushed; the three checkpoint handlers do the same for their checkpoint.
        ScareChallengeManager.StartFromBeginning();
        startGame(AvDu.SITNUM_DEBUT, e);
    }

    void continuMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScareChallengeManager.StartFromCheckpoint1();
        startGame(AvDu.SITNUM_CONTINUE, e);
    }

    void continu2MenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScareChallengeManager.StartFromCheckpoint2();
        startGame(AvDu.SITNUM_CONTINUE_2, e);
    }

    void continu3MenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        // BONUS LEVEL 2
        startGame(AvDu.SITNUM_CONTINUE_3, e);
    }

    /// <summary>
    /// Minigame situation numbers get dedicated screens, each given its win and lose situation
    /// numbers. Minigame1Screen serves two of them, told apart by its boolean argument. Every other
    /// number opens a GamePlayScreen starting at that situation.
    /// </summary>
    void startGame(int sitNum, PlayerIndexEventArgs e)
    {
        if (sitNum == AvDu.SITNUM_MINIGAME1_START)
        {
            ScreenManager.AddScreen(new Minigame1Screen(e.PlayerIndex, false, AvDu.SITNUM_MINIGAME1_WIN, AvDu.SITNUM_MINIGAME1_LOSE), e.PlayerIndex); // act_15
        }
        else if (sitNum == AvDu.SITNUM_MINIGAME2_START)
        {
            ScreenManager.AddScreen(new Minigame1Screen(e.PlayerIndex, true, AvDu.SITNUM_MINIGAME2_WIN, AvDu.SITNUM_MINIGAME2_LOSE), e.PlayerIndex); // Bonus1
        }
        else if (sitNum == AvDu.SITNUM_MINIGAME3_START)
        {
            ScreenManager.AddScreen(new Minigame2Screen(e.PlayerIndex, AvDu.SITNUM_MINIGAME3_WIN, AvDu.SITNUM_MINIGAME3_LOSE), e.PlayerIndex); // act_11
        }
        else
        {
            ScreenManager.AddScreen(new GamePlayScreen(sitNum, e.PlayerIndex), e.PlayerIndex);
        }
    }

    void bestiaryMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
    }

    void moreMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new VideoScreen(), e.PlayerIndex);
    }

    void creditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
    }

    void purchaseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        try
        {
            // Only a player who is signed in to Live and allowed to purchase content sees the
            // marketplace; anyone else gets the error screen. Any exception is caught and ignored,
            // leaving the menu unchanged.
            if (CanPlayerBuyGame(e.PlayerIndex) == true)
            {
                Guide.ShowMarketplace(e.PlayerIndex);
            }
            else
            {
                ScreenManager.AddScreen(new NoBuyRightsErrorMenuScreen(AvDu.Inst.texMenu, e.PlayerIndex), e.PlayerIndex);
            } 
        }
        catch (Exception)
        {
        }
    }

    private bool CanPlayerBuyGame(PlayerIndex player)
    {
        // Indexed by pad; the result is null when no profile is signed in on that pad.
        SignedInGamer gamer = Gamer.SignedInGamers[player];
        if (gamer == null)
        {
            //Not signed in:
            return false;
        }
        if (gamer.IsSignedInToLive == false)
        {
            //Not connected to X-Box Live:
            return false;
        }
        //Connected, check if player can buy Gold Games:
        return gamer.Privileges.AllowPurchaseContent;
    }

    void quitEntrySelected(object sender, PlayerIndexEventArgs e)
    {
        AvDu.Inst.Exit();
    }

    /// <summary>
    /// Empty override, so a cancel routed to this screen does nothing instead of the base behaviour
    /// of calling ExitScreen.
    /// </summary>
    protected override void OnCancel(PlayerIndex playerIndex)
    {
    }

    void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
    {
        AvDu.Inst.Exit();
    }

    public override void Draw(GameTime gameTime)
    {
        AvDu.Inst.GraphicsDevice.Clear(Color.Black);
        // This batch must end before base.Draw, which opens its own Begin/End pair to draw the
        // entries over the stretched 1280x720 background.
        AvDu.Inst.SpriteBatch.Begin();
        AvDu.Inst.SpriteBatch.Draw(AvDu.Inst.texMenu, new Rectangle(0, 0, 1280, 720), Color.White);
        AvDu.Inst.SpriteBatch.End();

        base.Draw(gameTime);
    }

}
