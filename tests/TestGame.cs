// Test helper: a fresh scene as the host builds it, played to a state through the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	public static string Data { get; private set; }
	public static StringWriter Log { get; private set; }

	// A new data folder with these saved prefs, the service stand-ins cleared, the scene loaded and its first frame run
	public static void Start(Dictionary<string, object> prefs = null, Action setup = null)
	{
		// A unique folder per test, so no saved data carries over from another test.
		Data = Path.Combine(Path.GetTempPath(), "moonswing-test-" + Guid.NewGuid().ToString("N"));
		ClearServices();
		EngineHost.Reset(Data);
		// What a fresh process holds before the scene: static state as read from empty prefs
		Settings.LoadData();
		ScoreManager.Reset();
		CustomiseMenu.enteredFromMain = false;
		CustomisationManager.overrideThemeOnce = false;
		// Runs after the statics are reset but before prefs are written and the scene loads, so it
		// can change state the scene will read.
		if (setup != null) setup();
		foreach (KeyValuePair<string, object> p in prefs ?? new Dictionary<string, object>())
		{
			// Any value that is not an int or float is cast to string, so another type throws
			// InvalidCastException.
			if (p.Value is int) PlayerPrefs.SetInt(p.Key, (int)p.Value);
			else if (p.Value is float) PlayerPrefs.SetFloat(p.Key, (float)p.Value);
			else PlayerPrefs.SetString(p.Key, (string)p.Value);
		}
		PlayerPrefs.Save();
		Restart();
	}

	// A second run of the program on the same data folder
	public static void Restart(bool openMenu = true)
	{
		// A new writer each run, so Log holds only this run's console output.
		Log = new StringWriter();
		Console.SetOut(Log);
		Scene.Load(Data);
		EngineHost.Frame();
		if (openMenu)
		{
			EngineHost.Run(3);
		}
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Program.Do(c);
		}
	}

	public static GrappleMoon Moon
	{
		get { return (GrappleMoon)UnityEngine.Object.FindObjectOfType(typeof(GrappleMoon)); }
	}

	public static T Menu<T>(UIMenus menu) where T : MenuBase
	{
		return (T)UIStateManager.GetMenu(menu);
	}

	// A run: Play, past the tutorial if it shows, then holds and lets go each second until the moon dies or time runs out
	public static void PlayRun(float seconds = 20f, bool die = true)
	{
		Do("click StartLevel", "wait 1");
		// Each pass takes 1.5 seconds of game time, so the default 20 seconds gives at most 14
		// presses.
		for (float t = 0; t < seconds && !Moon.Dying && !Moon.Dead; t += 1.5f)
		{
			Do("press", "wait 1", "release", "wait 0.5");
		}
		if (die && !Moon.Dying && !Moon.Dead)
		{
			Do("key Escape");
		}
		Do("wait 6");
	}

	public static void NoExceptions()
	{
		Assert.Empty(EngineHost.Exceptions);
	}

	// The stand-ins' static state, and the wrappers' handlers left on them by earlier scenes
	public static void ClearServices()
	{
		foreach (Type t in new[] { typeof(GPGManager), typeof(GoogleIABManager), typeof(EtceteraAndroidManager) })
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				f.SetValue(null, null);
			}
		}
		Type pgs = typeof(PlayGameServices);
		foreach (string f in new[] { "achievements", "leaderboards" })
		{
			pgs.GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		pgs.GetField("signedIn", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PlayGameServices.unlockedAchievements.Clear();
		PlayGameServices.revealedAchievements.Clear();
		PlayGameServices.submittedScores.Clear();
		EtceteraAndroid.asked.Clear();
		FlurryAnalytics.logged.Clear();
		ChartboostSDK.Chartboost.cachedInterstitials.Clear();
		AndroidAdMobController.interstitialsShown = 0;
		AndroidAdMobController.failLoading = false;
		IOSInAppPurchaseManager.restoresAsked = 0;
		UICamera.list.Clear();
		UIPanel.list.Clear();
		((List<string>)typeof(GoogleIAB).GetField("owned", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}
}

public static class TestRun
{
	// Runs frames until the condition holds (or the time is out); true if it held
	public static bool Until(System.Func<bool> condition, float seconds)
	{
		// Assumes 60 frames per second: 30 seconds allows 1800 frames.
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			UnityEngine.EngineHost.Frame();
		}
		// Checked once more so the result reflects the state after the last frame.
		return condition();
	}

	// Play, climb straight up to that height (the first planets stand aside), Escape, and wait for the end screen
	public static void Climb(float height)
	{
		TestGame.Do("click StartLevel");
		// The result is ignored: if the height is never reached, Escape is pressed after 30
		// seconds anyway.
		Until(() => TestGame.Moon.transform.position.y >= height, 30);
		TestGame.Do("key Escape", "wait 6");
	}
}
