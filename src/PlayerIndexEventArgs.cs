using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Tells a menu entry's handler which player chose it.
/// </summary>
public class PlayerIndexEventArgs : EventArgs
{
    PlayerIndex m_playerIndex;

    public PlayerIndexEventArgs(PlayerIndex playerIndex)
    {
        m_playerIndex = playerIndex;
    }

    public PlayerIndex PlayerIndex { get { return m_playerIndex; } }
}
