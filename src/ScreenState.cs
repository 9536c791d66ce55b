    /// <summary>
    /// Lifecycle phases of a screen, used to route input and skip drawing.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
