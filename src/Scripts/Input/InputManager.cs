using UnityEngine;

public class InputManager : MonoSingleton<InputManager>
{
	private InputState inputState;
	
	private float lockedDuration;
	
	public static bool InputLocked
	{
		get { return Instance.lockedDuration > 0f; }
	}

	private void Awake()
	{
		Screen.fullScreen = true;
	}

	private void Update()
	{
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
}
