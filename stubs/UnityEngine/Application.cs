// Stand-in for the Unity engine (UnityEngine): Screen, Application, SystemInfo, PlayerPrefs, Debug, Resources and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 until SetResolution or Reset, where Unity reports the real screen
		/// or window size.
		/// </summary>
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static bool fullScreen { get; set; }

		public static Resolution currentResolution
		{
			get
			{
				Resolution r;
				r.width = width;
				r.height = height;
				r.refreshRate = 60;
				return r;
			}
		}

		/// <summary>
		/// Only the current mode is listed, while Unity lists every full-screen mode the display
		/// supports.
		/// </summary>
		public static Resolution[] resolutions { get { return new Resolution[] { currentResolution }; } }

		/// <summary>
		/// The change takes effect at once and preferredRefreshRate is ignored, so
		/// currentResolution still reports 60. Unity applies a new resolution when the current
		/// frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			width = 720;
			height = 1280;
			fullScreen = false;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		public static int targetFrameRate { get; set; }

		/// <summary>
		/// Always empty, where Unity gives the loaded scene's name.
		/// </summary>
		public static string loadedLevelName { get { return ""; } }

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Only raises EngineHost.QuitRequested for the host to act on. Unlike Unity, nothing
		/// closes here.
		/// </summary>
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		public static void LoadLevel(int index)
		{
			Debug.Log("Application.LoadLevel: " + index);
			EngineHost.LastLoadedLevel = index.ToString(CultureInfo.InvariantCulture);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }

		// There is no renderer behind this stand-in.
		public static bool supportsImageEffects { get { return false; } }
	}

	// Kept in a JSON file (key to "i:", "f:" or "s:" and the value), written on every change.
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();
		private static string file;

		internal static void Open(string path)
		{
			file = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		private static string Get(string key, string type)
		{
			string v;
			return values.TryGetValue(key, out v) && v.StartsWith(type) ? v.Substring(2) : null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i:");
			return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key, "f:");
			return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "s:") ?? defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }

		private static void Set(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void Save()
		{
			if (file != null)
			{
				File.WriteAllText(file, JsonSerializer.Serialize(values));
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	// No assets ship with the port: each load gives a blank placeholder of the asked type, named after its path.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			Object asset = typeof(T) == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(typeof(T), true);
			asset.name = path;
			return (T)asset;
		}
	}

	// There is no network: a request is done at once, with no text.
	public sealed class WWW
	{
		public WWW(string url)
		{
			Debug.Log("WWW (no network): " + url);
		}

		public bool isDone { get { return true; } }
		public string text { get { return ""; } }
	}
}
