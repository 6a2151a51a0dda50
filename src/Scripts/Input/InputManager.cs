/*
 * Polls four player inputs each frame and tracks one shared button, either the left mouse button
 * or joystick 1 button 0, through Pressed, Held, Released and None. CancelInput clears that shared
 * state and can lock it for a duration, during which it stays None. The per-player queries pass
 * straight to the PlayerInput at the given index, which must be 0 to 3.
 */
using UnityEngine;

public class InputManager : MonoSingleton<InputManager>
{
	public const int SupportedPlayers = 4;

	private InputState inputState;
	private PlayerInput[] players;
	
	private float lockedDuration;
	
	public static bool InputLocked
	{
		get { return Instance.lockedDuration > 0f; }
	}

	private void Awake()
	{
		Screen.fullScreen = true;

		players = new PlayerInput[SupportedPlayers];
		for (int i = 0; i < SupportedPlayers; i++)
		{
			players[i] = new PlayerInput(i);
		}
	}

	private void Update()
	{
		for (int i = 0; i < SupportedPlayers; i++)
		{
			// Player polling runs before the lock check, so it continues while the shared input is
			// locked.
			players[i].CheckInput();
		}

		// CHECK FOR LOCK
		if( lockedDuration	> 0f )
		{
			lockedDuration -= Time.deltaTime;
			inputState = InputState.None;
			return;
		}	

		// NORMAL
		if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Joystick1Button0))
		{
			// Pressed lasts one frame before it becomes Held. A press after None or Released
			// starts at Pressed again, and this includes a button still held when a lock ends.
			if (inputState == InputState.Pressed)
				inputState = InputState.Held;
			else if (inputState != InputState.Held)
				inputState = InputState.Pressed;
		}
		else
		{
			// RELEASED
			if (inputState == InputState.Released)
				inputState = InputState.None;
			else if (inputState != InputState.None)
				inputState = InputState.Released;
		}
	}
	
	public static void CancelInput(float duration = 0)
	{
		Instance.inputState = InputState.None;
		// A duration of zero only clears the current state. A duration of 0.5 keeps the state at
		// None for about half a second of updates.
		Instance.lockedDuration = duration;
	}
	
	public static InputState GetInputState()
	{
		return Instance.inputState;
	}
	
	public static bool IsDown()
	{
		return Instance.inputState == InputState.Pressed || Instance.inputState == InputState.Held;
	}
	
	public static bool IsUp()
	{
		return Instance.inputState == InputState.Released || Instance.inputState == InputState.None;
	}

	public static bool IsMouseDown()
	{
		return Input.GetMouseButton(0);
	}

	public static InputState GetInputState(int player, GameButtons button)
	{
		return Instance.players[player].GetState(button);
	}

	public static bool IsDown(int player, GameButtons button)
	{
		return Instance.players[player].IsDown(button);
	}

	public static float GetHeldTime(int player, GameButtons button)
	{
		return Instance.players[player].GetHeldTime(button);
	}

	public static bool IsAnyInState(InputState state, GameButtons button)
	{
		for (int i = 0; i < SupportedPlayers; i++)
		{
			if (Instance.players[i].IsInState(button, state))
			{
				return true;
			}
		}
		return false;
	}

	// A player's controller is the joystick of the same number
	public static bool IsControllerConnected(int player)
	{
		string[] joysticks = Input.GetJoystickNames();
		return player < joysticks.Length && joysticks[player] != string.Empty;
	}
}
