// Stand-in for the Unity engine (UnityEngine): Time, Input and KeyCode, fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		private static float frameDelta;
		internal static bool inFixedStep;
		internal static int frameCount;

		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		/// <summary>
		/// Always 0.02 and has no setter, unlike Unity, where 0.02 is only the default and scripts
		/// may change it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }

		internal static void BeginFrame(float delta)
		{
			frameCount++;
			frameDelta = delta;
			time += delta;
			// Advances by the frame delta passed in rather than by the real clock, unlike Unity,
			// where this tracks wall-clock time even when the game is slow or paused.
			realtimeSinceStartup += delta;
		}

		internal static void Reset()
		{
			frameCount = 0;
			frameDelta = 0f;
			time = 0f;
			realtimeSinceStartup = 0f;
			inFixedStep = false;
		}
	}

	public struct Touch
	{
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		private static readonly HashSet<int> held = new HashSet<int>();
		private static readonly HashSet<int> pressedSince = new HashSet<int>();
		private static readonly HashSet<int> releasedSince = new HashSet<int>();
		private static readonly HashSet<int> frameHeld = new HashSet<int>();
		private static readonly HashSet<int> frameDown = new HashSet<int>();
		private static readonly HashSet<int> frameUp = new HashSet<int>();
		private const int MouseBase = -1000;

		/// <summary>
		/// Always zero in this stub; Unity gives the pointer's current pixel position.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		/// <summary>
		/// No touches are ever reported here, whereas Unity lists the active touches on touch
		/// devices.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static string[] GetJoystickNames()
		{
			// Always empty in this stub, while Unity names each connected controller.
			return new string[0];
		}

		// No controller stick or scroll wheel here: every axis rests at 0
		public static float GetAxis(string axisName)
		{
			return 0f;
		}

		public static bool GetKey(KeyCode key) { return frameHeld.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return frameDown.Contains((int)key); }
		public static bool GetKeyUp(KeyCode key) { return frameUp.Contains((int)key); }
		public static bool GetMouseButton(int button) { return frameHeld.Contains(MouseBase + button); }
		public static bool GetMouseButtonUp(int button) { return frameUp.Contains(MouseBase + button); }

		internal static void SetKey(KeyCode key, bool down)
		{
			Set((int)key, down);
		}

		internal static void SetMouseButton(int button, bool down)
		{
			Set(MouseBase + button, down);
		}

		private static void Set(int code, bool down)
		{
			if (down && held.Add(code))
			{
				pressedSince.Add(code);
			}
			else if (!down && held.Remove(code))
			{
				releasedSince.Add(code);
			}
		}

		// A press and a release between two frames both show in the next frame, with the key held for that frame.
		internal static void BeginFrame()
		{
			frameDown.Clear();
			frameDown.UnionWith(pressedSince);
			frameUp.Clear();
			frameUp.UnionWith(releasedSince);
			frameHeld.Clear();
			frameHeld.UnionWith(held);
			frameHeld.UnionWith(pressedSince);
			pressedSince.Clear();
			releasedSince.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			pressedSince.Clear();
			releasedSince.Clear();
			frameHeld.Clear();
			frameDown.Clear();
			frameUp.Clear();
		}
	}

	// Unity's numbering; joystick buttons 330..429 (any joystick, then joysticks 1 to 4 at 350, 370, 390, 410).
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
		Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13, Joystick2Button14, Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
		Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13, Joystick3Button14, Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9,
		Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13, Joystick4Button14, Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19
	}
}
