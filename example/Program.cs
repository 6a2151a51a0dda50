// The start: does the Unity player's part and no more. It loads the scene, then runs frames at 60 per second
// through the engine stand-in, reading one command a line from standard input (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// A first argument names the save folder; otherwise a new temp path with a 32-hex-digit
		// GUID is used, so each run gets its own.
		string data = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "moonswing-" + Guid.NewGuid().ToString("N"));
		Console.WriteLine("Moon Swing: saves in " + data);
		Scene.Load(data);
		// The scene has run one frame before the first command is read.
		EngineHost.Frame();

		string line;
		// Reading stops at end of input or once the engine asks to quit, checked before each read.
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Text after the first '#' is a comment: "tap # jump" becomes "tap"; lines left empty
			// are skipped without echo.
			string command = line.Split('#')[0].Trim();
			if (command.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + command);
			Do(command);
		}
		EngineHost.Quit();
		return 0;
	}

	public static void Do(string command)
	{
		// The command word and the rest; the rest is trimmed below, so extra spaces before the
		// argument don't matter.
		string[] words = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "wait":
			// The invariant culture reads "0.5" the same in any locale; a missing or malformed
			// number throws, and nothing here catches it.
			EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "press":
		case "release":
			// Mouse button 0 stays as set across later frames until the other command.
			EngineHost.SetMouseButton(0, words[0] == "press");
			EngineHost.Frame();
			break;
		// Down and up on two separate frames, so both the press and the release are seen.
		case "tap":
			EngineHost.SetMouseButton(0, true);
			EngineHost.Frame();
			EngineHost.SetMouseButton(0, false);
			EngineHost.Frame();
			break;
		case "key":
		case "keydown":
		case "keyup":
			KeyCode key;
			// Case-insensitive KeyCode names: "space" gives KeyCode.Space.
			if (!Enum.TryParse(arg, true, out key))
			{
				Console.WriteLine("no key " + arg);
				break;
			}
			// "key" does both halves, one frame each; "keydown" only the first, "keyup" only the
			// second.
			if (words[0] != "keyup")
			{
				EngineHost.SetKey(key, true);
				EngineHost.Frame();
			}
			if (words[0] != "keydown")
			{
				EngineHost.SetKey(key, false);
				EngineHost.Frame();
			}
			break;
		case "click":
			Click(arg);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("commands: wait SECONDS, press, release, tap, key NAME, keydown NAME, keyup NAME, click BUTTON, show");
			break;
		}
	}

	private static MenuBase Showing()
	{
		return UIStateManager.GetMenu(UIStateManager.CurrentMenu);
	}

	// The screen's active buttons: named after their handler, or known by the label they show
	private static IEnumerable<UIButton> Buttons()
	{
		MenuBase menu = Showing();
		return menu == null ? new UIButton[0] : menu.GetComponentsInChildren<UIButton>(true).Where(b => b.gameObject.activeInHierarchy);
	}

	private static string ButtonName(UIButton button)
	{
		UILabel label = button.GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => l.gameObject.activeInHierarchy && l.enabled && !string.IsNullOrEmpty(l.text));
		// Unity names an instantiated copy "<name>(Clone)", so clones go by their label text
		// instead: "Item(Clone)" showing "Helix" is "Helix".
		return button.name.EndsWith("(Clone)") && label != null ? label.text : button.name;
	}

	// A tap on a button, as NGUI's UICamera sends it: only while the screen takes input
	private static void Click(string name)
	{
		// Case-insensitive; if two buttons share a name, the first found is clicked.
		UIButton button = Buttons().FirstOrDefault(b => string.Equals(ButtonName(b), name, StringComparison.OrdinalIgnoreCase));
		if (button == null)
		{
			Console.WriteLine("no button " + name + " on " + UIStateManager.CurrentMenu);
			return;
		}
		// The gate is the first camera in UICamera.list.
		if (!UICamera.list[0].useMouse)
		{
			Console.WriteLine("the screen takes no input yet");
			return;
		}
		// Then one frame, so the handlers' effects show before the next command.
		button.SendMessage("OnClick");
		EngineHost.Frame();
	}

	private static void Show()
	{
		MenuBase menu = Showing();
		Console.WriteLine("screen: " + UIStateManager.CurrentMenu + (UIStateManager.Transitioning ? " (opening)" : string.Empty));
		if (menu != null)
		{
			foreach (UILabel label in menu.GetComponentsInChildren<UILabel>(true).Where(l => l.gameObject.activeInHierarchy && l.enabled))
			{
				Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
			}
			Console.WriteLine("  buttons: " + string.Join(", ", Buttons().Select(ButtonName)));
		}

		GrappleMoon moon = (GrappleMoon)UnityEngine.Object.FindObjectOfType(typeof(GrappleMoon));
		// The first true check wins: a moon both dying and paused shows "dying".
		string state = moon.Dead ? "dead" : moon.Dying ? "dying" : moon.Paused ? "paused" : moon.LockedInOrbit ? "orbiting" : "flying";
		Vector3 p = moon.transform.position;
		// Distance is ScoreManager.Distance divided by 10 and truncated: 257 shows 25.
		Console.WriteLine(string.Format("  moon: ({0:0.0}, {1:0.0}) {2}, distance {3}", p.x, p.y, state, (int)(ScoreManager.Distance / 10)));
	}
}
