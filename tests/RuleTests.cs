// The rules and branches the jobs rest on, related cases grouped.
using System;
using System.Collections.Generic;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh game through TestGame.Start, optionally with saved preference values
/// and a setup action, then drives it with TestGame.Do steps such as clicks, key presses and waits
/// in seconds, and checks static manager state afterwards.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Preference values shared by the tests that click StartLevel, with the "tutorial" key set to
	/// 1.
	/// </summary>
	private static readonly Dictionary<string, object> NoTutorial = new Dictionary<string, object> { { "tutorial", 1 } };

	[Fact]
	public void CustomisationLocks_LoadFromTheSavedStringFollowDistanceDateSpecialAndHiddenAndSaveBack()
	{
		// characters: Normal locked, Trucker unlocked; trails: 0 hidden, 1 unlockable; themes: Steam unlockable
		string saved = ":c:0000" + "2" + new string('0', 27) + ":t:31" + new string('0', 7) + ":z:000000" + "1";
		// Section widths: ":c:" plus 32 digits (4 zeros, a '2', 27 zeros), ":t:" plus 9 digits
		// ("31" and 7 zeros), ":z:" plus 7 digits (6 zeros and a '1'). As the asserts below read
		// them, digit '0' is Locked, '1' Unlockable, '2' Unlocked and '3' Hidden.
		TestGame.Start(new Dictionary<string, object> { { "customise", saved } });
		// Normal comes back Unlocked even though its saved digit is '0'.
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Characters.Normal));
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Characters.Trucker));
		Assert.Equal(LockState.Locked, CustomisationManager.GetLockState(Characters.Sunhat));
		Assert.Equal(LockState.Hidden, CustomisationManager.GetLockState((TrailType)0));
		Assert.Equal(LockState.Unlockable, CustomisationManager.GetLockState((TrailType)1));
		Assert.Equal(LockState.Unlockable, CustomisationManager.GetLockState(Themes.Steam));
		Assert.Equal(LockState.Locked, CustomisationManager.GetLockState(Themes.Humble));
		// Random is also reported Unlocked.
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Characters.Random));
		// Special unlocks: Humble by its setting (off here), Steam never
		Assert.False(CustomisationManager.GetTheme(Themes.Steam).CanUnlock());

		// The saved string is only read back after quitting, so the asserts below see what the
		// game wrote on the way out.
		EngineHost.Quit();
		string locks = PlayerPrefs.GetString("customise");
		// Worked length: 3 + 32 + 3 + 9 + 3 + 7 = 57, the same widths as the loaded string.
		Assert.Equal(3 + 32 + 3 + 9 + 3 + 7, locks.Length);
		// locks[3] is the first character digit (Normal) and locks[3 + (int)Trucker] is Trucker's.
		// Both read '2', so Normal's loaded '0' is written back as unlocked.
		Assert.Equal("22", "" + locks[3] + locks[3 + (int)Characters.Trucker]);
		// The trail digits "31" are written back as they were loaded.
		Assert.Contains(":t:31", locks);
		// The final theme digit stays '1'.
		Assert.EndsWith("1", locks);
	}

	[Fact]
	public void CustomiseAlerts_ShowWhileSomethingIsUnlockableAndHideWhenNothingIs()
	{
		// Every digit is '2' in all three sections, so no item is Unlockable.
		string allUnlocked = ":c:" + new string('2', 32) + ":t:" + new string('2', 9) + ":z:" + new string('2', 7);
		// The alert is looked up again on each call so it reads the menu of the game started last.
		// Passing true to GetComponentsInChildren includes inactive objects, so the alert can be
		// found while it is hidden.
		Func<GameObject> alert = () => TestGame.Menu<MainMenu>(UIMenus.MainMenu).GetComponentsInChildren<UISprite>(true).First(s => s.name == "Alert").gameObject;
		TestGame.Start(new Dictionary<string, object> { { "customise", allUnlocked } });
		Assert.False(alert().activeSelf);
		// Replace touches only the first trail digit, since ":t:" occurs once. That makes one
		// trail Unlockable, which is enough to show the alert.
		TestGame.Start(new Dictionary<string, object> { { "customise", allUnlocked.Replace(":t:2", ":t:1") } });
		Assert.True(alert().activeSelf);
	}

	[Fact]
	public void UIStateManager_FadesOutThenInIgnoresTheSameScreenAndRefusesClicksWhileOpening()
	{
		TestGame.Start();
		MenuBase main = TestGame.Menu<MainMenu>(UIMenus.MainMenu), settings = TestGame.Menu<SettingsMenu>(UIMenus.Settings);
		// Switching to the screen that is already current starts no transition.
		UIStateManager.SwitchScreen(UIMenus.MainMenu);
		Assert.False(UIStateManager.Transitioning);
		// One click sets CurrentMenu at once, while the old screen is still Closing and mouse
		// input on the first UICamera is turned off.
		TestGame.Do("click OpenSettings");
		Assert.Equal(UIMenus.Settings, UIStateManager.CurrentMenu);
		Assert.True(UIStateManager.Transitioning);
		Assert.Equal(ScreenState.Closing, main.State);
		Assert.False(UICamera.list[0].useMouse);
		// After 0.55 s the old screen has finished closing and is deactivated, and the new one is
		// still Opening.
		TestGame.Do("wait 0.55");
		Assert.Equal(ScreenState.Closed, main.State);
		Assert.False(main.gameObject.activeSelf);
		Assert.Equal(ScreenState.Opening, settings.State);
		// A click while the new screen is Opening is refused and logged rather than acted on.
		TestGame.Do("click BackToMain");
		Assert.Contains("the screen takes no input yet", TestGame.Log.ToString());
		// By 0.5 s more the opening has ended, Transitioning clears and the mouse is turned back
		// on.
		TestGame.Do("wait 0.5");
		Assert.Equal(ScreenState.Open, settings.State);
		Assert.False(UIStateManager.Transitioning);
		Assert.True(UICamera.list[0].useMouse);
	}

	[Fact]
	public void InputManager_LockAndPlayerInputPressedHeldDoubleTapReleased()
	{
		TestGame.Start();
		// A 0.5 s input lock: a press made during it reads None.
		InputManager.CancelInput(0.5f);
		TestGame.Do("press");
		Assert.True(InputManager.InputLocked);
		Assert.Equal(InputState.None, InputManager.GetInputState());
		// Once the lock has ended, the press that is still down reads Held rather than Pressed.
		TestGame.Do("wait 0.55");
		Assert.False(InputManager.InputLocked);
		Assert.Equal(InputState.Held, InputManager.GetInputState());
		TestGame.Do("release");
		Assert.Equal(InputState.Released, InputManager.GetInputState());
		Assert.True(InputManager.IsUp());
		// A press 0.05 s after a release of the player input reads Pressed.
		TestGame.Do("wait 0.05", "press");
		Assert.Equal(InputState.Pressed, InputManager.GetInputState());
		TestGame.Do("release");

		// Key M is read as player 2's Confirm button.
		TestGame.Do("keydown M");
		Assert.Equal(InputState.Pressed, InputManager.GetInputState(2, GameButtons.Confirm));
		TestGame.Do("wait 0.5");
		Assert.Equal(InputState.Held, InputManager.GetInputState(2, GameButtons.Confirm));
		// After the 0.5 s wait the held time is between 0.45 and 0.5 s.
		Assert.InRange(InputManager.GetHeldTime(2, GameButtons.Confirm), 0.45f, 0.5f);
		Assert.True(InputManager.IsDown(2, GameButtons.Confirm));
		// Player 1's Confirm is not affected by player 2's key.
		Assert.False(InputManager.IsDown(1, GameButtons.Confirm));
		TestGame.Do("keyup M");
		Assert.Equal(InputState.Released, InputManager.GetInputState(2, GameButtons.Confirm));
		// Released lasts only briefly: 0.02 s later the button reads None.
		TestGame.Do("wait 0.02");
		Assert.Equal(InputState.None, InputManager.GetInputState(2, GameButtons.Confirm));
		// Space is read as player 0's Confirm, and IsAnyInState finds it across players.
		TestGame.Do("keydown Space");
		Assert.True(InputManager.IsAnyInState(InputState.Pressed, GameButtons.Confirm));
		// A release followed at once by a new press of the same key reads DoubleTap.
		TestGame.Do("keyup Space", "keydown Space");
		Assert.Equal(InputState.DoubleTap, InputManager.GetInputState(0, GameButtons.Confirm));
		// The key is released directly and exactly one frame is stepped, so the Released state is
		// checked on the very next frame.
		EngineHost.SetKey(KeyCode.Space, false);
		EngineHost.Frame();
		Assert.Equal(InputState.Released, InputManager.GetInputState(0, GameButtons.Confirm));
		// After a 0.6 s gap a new press reads Pressed again, not DoubleTap.
		TestGame.Do("wait 0.6", "keydown Space");
		Assert.Equal(InputState.Pressed, InputManager.GetInputState(0, GameButtons.Confirm));
		TestGame.Do("keyup Space");
		// No controller is connected at slot 0.
		Assert.False(InputManager.IsControllerConnected(0));
	}

	[Fact]
	public void Wrappers_BillingUnpaidRateLimitAlreadyRatedUnlockOnceBestScoreAndUnpairedEvents()
	{
		List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata> { new GPGAchievementMetadata { achievementId = "a1" } };
		List<GPGLeaderboardMetadata> boards = new List<GPGLeaderboardMetadata> { new GPGLeaderboardMetadata { leaderboardId = "b1" } };
		// Signs in with one achievement "a1" and one leaderboard "b1". The ids "nope" used below
		// are unknown to the sign-in.
		TestGame.Start(null, () => PlayGameServices.TestSignIn(achievements, boards));

		bool? bought = null, consumed = null, restored = null;
		// Buying and consuming the remove-ads item report false, while restoring reports true.
		CALVAVEX_IAP.PurchaseProduct(BillingHack.RemoveAdsSKU, ok => bought = ok);
		CALVAVEX_IAP.ConsumeProduct(BillingHack.RemoveAdsSKU, ok => consumed = ok);
		CALVAVEX_IAP.RestorePurchases(ok => restored = ok);
		Assert.False(bought);
		Assert.False(consumed);
		Assert.True(restored);
		Assert.False(CALVAVEX_IAP.IsProductPurchased("unknown"));

		List<string> answers = new List<string>();
		// Four rate requests are made. Only those that reached EtceteraAndroid, seen as a growth
		// of its asked list, get a remind-me-later answer, and just three of the four reach it.
		for (int i = 0; i < 4; i++)
		{
			int asked = EtceteraAndroid.asked.Count;
			Messages.CreateRateMessage("Rate", "Please", "url", answers.Add);
			if (EtceteraAndroid.asked.Count > asked) EtceteraAndroidManager.askForReviewRemindMeLaterEvent();
		}
		Assert.Equal(new[] { "Remind", "Remind", "Remind" }, answers);
		Assert.Equal(3, EtceteraAndroid.asked.Count(a => a.StartsWith("askForReviewNow")));
		// The call returns true when the rate prompt is shown. Opening the market records the
		// answer "Rated".
		Assert.True(CALVAVEX_Messages.ShowRateGameMessage("Rate", "Please", true, false, r => answers.Add(r.ToString())));
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent();
		Assert.Equal("Rated", answers.Last());
		// Once rated, the same call returns false. With the last flag true it shows again and asks
		// for resetAskForReview.
		Assert.False(CALVAVEX_Messages.ShowRateGameMessage("Rate", "Please", true, false));
		Assert.True(CALVAVEX_Messages.ShowRateGameMessage("Rate", "Please", true, true));
		Assert.Contains("resetAskForReview", EtceteraAndroid.asked);

		// Unlocking a1 twice records it once, and the unknown id records nothing.
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("a1");
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("a1");
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("nope");
		Assert.Equal(new[] { "a1" }, PlayGameServices.unlockedAchievements);
		Assert.True(CALVAVEX_ScoresAndAchievements.IsAchievementUnlocked("a1"));
		// Only a higher score replaces the best: 30 then 12 leaves 30, and the unknown board gets
		// no submission.
		CALVAVEX_ScoresAndAchievements.SubmitScore("b1", 30);
		CALVAVEX_ScoresAndAchievements.SubmitScore("b1", 12);
		CALVAVEX_ScoresAndAchievements.SubmitScore("nope", 99);
		Assert.Equal(30, CALVAVEX_ScoresAndAchievements.GetScore("b1"));
		Assert.DoesNotContain(PlayGameServices.submittedScores, s => s.leaderboardId == "nope");

		int before = FlurryAnalytics.logged.Count;
		// Parameters come as key-value pairs. An odd count, where "B" has no value, logs nothing.
		CALVAVEX_Analytics.LogEvent("odd", false, "A", 1, "B");
		Assert.Equal(before, FlurryAnalytics.logged.Count);
		// A repeated key keeps its later value, so A ends as 2.
		CALVAVEX_Analytics.LogEvent("twice", false, "A", 1, "A", 2);
		Assert.Equal("logEvent: twice {A=2}", FlurryAnalytics.logged.Last());
		CALVAVEX_Analytics.LogEvent("plain");
		Assert.Equal("logEvent: plain", FlurryAnalytics.logged.Last());

		bool loggedOut = false;
		// Logout runs its callback and disconnects. An unlock made while signed out adds nothing,
		// so the list still holds one entry.
		CALVAVEX_ScoresAndAchievements.Logout(() => loggedOut = true);
		Assert.True(loggedOut);
		Assert.False(ScoresAndAchievements.IsConnected);
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("a1");
		Assert.Single(PlayGameServices.unlockedAchievements);
		// Signing in again (Achievements) loads the leaderboards again: scores reach them
		CALVAVEX_ScoresAndAchievements.ShowAchievements();
		CALVAVEX_ScoresAndAchievements.SubmitScore("b1", 40);
		// 40 is above the earlier best of 30, so it replaces it.
		Assert.Equal(40, CALVAVEX_ScoresAndAchievements.GetScore("b1"));
		// One leaderboard asked for while signed out: that one shows after the sign-in
		CALVAVEX_ScoresAndAchievements.Logout();
		CALVAVEX_ScoresAndAchievements.ShowLeaderboard("b1", LeaderboardScope.AllTime);
		Assert.Contains("show leaderboard b1", TestGame.Log.ToString());
	}

	[Fact]
	public void Interstitials_AFailedReloadRunsNoCallbackAgainAndWaitsForTheNextAsk()
	{
		TestGame.Start();
		// Counts how often the log line occurs: splitting on it gives one more piece than there
		// are occurrences.
		Func<int> loads = () => TestGame.Log.ToString().Split("interstitial load asked").Length - 1;
		int calls = 0, before = loads();
		// With loading forced to fail, the callback runs once and exactly one load is asked for.
		AndroidAdMobController.failLoading = true;
		Ads.CreateInterstitial(() => calls++);
		TestGame.Do("wait 1");
		Assert.Equal(1, calls);
		Assert.Equal(before + 1, loads());
		AndroidAdMobController.failLoading = false;
		// With loading working again, two more asks are made 0.1 s apart. By the end two
		// interstitials have been shown and the callback count stands at 2.
		Ads.CreateInterstitial(() => calls++);
		TestGame.Do("wait 0.1");
		Ads.CreateInterstitial(() => calls++);
		TestGame.Do("wait 0.1");
		Assert.Equal(2, AndroidAdMobController.interstitialsShown);
		Assert.Equal(2, calls);
	}

	[Fact]
	public void ScoreManager_DistanceOnlyRisesAndRunsRecordTotalAndBest()
	{
		// Saved best distance is 50 and saved total is 100.
		TestGame.Start(new Dictionary<string, object> { { "distance", 50f }, { "totaldistance", 100f } });
		ScoreManager.Reset();
		// The lower value 20 after 30 leaves Distance at 30.
		ScoreManager.SetDistance(30);
		ScoreManager.SetDistance(20);
		Assert.Equal(30f, ScoreManager.Distance);
		Assert.False(ScoreManager.IsNewBestDistance());
		// The total adds the run: 100 + 30 = 130. The best stays 50 because 30 < 50.
		ScoreManager.RecordScores();
		Assert.Equal(130f, PlayerPrefs.GetFloat("totaldistance"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("distance"));
		ScoreManager.Reset();
		// A run of 70 beats the best of 50, and the total becomes 130 + 70 = 200.
		ScoreManager.SetDistance(70);
		Assert.True(ScoreManager.IsNewBestDistance());
		ScoreManager.RecordScores();
		Assert.Equal(70f, ScoreManager.DistanceHighscore);
		Assert.Equal(200f, ScoreManager.TotalDistance);
		// The score label shows "7", not the raw 70.
		Assert.Equal("7", ScoreManager.Instance.scoreDisplay.text);
	}

	[Fact]
	public void LevelEdgeAndDeath_BlockedSideKillsPassableSideDoesNotAndFallingOrAPlanetKills()
	{
		TestGame.Start(NoTutorial);
		TestGame.Do("click StartLevel");
		// Waits up to 5 s until the moon is above y 20, so the run is under way before the edge is
		// tested.
		TestRun.Until(() => TestGame.Moon.transform.position.y > 20, 5);
		LevelEdge.SetBlocked(false);
		Assert.False(LevelEdge.IsBlocking());
		GrappleMoon moon = TestGame.Moon;
		// x 12.5 is where the side check is made. With the edge passable the moon survives 0.2 s
		// there.
		moon.transform.position = new Vector3(12.5f, moon.transform.position.y, 0f);
		TestGame.Do("wait 0.2");
		Assert.False(moon.Dying);
		// With the edge set blocked, the same spot starts the moon dying within 0.2 s. IsBlocking
		// still reads false throughout.
		LevelEdge.SetBlocked(true);
		Assert.False(LevelEdge.IsBlocking());
		TestGame.Do("wait 0.2");
		Assert.True(moon.Dying);
		Assert.False(LevelEdge.IsBlocking());

		TestGame.Start(NoTutorial);
		TestGame.Do("click StartLevel");
		TestRun.Until(() => TestGame.Moon.transform.position.y > 30, 5);
		// After climbing above 30, moving the moon down to y 5 starts it dying.
		TestGame.Moon.transform.position = new Vector3(0f, 5f, 0f);
		TestGame.Do("wait 0.1");
		Assert.True(TestGame.Moon.Dying);

		TestGame.Start(NoTutorial);
		TestGame.Do("click StartLevel");
		TestRun.Until(() => LevelManager.Instance.CelestialBodies.Count > 0, 5);
		// Putting the moon on the first celestial body starts it dying, and it is Dead within 1.5
		// s.
		TestGame.Moon.transform.position = LevelManager.Instance.CelestialBodies[0].transform.position;
		TestGame.Do("wait 0.1");
		Assert.True(TestGame.Moon.Dying);
		Assert.True(TestRun.Until(() => TestGame.Moon.Dead, 1.5f));
	}

	[Fact]
	public void HighscoreBar_HiddenAtZeroRisesOnlyWhenHigherUnlessOverriddenAndEasesThere()
	{
		TestGame.Start();
		HighscoreBar bar = LevelManager.Instance.lastDistance;
		// A height of 0 hides the bar, and any new height shows it.
		bar.Init(0f);
		Assert.False(bar.gameObject.activeSelf);
		bar.SetNewHeight(40f, false);
		Assert.True(bar.gameObject.activeSelf);
		// Halfway through the ease the bar is strictly between 1 and 39. After 1.1 s in total it
		// rests at 40.
		TestGame.Do("wait 0.5");
		Assert.InRange(bar.transform.localPosition.y, 1f, 39f);
		TestGame.Do("wait 0.6");
		Assert.Equal(40f, bar.transform.localPosition.y);
		// A lower height without the override flag is ignored. With the flag set, the bar moves
		// down to 20.
		bar.SetNewHeight(20f, false);
		TestGame.Do("wait 1.1");
		Assert.Equal(40f, bar.transform.localPosition.y);
		bar.SetNewHeight(20f, true);
		TestGame.Do("wait 1.1");
		Assert.Equal(20f, bar.transform.localPosition.y);
	}

	[Fact]
	public void Colors_HolidayPaletteOnlyOnChristmasDayAndStepping()
	{
		// The static palette is saved and restored at the end, and cleared first, so the asserts
		// check what InitColors builds now.
		Color[] saved = Colors.EntityColors;
		Colors.EntityColors = null;
		Colors.InitColors();
		// The expected first colour depends on the current date.
		bool christmas = DateTime.Now.Month == 12 && DateTime.Now.Day == 25;
		Assert.Equal(5, Colors.EntityColors.Length);
		Assert.Equal(christmas ? new Color(0.4f, 0.796f, 0.4f, 1f) : new Color(0.996f, 0.796f, 0f, 1f), Colors.EntityColors[0]);
		// GetNext steps one place forward, wrapping after index 4 (mod 5).
		Color a = Colors.GetNext(), b = Colors.GetNext();
		Assert.Equal(Colors.EntityColors[(Array.IndexOf(Colors.EntityColors, a) + 1) % 5], b);
		// Over 20 draws, GetRandom(true) never returns the colour returned just before.
		for (int i = 0; i < 20; i++)
		{
			Color c = Colors.GetRandom(true);
			Assert.NotEqual(b, c);
			b = c;
		}
		// GetSteppedRandom(2, 3) gives the colour two places after the last one. For example, if b
		// sits at index 4, the expected index is (4 + 2) % 5 = 1.
		Assert.Equal(Colors.EntityColors[(Array.IndexOf(Colors.EntityColors, b) + 2) % 5], Colors.GetSteppedRandom(2, 3));
		Colors.EntityColors = saved;
	}

	[Fact]
	public void Layers_MasksAddRemoveAndContain()
	{
		// Moon is layer 8 and Planet layer 12, giving 256 | 4096 = 4352. Naming a layer twice sets
		// a single bit.
		Assert.Equal((1 << 8) | (1 << 12), Layers.GetMultipleLayers(Layers.Moon, Layers.Planet));
		Assert.Equal(1 << 8, Layers.GetMultipleLayers(Layers.Moon, Layers.Moon));
		// Wall is layer 13, so the mask value is 256 + 8192 = 8448.
		LayerMask mask = Layers.ToLayerMask(Layers.Moon, Layers.Wall);
		Assert.Equal((1 << 8) | (1 << 13), mask.value);
		Assert.True(mask.Contains(Layers.Wall));
		Assert.False(mask.Contains(Layers.Planet));
		Assert.True(mask.ContainsAny(Layers.Planet, Layers.Moon));
		Assert.False(mask.ContainsAll(Layers.Planet, Layers.Moon));
		Assert.True(mask.ContainsOnly(Layers.Wall, Layers.Moon));
		// Adding and removing take any number of layers. After removing three layers only Planet
		// is left, and removing that leaves an empty mask.
		Layers.AddLayerToMask(ref mask, Layers.Planet, Layers.Background);
		Assert.True(mask.ContainsAll(Layers.Planet, Layers.Background, Layers.Moon));
		Layers.RemoveLayerFromMask(ref mask, Layers.Moon, Layers.Wall, Layers.Background);
		Assert.True(mask.ContainsOnly(Layers.Planet));
		Layers.RemoveLayerFromMask(ref mask, Layers.Planet);
		Assert.True(mask.ContainsNothing());
		// Touch maps to bit 25.
		Assert.Equal(1 << 25, Layers.ToLayerMask(Layers.Touch).value);
	}

	[Fact]
	public void MathsFunctionsMod_IsNeverNegative()
	{
		// The result always lies in [0, m): -1 gives 2 where C#'s % would give -1, and -34 % 33 =
		// -1 becomes 32.
		Assert.Equal(2, MathsFunctions.mod(-1, 3));
		Assert.Equal(0, MathsFunctions.mod(-6, 3));
		Assert.Equal(1, MathsFunctions.mod(7, 3));
		Assert.Equal(0, MathsFunctions.mod(0, 33));
		Assert.Equal(32, MathsFunctions.mod(-34, 33));
	}

	[Fact]
	public void PlayersScreenGameModes_CycleBothWaysThroughTheSixMultiplayerModes()
	{
		TestGame.Start();
		// The wait of 1.5 s lets the screen transition finish before the labels are read.
		TestGame.Do("click StartMultiplayer", "wait 1.5");
		PlayersScreen players = TestGame.Menu<PlayersScreen>(UIMenus.Players);
		UILabel mode = players.GetComponentsInChildren<UILabel>().First(l => l.name == "Game Mode");
		List<string> names = new List<string> { mode.text };
		// Six clicks over six modes come back to the first, so seven names are collected.
		for (int i = 0; i < 6; i++)
		{
			TestGame.Do("click NextGameMode");
			names.Add(mode.text);
		}
		Assert.Equal(new[] { "TIME ATTACK", "FIRST TO 100", "SURVIVAL", "DESTRUCTION", "CHAOS", "APOCALYPSE", "TIME ATTACK" }, names);
		// Going back from TIME ATTACK wraps to APOCALYPSE.
		TestGame.Do("click PreviousGameMode");
		Assert.Equal("APOCALYPSE", mode.text);
		TestGame.Do("click PreviousGameMode");
		Assert.Equal("CHAOS", mode.text);
		TestGame.NoExceptions();
	}

	[Fact]
	public void HelixTrail_GoesOnFromWhereItIsWhenTheGrappleChangesItsSpeed()
	{
		// The moon takes the helix (trail 2) as the scene loads; each grapple or release changes its speed,
		// and one frame then moves it at most speed x dt x distance (0.42), wherever the clock stands
		TestGame.Start(NoTutorial, () => Settings.PlayerTrail = (TrailType)2);
		// Waits 2 s so the run is under way before the grapple is toggled.
		TestGame.Do("click StartLevel", "wait 2");
		HelixTrail helix = TestGame.Moon.GetComponentInChildren<HelixTrail>();
		float jump = 0f;
		for (int i = 0; i < 8; i++)
		{
			float x = helix.trails[0].transform.localPosition.x;
			// Alternates grapple and release over 8 steps: 4 of each.
			helix.Grappled(i % 2 == 0);
			EngineHost.Frame();
			// Keeps the largest one-frame change in the first trail's local x across all 8 speed
			// changes.
			jump = Mathf.Max(jump, Mathf.Abs(helix.trails[0].transform.localPosition.x - x));
			TestGame.Do("wait 0.2");
		}
		Assert.False(TestGame.Moon.Dying || TestGame.Moon.Dead);
		// The lower bound shows the trail keeps moving, and the upper bound is just above the 0.42
		// step.
		Assert.InRange(jump, 0.01f, 0.45f);
	}

	[Fact]
	public void AudioFade_MovesTheVolumeGraduallyWithinRange()
	{
		TestGame.Start();
		// A fade-in of a track last played at full volume rises from the start, not from the old level
		AudioController.PlayMusic("FadeTest", 1f);
		// The second call fades in over 1 s. Halfway through, the volume lies between 0.3 and 0.7.
		AudioController.PlayMusic("FadeTest", 1f, 1f);
		AudioSource source = AudioController.GetCurrentMusic().Source;
		TestGame.Do("wait 0.5");
		Assert.InRange(source.volume, 0.3f, 0.7f);
	}
}
