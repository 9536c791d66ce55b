using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Base of every screen on the ScreenManager's stack. A screen slides through TransitionOn to
/// Active, and through TransitionOff to Hidden when a non-popup screen covers it; once ExitScreen
/// has been called it transitions off and then leaves the stack.
/// </summary>
public abstract class GameScreen
{
    /// <summary>
    /// Popups let the screens under them stay visible.
    /// </summary>
    public bool IsPopup { get; protected set; }

    public TimeSpan TransitionOnTime { get; protected set; }
    public TimeSpan TransitionOffTime { get; protected set; }

    /// <summary>
    /// 0 when the screen is fully on, 1 when it is fully off.
    /// </summary>
    public float TransitionPosition { get; protected set; } = 1;

    /// <summary>
    /// 255 when the screen is fully on, 0 when it is fully off.
    /// </summary>
    public byte TransitionAlpha { get { return (byte)(255 - TransitionPosition * 255); } }

    public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

    /// <summary>
    /// Set by ExitScreen when the screen leaves after a transition; ScreenManager clears it when
    /// the screen is added.
    /// </summary>
    public bool IsExiting { get; set; }

    public bool IsActive
    {
        get { return !m_otherScreenHasFocus && (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active); }
    }

    public ScreenManager ScreenManager { get; set; }

    /// <summary>
    /// The player whose pad drives this screen; null accepts any pad.
    /// </summary>
    public PlayerIndex? ControllingPlayer { get; set; }

    bool m_otherScreenHasFocus;

    public virtual void LoadContent() { }

    public virtual void UnloadContent() { }

    /// <summary>
    /// Runs every frame for every screen on the stack, covered or not, and moves the transition.
    /// </summary>
    public virtual void Update(GameTime gameTime, InputState inputState, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        m_otherScreenHasFocus = otherScreenHasFocus;

        if (IsExiting)
        {
            ScreenState = ScreenState.TransitionOff;
            if (!UpdateTransition(gameTime, TransitionOffTime, 1))
                ScreenManager.RemoveScreen(this);
        }
        else if (coveredByOtherScreen)
        {
            ScreenState = UpdateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
        }
        else
        {
            ScreenState = UpdateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
        }
    }

    /// <summary>
    /// Moves TransitionPosition toward 0 (direction -1) or 1 (direction 1); false once it is there.
    /// </summary>
    bool UpdateTransition(GameTime gameTime, TimeSpan time, int direction)
    {
        float delta = 1;
        if (time > TimeSpan.Zero)
            delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

        TransitionPosition = MathHelper.Clamp(TransitionPosition + delta * direction, 0, 1);
        return TransitionPosition != (direction < 0 ? 0 : 1);
    }

    /// <summary>
    /// Only the topmost active screen gets input, once per frame.
    /// </summary>
    public virtual void HandleInput(InputState input) { }

    public abstract void Draw(GameTime gameTime);

    /// <summary>
    /// With no transition-off time the screen leaves at once; otherwise it leaves when its
    /// transition off is over.
    /// </summary>
    public void ExitScreen()
    {
        if (TransitionOffTime == TimeSpan.Zero)
            ScreenManager.RemoveScreen(this);
        else
            IsExiting = true;
    }
}
