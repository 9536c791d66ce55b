/*
 * Draws one menu option as a centered texture, using the disabled texture when enabled is false.
 * The selected option is bracketed by a selection sprite cut in two halves, which alternates
 * between two frames. Update advances the frame counter that Draw's animation reads, and
 * OnSelectEntry forwards a choice to the Selected subscribers.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class MenuEntry
{
    float selectionFade;
    int currentFrame;

    Texture2D texEnabled;
    Texture2D texDisabled;
    public bool enabled = true;
    public int m_height = 105;

    public event EventHandler<PlayerIndexEventArgs> Selected;

    /// <summary>
    /// Raises Selected only when a handler is attached; with none, choosing the entry does nothing.
    /// </summary>
    protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
    {
        if (Selected != null)
            Selected(this, new PlayerIndexEventArgs(playerIndex));
    }

    public MenuEntry(Texture2D pTexEnabled, Texture2D pTexDisabled)
    {
        texEnabled = pTexEnabled;
        texDisabled = pTexDisabled;
    }

    public virtual void Update(MenuScreen screen, bool isSelected,
                               GameTime gameTime)
    {
        currentFrame++;
        // When the menu selection changes, entries gradually fade between
        // their selected and deselected appearance, rather than instantly
        // popping to the new state.
        float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

        // At 4 units per second the fade goes from 0 to 1 in a quarter second, and the clamps keep
        // it within 0 to 1.
        if (isSelected)
            selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
        else
            selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
    }

    public virtual void Draw(MenuScreen screen, Vector2 position,
                             bool isSelected, GameTime gameTime)
    {
        // Without an enabled texture nothing is drawn, not even the disabled one.
        if (this.texEnabled == null)
            return;

        if (isSelected)
        {
            Texture2D select1 = AvDu.Inst.texMenuFee1;

            // Integer division switches frames every 5 updates: counts 0 to 4 show the second
            // frame, and 5 to 9 show the first.
            if (((currentFrame / 5) % 2) == 0)
            {
                select1 = AvDu.Inst.texMenuFee2;
            }

            Rectangle leftRectangle = new Rectangle(0, 0, select1.Width / 2, select1.Height);
            // The right half takes Width minus Width/2 so an odd width loses no column; a
            // 121-pixel sprite splits into 60 and 61.
            Rectangle rightRectangle = new Rectangle(select1.Width / 2, 0, select1.Width - select1.Width / 2, select1.Height);


            // The left half's column 60 lands on the entry's left edge, and the right half's
            // column Width/2 - 60 lands on its right edge. This way the two pieces wrap the entry
            // at any entry width.
            Vector2 leftOrigin = new Vector2(60, select1.Height / 2);


            Vector2 rightOrigin = new Vector2(select1.Width / 2 - 60, select1.Height / 2);

            Vector2 leftPos = new Vector2(position.X - texEnabled.Width / 2, position.Y);
            Vector2 rightPos = new Vector2(position.X + texEnabled.Width / 2, position.Y);

            AvDu.Inst.SpriteBatch.Draw(select1, leftPos, leftRectangle, Color.White, 0,
                        leftOrigin, Vector2.One, SpriteEffects.None, 1);

            AvDu.Inst.SpriteBatch.Draw(select1, rightPos, rightRectangle, Color.White, 0,
                        rightOrigin, Vector2.One, SpriteEffects.None, 1);
        }

        if (enabled)
            AvDu.Inst.SpriteBatch.Draw(texEnabled, new Rectangle((int)(position.X - texEnabled.Width / 2), (int)(position.Y - texEnabled.Height / 2), texEnabled.Width, texEnabled.Height), Color.White);
        else
            AvDu.Inst.SpriteBatch.Draw(texDisabled, new Rectangle((int)(position.X - texDisabled.Width / 2), (int)(position.Y - texDisabled.Height / 2), texDisabled.Width, texDisabled.Height), Color.White);

    }

    public virtual int GetHeight(MenuScreen screen)
    {
        return m_height;
    }
}
