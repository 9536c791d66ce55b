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

/// <summary>
/// Base for list menus: keeps a selection index over the entries, wraps it at both ends and lays
/// the entries out top to bottom from FirstItemPos.
/// </summary>
public abstract class MenuScreen : GameScreen
{
    public int selectedEntry = 0;

    string menuTitle;

    List<MenuEntry> menuEntries = new List<MenuEntry>();

    public bool drawBlood = true;

    public Vector2 FirstItemPos = new Vector2(930, 150);

    public bool DoTransition = true;

    public IList<MenuEntry> MenuEntries
    {
        get { return menuEntries; }
    }

    public MenuScreen(string menuTitle)
    {
        this.menuTitle = menuTitle;

        TransitionOnTime = TimeSpan.FromSeconds(0.5);
        TransitionOffTime = TimeSpan.FromSeconds(0.5);
    }

    public override void HandleInput(InputState input)
    {
        // Up from the first entry wraps to the last and down from the last wraps to the first, so
        // with three entries, index 0 goes up to 2.
        if (input.IsMenuUp(ControllingPlayer))
        {
            selectedEntry--;

            if (selectedEntry < 0)
            {
                // Loop.
                selectedEntry = menuEntries.Count - 1;
            }
        }

        if (input.IsMenuDown(ControllingPlayer))
        {
            selectedEntry++;

            if (selectedEntry >= menuEntries.Count)
            {
                // Loop.
                selectedEntry = 0;
            }
        }


        // We pass in our ControllingPlayer, which may either be null (to
        // accept input from any player) or a specific index. If we pass a null
        // controlling player, the InputState helper returns to us which player
        // actually provided the input. We pass that through to OnSelectEntry,
        // so even though menus can be navigated by all players, any resulting
        // game start events will be controlled by the same player who caused
        // the menu entry to be selected.
        PlayerIndex playerIndex;
        if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
        {
            // The list is indexed directly here, so a menu must hold at least one entry; disabled
            // entries can be highlighted but never chosen.
            if (MenuEntries[selectedEntry].enabled == true)
            {
                OnSelectEntry(selectedEntry, playerIndex);
            }
        }
    }

    protected virtual void OnSelectEntry(int entryIndex, PlayerIndex playerIndex)
    {
        if (selectedEntry < menuEntries.Count)
        {
            menuEntries[selectedEntry].OnSelectEntry(playerIndex);
        }
    }

    protected virtual void OnCancel(PlayerIndex playerIndex)
    {
        ExitScreen();
    }

    protected void OnCancel(object sender, PlayerIndexEventArgs e)
    {
        OnCancel(e.PlayerIndex);
    }

    public override void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, inputState, otherScreenHasFocus, coveredByOtherScreen);

        for (int i = 0; i < menuEntries.Count; i++)
        {
            // Only an active screen highlights, so a menu covered by another screen shows no
            // selection.
            bool isSelected = IsActive && (i == selectedEntry);

            menuEntries[i].Update(this, isSelected, gameTime);
        }
    }

    public override void Draw(GameTime gameTime)
    {
        Vector2 itemPos = FirstItemPos;

        // Squaring eases the slide: a TransitionPosition of 0.5 gives 0.25, so entries shift 64 px
        // while coming on and 256 px while going off.
        float TransitionOffset = (float)Math.Pow(TransitionPosition, 2);
        if (DoTransition)
        {
            if (ScreenState == ScreenState.TransitionOn)
                itemPos.X += TransitionOffset * 256;
            else
                itemPos.X += TransitionOffset * 1024;
        }
        AvDu.Inst.SpriteBatch.Begin();

        // Draw each menu entry in turn.
        for (int i = 0; i < menuEntries.Count; i++)
        {
            MenuEntry menuEntry = menuEntries[i];

            bool isSelected = IsActive && (i == selectedEntry);

            menuEntry.Draw(this, itemPos, isSelected, gameTime);
            // Each entry's own height advances the row, so with 59 px rows starting at Y 260 the
            // third entry sits at 378.
            itemPos.Y += menuEntry.GetHeight(this);
        }

        AvDu.Inst.SpriteBatch.End();
    }


}
