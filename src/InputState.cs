using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// The four pads as read at the last Update and the one before. A null PlayerIndex? accepts any
/// pad, and the out parameter tells which one pressed.
/// </summary>
public class InputState
{
    const int MaxInputs = 4;

    public GamePadState[] m_currentGamePadStates = new GamePadState[MaxInputs];
    GamePadState[] m_lastGamePadStates = new GamePadState[MaxInputs];

    public void Update()
    {
        for (int i = 0; i < MaxInputs; i++)
        {
            m_lastGamePadStates[i] = m_currentGamePadStates[i];
            m_currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
        }
    }

    /// <summary>
    /// The button is down now, whether or not it was at the last Update.
    /// </summary>
    public bool IsButtonPress(Buttons button, PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;
        return IsButtonPress(button, controllingPlayer, out playerIndex);
    }

    public bool IsButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        return IsDown(button, false, controllingPlayer, out playerIndex);
    }

    /// <summary>
    /// The button is down now and was up at the last Update.
    /// </summary>
    public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
    {
        return IsDown(button, true, playerIndex, out playerIndex);
    }

    public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        return IsDown(Buttons.A, true, controllingPlayer, out playerIndex) ||
               IsDown(Buttons.Start, true, controllingPlayer, out playerIndex);
    }

    public bool IsMenuUp(PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;
        return IsDown(Buttons.DPadUp, true, controllingPlayer, out playerIndex) ||
               IsDown(Buttons.LeftThumbstickUp, true, controllingPlayer, out playerIndex);
    }

    public bool IsMenuDown(PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;
        return IsDown(Buttons.DPadDown, true, controllingPlayer, out playerIndex) ||
               IsDown(Buttons.LeftThumbstickDown, true, controllingPlayer, out playerIndex);
    }

    bool IsDown(Buttons button, bool newOnly, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        for (int i = 0; i < MaxInputs; i++)
        {
            playerIndex = (PlayerIndex)i;
            if (controllingPlayer.HasValue && controllingPlayer.Value != playerIndex)
                continue;
            if (m_currentGamePadStates[i].IsButtonDown(button) && !(newOnly && m_lastGamePadStates[i].IsButtonDown(button)))
                return true;
        }
        playerIndex = controllingPlayer ?? PlayerIndex.One;
        return false;
    }
}
