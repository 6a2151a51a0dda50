/*
 * Tracks one player's buttons as a per-frame state machine over Unity's legacy Input key polling.
 * The constructor maps each GameButtons value to keyboard and joystick key codes chosen by player
 * index. CheckInput must run once per frame and advances every button through None, Pressed or
 * DoubleTap, Held, and Released. The query methods then read that stored state. AllAny acts as a
 * wildcard: setters apply to every button, boolean queries succeed if any button matches, and
 * getters return a neutral value.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInput
{
    private int playerID;
    private Dictionary<GameButtons, InputInfo> buttons;
    /// <summary>
    /// In Unity's KeyCode enum, each joystick's 20 button codes follow the previous joystick's, so
    /// adding 20 per player selects that player's joystick. For example, player 1's base code is
    /// Joystick1Button0 + 20.
    /// </summary>
    private const int Controller1ACode = (int)KeyCode.Joystick1Button0;
    private const int ControllerCodeStep = 20;

    /// <summary>
    /// playerID must be between 0 and 3, because it indexes MultiplayerConfirmKeycodes. CheckInput
    /// looks up every enum value below GameButtons.MAX, so each of those values must get an entry
    /// here.
    /// </summary>
    public PlayerInput(int playerID)
    {
        this.playerID = playerID;

        buttons = new Dictionary<GameButtons, InputInfo>(4);
        // Only player 0 also accepts Space as Confirm.
        if (playerID == 0)
        {
            buttons.Add(GameButtons.Confirm, new InputInfo(new KeyCode[] { MultiplayerConfirmKeycodes[playerID], (KeyCode)(Controller1ACode + ControllerCodeStep * playerID), KeyCode.Space }));
        }
        else
        {
            buttons.Add(GameButtons.Confirm, new InputInfo(new KeyCode[] { MultiplayerConfirmKeycodes[playerID], (KeyCode)(Controller1ACode + ControllerCodeStep * playerID) }));
        }
        // The offsets 1, 2, 3 and 7 pick those button numbers on the player's joystick. These
        // buttons have no keyboard key.
        buttons.Add(GameButtons.Cancel, new InputInfo(new KeyCode[] { (KeyCode)(Controller1ACode + ControllerCodeStep * playerID + 1) }));
        buttons.Add(GameButtons.AltX, new InputInfo(new KeyCode[] { (KeyCode)(Controller1ACode + ControllerCodeStep * playerID + 2) }));
        buttons.Add(GameButtons.AltY, new InputInfo(new KeyCode[] { (KeyCode)(Controller1ACode + ControllerCodeStep * playerID + 3) }));
        buttons.Add(GameButtons.Pause, new InputInfo(new KeyCode[] { (KeyCode)(Controller1ACode + ControllerCodeStep * playerID + 7) }));
    }

    private static KeyCode[] MultiplayerConfirmKeycodes = new KeyCode[] { KeyCode.Q, KeyCode.C, KeyCode.M, KeyCode.P };

    /// <summary>
    /// A button counts as pressed when any one of its key codes is held. Because it reads
    /// Input.GetKey, the transitions depend on this method being called exactly once per frame.
    /// </summary>
    public void CheckInput()
    {
        InputInfo info;
        bool pressed;

        for (int i = 0; i < (int)GameButtons.MAX; ++i)
        {
            // InputInfo is a class, so changes made through info update the entry stored in the
            // dictionary.
            info = buttons[(GameButtons)i];
            pressed = false;

            for (int k = 0; k < info.keycodes.Length; ++k)
            {
                if (Input.GetKey(info.keycodes[k]))
                {
                    pressed = true;
                    break;
                }
            }

            if (pressed)
            {
                // Pressed and DoubleTap last a single frame and then become Held. holdTime grows
                // only on frames that are already Held, so the first frame of Held adds nothing.
                if (info.state == InputState.Held)
                {
                    info.holdTime += Time.deltaTime;
                }
                else if (info.state == InputState.Pressed || info.state == InputState.DoubleTap)
                {
                    info.state = InputState.Held;
                }
                else
                {
                    info.holdTime = 0f;
                    // A new press within 0.5 s of the last recorded press becomes DoubleTap.
                    // Resetting lastPressedTime to 0 stops a third tap from chaining. For example,
                    // presses at t=1.0 and t=1.3 give Pressed then DoubleTap, and a press at t=1.6
                    // compares against 0 and becomes Pressed.
                    if (Time.time - info.lastPressedTime < 0.5f)
                    {
                        info.state = InputState.DoubleTap;
                        info.lastPressedTime = 0f;
                    }
                    else
                    {
                        info.state = InputState.Pressed;
                        info.lastPressedTime = Time.time;
                    }
                }
            }
            else if (info.state == InputState.Released)
            {
                info.state = InputState.None;
                info.holdTime = 0f;
            }
            else if (info.state != InputState.None)
            {
                info.state = InputState.Released;
            }
        }
    }

    /// <summary>
    /// Overrides the state directly, for example to consume a press. The next CheckInput continues
    /// from the state set here.
    /// </summary>
    public void SetState(GameButtons button, InputState state)
    {
        if (button == GameButtons.AllAny)
        {
            for (int i = 0; i < (int)GameButtons.MAX; ++i)
            {
                SetState((GameButtons)i, state);
            }
        }
        else
        {
            buttons[button].state = state;
        }
    }

    public InputState GetState(GameButtons button)
    {
        // No single state represents all buttons, so AllAny returns None.
        if (button == GameButtons.AllAny)
        {
            return InputState.None;
        }
        return buttons[button].state;
    }

    public bool IsDown(GameButtons button)
    {
        if (button == GameButtons.AllAny)
        {
            for (int i = 0; i < (int)GameButtons.MAX; ++i)
            {
                if (IsDown((GameButtons)i))
                {
                    return true;
                }
            }
            return false;
        }
        // DoubleTap also counts as down, since it marks the first frame of a second press.
        return buttons[button].state == InputState.Pressed || buttons[button].state == InputState.Held || buttons[button].state == InputState.DoubleTap;
    }

    public bool IsUp(GameButtons button)
    {
        if (button == GameButtons.AllAny)
        {
            for (int i = 0; i < (int)GameButtons.MAX; ++i)
            {
                if (IsUp((GameButtons)i))
                {
                    return true;
                }
            }
            return false;
        }
        return buttons[button].state == InputState.Released || buttons[button].state == InputState.None;
    }

    public bool IsInState(GameButtons button, InputState state)
    {
        if (button == GameButtons.AllAny)
        {
            for (int i = 0; i < (int)GameButtons.MAX; ++i)
            {
                if (IsInState((GameButtons)i, state))
                {
                    return true;
                }
            }
            return false;
        }
        return buttons[button].state == state;
    }

    /// <summary>
    /// Only zeroes holdTime; the button's state and lastPressedTime stay unchanged.
    /// </summary>
    public void ClearDoubleTap(GameButtons button)
    {
        if (button == GameButtons.AllAny)
        {
            for (int i = 0; i < (int)GameButtons.MAX; ++i)
            {
                ClearDoubleTap((GameButtons)i);
            }
        }
        else
        {
            buttons[button].holdTime = 0f;
        }
    }

    public float GetHeldTime(GameButtons button)
    {
        if (button == GameButtons.AllAny)
        {
            return 0f;
        }
        return buttons[button].holdTime;
    }
}

/// <summary>
/// Holds per-button data that CheckInput mutates in place. keycodes lists the alternative keys, and
/// any one of them held counts as pressed.
/// </summary>
public class InputInfo
{
    public KeyCode[] keycodes;
    public InputState state;
    public float lastPressedTime;
    public float holdTime;

    public InputInfo(KeyCode[] keycodes)
    {
        this.keycodes = keycodes;
        state = InputState.None;
        lastPressedTime = 0f;
        holdTime = 0f;
    }
}
