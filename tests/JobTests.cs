// One test for each thing the game does, through the scene as the host builds it and input as a player gives it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Saved preferences with the tutorial marked as seen, so runs start without the tutorial pause
	/// that the Tutorial test gets from empty preferences.
	/// </summary>
	private static readonly Dictionary<string, object> NoTutorial = new Dictionary<string, object> { { "tutorial", 1 } };

	private static T Find<T>(string name) where T : Component
	{
		// Takes the first object with this name that carries a T; First throws when there is none,
		// so a missing object fails the test at that point.
		return EngineHost.SceneObjects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);
	}

	private static bool Playing(string id)
	{
		// Sounds are found as scene objects named "Audio " plus the audio id, and count only while
		// their AudioSource is playing.
		return EngineHost.SceneObjects.Any(g => g.name == "Audio " + id && g.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Boot_OpensMainMenuWithSettingsServicesMusicAndMenuMoon()
	{
		// The saved soundOn of 1 means muted, so the game boots silent (the Settings test shows
		// ToggleSoundOff writing 1).
		TestGame.Start(new Dictionary<string, object> { { "soundOn", 1 } });
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		Assert.False(UIStateManager.Transitioning);
		Assert.False(Settings.AudioOn);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(ScoresAndAchievements.IsConnected);
		Assert.Contains("Sign-in failed", TestGame.Log.ToString());
		Assert.True(CALVAVEX_IAP.IsConnected);
		Assert.False(CALVAVEX_IAP.IsProductPurchased(BillingHack.RemoveAdsSKU));
		Assert.True(Ads.IsConnected);
		Assert.Contains("startSession", FlurryAnalytics.logged);
		Assert.True(CALVAVEX_Analytics.IsConnected);
		Assert.Single(ChartboostSDK.Chartboost.cachedInterstitials);
		Assert.Equal("MenuTrack", AudioController.GetCurrentMusic().audioID);
		Assert.True(AudioController.GetCurrentMusic().IsPlaying);
		Assert.True(UIMoon.Instance.gameObject.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PlayRun_ClimbsGrapplesInHoldModeFliesOffAndScores()
	{
		TestGame.Start(NoTutorial);
		VerticalFollow cam = LevelManager.Instance.vertCamera;
		// Kept so the camera's zoom-out when the run starts can be compared against it.
		float menuSize = cam.camera.orthographicSize;
		TestGame.Do("click StartLevel", "wait 1");
		Assert.Equal(UIMenus.GameScreen, UIStateManager.CurrentMenu);
		Assert.True(cam.camera.orthographicSize > menuSize);
		// Until waits for the condition or the time limit, whichever comes first, and returns
		// whether the condition was met.
		Assert.True(TestRun.Until(() => TestGame.Moon.transform.position.y > 60, 10));
		Assert.True(LevelEdge.IsBlocking());
		// Holding starts the grapple; within 4 s the moon locks into orbit, and within 0.5 s after
		// that the edges stop blocking.
		TestGame.Do("press");
		Assert.True(TestRun.Until(() => TestGame.Moon.LockedInOrbit, 4));
		Assert.True(TestRun.Until(() => !LevelEdge.IsBlocking(), 0.5f));
		TestGame.Do("wait 3");
		// In hold mode the orbit lasts as long as the press does.
		Assert.True(TestGame.Moon.LockedInOrbit);
		// Orbiting long enough for the moon trail's ring of points to wrap: its mesh still ends at the moon
		Trail trail = TestGame.Moon.GetComponentInChildren<Trail>();
		// The mesh is private, so it is read by reflection; its first two vertices form the
		// trail's newest end, and their midpoint is compared with the trail's position.
		Vector3[] vertices = ((Mesh)typeof(Trail).GetField("mesh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(trail)).vertices;
		Assert.True(Vector3.Distance(trail.transform.position, (vertices[0] + vertices[1]) * 0.5f) < 0.01f);
		TestGame.Do("release");
		Assert.False(TestGame.Moon.LockedInOrbit);
		// Letting go blocks the edges again (checked at once: the flight after it may meet a blocked edge or a planet)
		Assert.True((bool)typeof(LevelEdge).GetField("blocked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LevelEdge.Instance));
		GrappleMoon moon = TestGame.Moon;
		Assert.True(ScoreManager.Distance > 60);
		// The label shows the distance divided by 10 and truncated, e.g. 63.7 gives "6".
		Assert.Equal(((int)(ScoreManager.Distance / 10)).ToString(), Find<UILabel>("Score").text);
		// The camera height tracks the moon to one decimal place.
		Assert.Equal(moon.transform.position.y, cam.height, 1);
		Assert.True(LevelManager.Instance.CelestialBodies.Count >= 3);
		// At least three bodies already exist, and the highest of them is more than 25 above the
		// moon, so the level is built ahead of the player.
		Assert.True(LevelManager.Instance.CelestialBodies.Max(b => b.transform.position.y) > moon.transform.position.y + 25);
		TestGame.NoExceptions();
	}

	[Fact]
	public void Tutorial_PausesTheFirstRunUntilATapAndNotAfterTheFirstEndScreen()
	{
		// With no saved preferences the tutorial is still unseen.
		TestGame.Start();
		// Gets the first tutorial frame texture, inactive ones included; its uvRect moves while
		// the tutorial animates.
		UITexture frames = TestGame.Menu<GameScreen>(UIMenus.GameScreen).tutorial.GetComponentsInChildren<UITexture>(true).First();
		TestGame.Do("click StartLevel");
		Assert.True(TestRun.Until(() => TestGame.Moon.Paused, 8));
		float y = TestGame.Moon.transform.position.y;
		// The pause comes only after the moon has climbed past 40.
		Assert.True(y > 40);
		Rect first = frames.uvRect;
		TestGame.Do("wait 1");
		Assert.True(frames.enabled);
		Assert.NotEqual(first, frames.uvRect);
		// While paused the animation moves on but the moon stays exactly where it was.
		Assert.Equal(y, TestGame.Moon.transform.position.y);
		TestGame.Do("tap", "wait 0.5");
		Assert.False(TestGame.Moon.Paused);
		Assert.True(TestGame.Moon.transform.position.y > y + 3);
		// Escape kills the moon; 6 s later the end screen is open.
		TestGame.Do("key Escape", "wait 6");
		Assert.Equal(UIMenus.EndLevelScreen, UIStateManager.CurrentMenu);

		EngineHost.Quit();
		// Restart keeps the saved preferences, so the run after the first end screen goes past 50
		// without any pause.
		TestGame.Restart();
		TestGame.Do("click StartLevel");
		Assert.True(TestRun.Until(() => TestGame.Moon.transform.position.y > 50, 8));
		Assert.False(TestGame.Moon.Paused);
		Assert.False(frames.enabled);
		TestGame.NoExceptions();
	}

	[Fact]
	public void Death_ByEscapeShattersFlashesTracksBackCapturesSavesAndOpensEndScreen()
	{
		TestGame.Start(NoTutorial);
		VerticalFollow cam = LevelManager.Instance.vertCamera;
		// Kept so the flash on death shows up as a change of background colour.
		Color sky = cam.camera.backgroundColor;
		TestGame.Do("click StartLevel");
		TestRun.Until(() => TestGame.Moon.transform.position.y > 40, 8);
		TestGame.Do("key Escape");
		Assert.True(TestGame.Moon.Dying);
		Assert.NotEqual(sky, cam.camera.backgroundColor);
		// Shards of the moon are spawned under the LevelManager.
		Assert.True(LevelManager.Instance.GetComponentsInChildren<MoonShard>().Length > 0);
		Assert.True(Playing("crash"));
		Assert.True(LevelManager.Instance.screenShake.durationTimer > 0);
		float top = cam.height;
		TestGame.Do("wait 2.5");
		// After the death the camera tracks back down from the height where the moon died.
		Assert.True(cam.height < top);
		Assert.True(TestRun.Until(() => UIStateManager.CurrentMenu == UIMenus.EndLevelScreen, 6));
		Assert.NotNull(LevelManager.GetLastScreenshot());
		// The fresh game had no deaths saved, so this one death makes 1.
		Assert.Equal(1, PlayerPrefs.GetInt("totalDeaths"));
		// Saved distance uses raw units, ten times the displayed score.
		Assert.True(PlayerPrefs.GetFloat("distance") > 40);
		TestGame.NoExceptions();
	}

	[Fact]
	public void EndLevel_ShowsScoresUnlocksSubmitsAdvertisesAsksRatingAndShares()
	{
		List<GPGAchievementMetadata> achievements = new List<GPGAchievementMetadata>();
		foreach (string a in new[] { "mini_sprint", "sprint", "win_at_life", "walk_500_miles", "nothings_gonna_stop_me" })
		{
			achievements.Add(new GPGAchievementMetadata { achievementId = "achievement_" + a, name = a });
		}
		TestGame.Start(new Dictionary<string, object> { { "tutorial", 1 }, { "totalDeaths", 18 }, { "totalDistance", 490 } },
			() => PlayGameServices.TestSignIn(achievements, new List<GPGLeaderboardMetadata> { new GPGLeaderboardMetadata { leaderboardId = "leaderboard_best_distance" } }));
		// Climbs to 130 and dies, which leads to the end screen.
		TestRun.Climb(130);
		EndLevelMenu end = TestGame.Menu<EndLevelMenu>(UIMenus.EndLevelScreen);
		int distance = (int)(ScoreManager.Distance / 10);
		Assert.Equal(distance.ToString(), end.score.text);
		Assert.Equal("BEST: " + distance, end.bestScore.text);
		// Best and total both equal this run's distance.
		Assert.Equal("TOTAL: " + distance, end.totalScore.text);
		Assert.Equal(distance, PlayGameServices.submittedScores.Single().value);
		// Only these two of the five achievements unlock; they are sorted because the unlock order
		// is not checked.
		Assert.Equal(new[] { "achievement_walk_500_miles", "achievement_win_at_life" }, PlayGameServices.unlockedAchievements.OrderBy(a => a));
		// The end screen shows exactly one interstitial.
		Assert.Equal(1, AndroidAdMobController.interstitialsShown);
		Assert.Contains(EtceteraAndroid.asked, a => a.StartsWith("askForReviewNow"));
		// Answering "remind me later" raises the rate count to 1.
		EtceteraAndroidManager.askForReviewRemindMeLaterEvent();
		Assert.Equal(1, Settings.RateCount);

		TestGame.Do("click ShareTwitter", "click SaveToCameraRoll", "click OpenLeaderboards");
		string png = Path.Combine(TestGame.Data, "Screenshot.png");
		// The share intent's last argument, the image path, is the screenshot written under the
		// game's data folder.
		Assert.Contains(EtceteraAndroid.asked, a => a.StartsWith("shareWithNativeShareIntent") && a.EndsWith(png));
		// The file begins with the PNG signature bytes, so a real PNG image was written.
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
		Assert.Contains("show leaderboards", TestGame.Log.ToString());
		TestGame.Do("click Replay", "wait 1");
		Assert.Equal(UIMenus.GameScreen, UIStateManager.CurrentMenu);
		Assert.True(TestGame.Moon.transform.position.y > 0);
		// The 40th death asks again: any answer but Remind stops the prompts
		Settings.TotalDeaths = 38;
		TestGame.Do("key Escape", "wait 6");
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent();
		// Answering that the market will open sets the rate count to 10000, which ends the
		// prompts.
		Assert.Equal(10000, Settings.RateCount);

		// A tap on the lower half (ReplayHack): the bar's tween ends in a new run that takes input
		TestGame.Do("tap", "wait 2");
		Assert.Equal(UIMenus.GameScreen, UIStateManager.CurrentMenu);
		// After the tap-started run, the UI camera takes mouse input again.
		Assert.True(UICamera.list[0].useMouse);
		Assert.True(TestGame.Moon.transform.position.y > 0);
		TestGame.Do("key Escape", "wait 6", "click BackToMain", "wait 1.5");
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		// Back on the main menu the menu moon is shown again.
		Assert.True(UIMoon.Instance.gameObject.activeSelf);
		TestGame.NoExceptions();
	}

	[Fact]
	public void Settings_SoundRemoveAdsRestoreAchievementsLinksAndBack()
	{
		TestGame.Start();
		TestGame.Do("click OpenSettings", "wait 1.5", "click ToggleSoundOff");
		SettingsMenu menu = TestGame.Menu<SettingsMenu>(UIMenus.Settings);
		// The pref is inverted: soundOn 1 means muted, so the volume is 0 and the button for
		// turning sound back on is the one shown.
		Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(menu.soundButtonOn.activeSelf);
		Assert.False(menu.soundButtonOff.activeSelf);
		TestGame.Do("click ToggleSoundOn");
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(menu.soundButtonOn.activeSelf);

		TestGame.Do("click RemoveAds", "wait 0.5");
		Assert.False(Settings.Premium);
		Assert.True(Settings.ShowAds);
		menu.RestorePurchases();
		Assert.Equal(1, IOSInAppPurchaseManager.restoresAsked);
		// Splitting on the marker gives one more piece than there are occurrences; only the
		// difference between before and after is compared.
		int asked = TestGame.Log.ToString().Split("(stand-in): sign-in asked").Length;
		TestGame.Do("click OpenAchievements", "click LinkToCALVAVEX", "click LinkToBatterie", "click LinkToBuySoundtrack");
		string log = TestGame.Log.ToString();
		// The asked-for sign-in fails once and is reported, not asked again
		Assert.Equal(asked + 1, log.Split("(stand-in): sign-in asked").Length);
		// Without a connection, asking for achievements logs this message and does not open
		// anything.
		Assert.Contains("Show Achievements - No Connection", log);
		Assert.False(ScoresAndAchievements.IsConnected);
		Assert.Contains("OpenURL: http://www.smgstudio.example/games", log);
		Assert.Contains("OpenURL: https://soundcloud.com/example-artist", log);
		Assert.Contains("OpenURL: http://soundtrack.example/listen/", log);
		TestGame.Do("click BackToMain", "wait 1.5");
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		TestGame.NoExceptions();
	}

	[Fact]
	public void Customisation_UnlocksByDistanceChoosesByClickAndKeysSavesThemesAndReturns()
	{
		// Saved records: best 110, total 140 (Trucker needs 100, Arrow 150)
		TestGame.Start(new Dictionary<string, object> { { "tutorial", 1 }, { "distance", 1100f }, { "totaldistance", 1400f }, { "humbleBundle", 1 } });
		// The saved best of 1100 raw units places the best-distance marker at height 1100.
		Assert.True(LevelManager.Instance.bestDistance.gameObject.activeSelf);
		Assert.Equal(1100f, LevelManager.Instance.bestDistance.transform.localPosition.y);
		// A best of 110 is above Trucker's 100, so Trucker can be unlocked; Arrow needs 150 and
		// stays locked.
		Assert.Equal(LockState.Unlockable, CustomisationManager.GetLockState(Characters.Trucker));
		Assert.Equal(LockState.Locked, CustomisationManager.GetLockState(Characters.Arrow));
		TestRun.Climb(110);
		// Saved so the test can show that moving through the menus adds nothing to the total.
		int total = Settings.TotalDistance;
		TestGame.Do("click ToCustomiseCharacters", "wait 1.5");
		Assert.Equal(UIMenus.Characters, UIStateManager.CurrentMenu);
		CharacterButton[] buttons = TestGame.Menu<CharactersMenu>(UIMenus.Characters).GetComponentsInChildren<CharacterButton>(true);
		// Counts inactive buttons too; there are 33 characters.
		Assert.Equal(33, buttons.Length);
		Assert.Equal("150", buttons.First(b => b.myCharacter == Characters.Arrow).buttonObject.requirement.text);
		Assert.Equal(CustomisationManager.Instance.customisableBGLocked, buttons.First(b => b.myCharacter == Characters.Arrow).buttonObject.bg.color);
		Assert.Equal(CustomisationManager.Instance.customisableBGUnlocked, buttons.First(b => b.myCharacter == Characters.Normal).buttonObject.bg.color);
		// Clicking an unlockable character both unlocks it and selects it.
		TestGame.Do("click TRUCKER");
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Characters.Trucker));
		Assert.Equal(Characters.Trucker, Settings.PlayerCharacter);
		// Five steps left from Trucker reach Normal, and Return selects it.
		TestGame.Do("key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key LeftArrow", "key Return");
		Assert.Equal(Characters.Normal, Settings.PlayerCharacter);

		// Leaving the characters screen checks the unlocks again: the run's distance reached Arrow
		TestGame.Do("click ToCustomiseThemes", "wait 1.5");
		Assert.Equal(LockState.Unlockable, CustomisationManager.GetLockState(Characters.Arrow));
		// The saved humbleBundle flag makes the Humble theme unlockable.
		Assert.Equal(LockState.Unlockable, CustomisationManager.GetLockState(Themes.Humble));
		TestGame.Do("click HUMBLE");
		Assert.Equal(Themes.Humble, Settings.selectedTheme);
		// Choosing the theme swaps the menu moon sprite and the main menu logo to that theme's
		// assets.
		Assert.Equal("Themes/Humble/Moon", UIMoon.Instance.GetComponentsInChildren<SpriteRenderer>(true)[0].sprite.name);
		Assert.Equal("Themes/Humble/Logo", TestGame.Menu<MainMenu>(UIMenus.MainMenu).GetComponentsInChildren<UITexture>(true).First().mainTexture.name);
		TestGame.Do("click BackToGame", "wait 1.5");
		// BackToGame returns to the end screen, the screen the menus were opened from.
		Assert.Equal(UIMenus.EndLevelScreen, UIStateManager.CurrentMenu);
		Assert.Equal(total, Settings.TotalDistance);

		EngineHost.Quit();
		TestGame.Restart();
		// The saved string holds one character per character after a three-character prefix; '2'
		// is the value stored for Trucker once it is unlocked.
		Assert.Equal('2', PlayerPrefs.GetString("customise")[3 + (int)Characters.Trucker]);
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Characters.Trucker));
		Assert.Equal(LockState.Unlocked, CustomisationManager.GetLockState(Themes.Humble));
		Assert.Equal(Characters.Normal, Settings.PlayerCharacter);
		Assert.Equal(Themes.Humble, Settings.selectedTheme);
		// After the restart no run has ended, so BackToGame leads to the main menu.
		TestGame.Do("click ToCustomiseCharacters", "wait 1.5", "click ToCustomiseTrails", "wait 1.5", "click ToCustomiseCharacters", "wait 1.5", "click BackToGame", "wait 1.5");
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		TestGame.NoExceptions();
	}

	[Fact]
	public void PremiumAndAds_BannerSizesTheScreenAndAnOwnedRemoveAdsHidesIt()
	{
		TestGame.Start();
		UISprite box = TestGame.Menu<MainMenu>(UIMenus.MainMenu).GetComponentsInChildren<UISprite>(true).First(s => s.name == "Screen Size Box");
		// A relative bottom anchor of 0.1 leaves the lowest tenth of the screen free for the
		// banner.
		Assert.Equal(0.1f, box.bottomAnchor.relative);
		Assert.Contains("created, SMART_BANNER", TestGame.Log.ToString());
		// Remove ads bought: the banner is removed once, not again on each later screen
		GoogleIAB.TestOwn(BillingHack.RemoveAdsSKU);
		TestGame.Do("click OpenSettings", "wait 1.5", "click RemoveAds", "wait 0.5", "click BackToMain", "wait 1.5", "click StartLevel", "wait 1");
		// Exactly one log line starts with "Removing banner ad" across all these screens.
		Assert.Single(TestGame.Log.ToString().Split('\n'), l => l.StartsWith("Removing banner ad"));

		// Here the SKU is owned from boot, so the game starts premium with no banner room, and
		// saves premium as 1.
		TestGame.Start(null, () => GoogleIAB.TestOwn(BillingHack.RemoveAdsSKU));
		box = TestGame.Menu<MainMenu>(UIMenus.MainMenu).GetComponentsInChildren<UISprite>(true).First(s => s.name == "Screen Size Box");
		Assert.True(Settings.Premium);
		Assert.False(Settings.ShowAds);
		Assert.Equal(0f, box.bottomAnchor.relative);
		Assert.Equal(1, PlayerPrefs.GetInt("premium"));

		EngineHost.Quit();
		TestGame.ClearServices();
		TestGame.Restart();
		Assert.True(Settings.Premium);
		Assert.DoesNotContain("created, SMART_BANNER", TestGame.Log.ToString());
		TestGame.NoExceptions();
	}

	[Fact]
	public void Audio_ScreenMusicEffectsFadesAndGlobalVolume()
	{
		TestGame.Start(NoTutorial);
		Assert.True(Playing("MenuTrack"));
		TestGame.Do("click StartLevel", "wait 1");
		Assert.Equal("GameTrack", AudioController.GetCurrentMusic().audioID);
		Assert.False(Playing("MenuTrack"));
		// Starting a run switches to the game track and plays the intro voice.
		Assert.True(Playing("IntroVoice"));
		AudioSource game = AudioController.GetCurrentMusic().Source;
		TestGame.Do("key Escape", "wait 0.75");
		// Shortly after death the game track's pitch is slowed but has not reached its end.
		Assert.InRange(game.pitch, 0.2f, 0.99f);
		TestGame.Do("wait 6");
		// Once the end screen is open, the replay track plays.
		Assert.Equal("ReplayTrack", AudioController.GetCurrentMusic().audioID);

		AudioController.SetGlobalVolume(0);
		Assert.Equal(0f, AudioController.GetCurrentMusic().Source.volume);
		AudioController.Play("ui button");
		// At zero global volume an effect that is asked for does not play.
		Assert.False(Playing("ui button"));
		AudioController.SetGlobalVolume(1);
		AudioController.Play("ui button");
		Assert.True(Playing("ui button"));
		TestGame.NoExceptions();
	}

	[Fact]
	public void PlayersScreen_JoinChangeHatModeCountdownStartAndBack()
	{
		// The customise preference is written directly: a three-character prefix, then one digit
		// for each character.
		string locks = ":c:1" + new string('0', 3) + "2" + new string('0', 27);
		TestGame.Start(new Dictionary<string, object> { { "tutorial", 1 }, { "customise", locks } });
		TestGame.Do("click StartMultiplayer", "wait 1.5");
		Assert.Equal(UIMenus.Players, UIStateManager.CurrentMenu);
		UILabel mode = TestGame.Menu<PlayersScreen>(UIMenus.Players).GetComponentsInChildren<UILabel>().First(l => l.name == "Game Mode");
		Assert.Equal("TIME ATTACK", mode.text);
		TestGame.Do("key G");
		// Key G switches the game mode from time attack to the first-to-100 mode.
		Assert.Equal("FIRST TO 100", mode.text);
		// The first C joins player two; the second C, a second later, changes that player's hat.
		TestGame.Do("key C", "wait 1", "key C");
		Characters hat = Characters.Xmas2015SantaSki;
		while (CustomisationManager.GetLockState(hat) == LockState.Locked) hat++;
		Assert.Equal(hat, Settings.MultiplayerCharacters[1]);
		// Both hold: the trails fill in half a second, then a 3-second countdown; one letting go stops it
		UILabel timer = TestGame.Menu<PlayersScreen>(UIMenus.Players).GetComponentsInChildren<UILabel>().First(l => l.name == "Timer");
		TestGame.Do("keydown Q", "keydown C", "wait 0.6");
		Assert.True(timer.enabled);
		// With both players holding for 0.6 s, the 0.5 s fill is done and the countdown shows 3.
		Assert.Equal("3", timer.text);
		TestGame.Do("keyup C", "wait 4");
		Assert.Equal(UIMenus.Players, UIStateManager.CurrentMenu);
		Assert.False(timer.enabled);
		// Holding again gives 0.5 s + 3 s, less than the 4 s waited, so the game starts.
		TestGame.Do("keydown C", "wait 4");
		Assert.Equal(UIMenus.GameScreen, UIStateManager.CurrentMenu);
		Assert.Equal(2, LevelManager.Players);
		Assert.Equal(GameMode.MPDistanceLimit, Settings.GameMode);
		// Releases the keys so they do not stay held into the next start.
		TestGame.Do("keyup Q", "keyup C");

		TestGame.Start();
		TestGame.Do("click StartMultiplayer", "wait 1.5", "click BackToMain", "wait 1.5");
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		TestGame.NoExceptions();
	}

	[Fact]
	public void OtherVersionScreens_RanksDisplaySettingsAndPauseDialogWorkWhenCalled()
	{
		// Ranks: ties share one, a player without a score gets none
		TestGame.Start(NoTutorial);
		// 900 ranks first and the two 300s share second; 5, under one displayed unit (5 / 10 =
		// 0.5), gets neither a rank nor a distance.
		float[] distances = { 300, 900, 300, 5 };
		for (int i = 0; i < 4; i++)
		{
			EndMultiplayerMenu.StoreScore(i, distances[i]);
		}
		// All four players are marked as connected, so all four rows count.
		LevelManager.SetConnectedPlayers(new[] { true, true, true, true });
		UIStateManager.SwitchScreen(UIMenus.EndMultiplayer);
		TestGame.Do("wait 1.5");
		UILabel[] labels = TestGame.Menu<EndMultiplayerMenu>(UIMenus.EndMultiplayer).GetComponentsInChildren<UILabel>(true);
		System.Func<string, string> text = n => labels.First(l => l.name == n).text;
		Assert.Equal(new[] { "2ND", "1ST", "2ND", string.Empty }, new[] { text("Rank 1"), text("Rank 2"), text("Rank 3"), text("Rank 4") });
		Assert.Equal(new[] { "30", "90", "30", string.Empty }, new[] { text("Distance 1"), text("Distance 2"), text("Distance 3"), text("Distance 4") });
		Assert.Equal(4, LevelManager.Players);
		TestGame.Do("wait 2", "key Q", "wait 1.5");
		Assert.Equal(UIMenus.Players, UIStateManager.CurrentMenu);

		UIStateManager.SwitchScreen(UIMenus.DisplaySettings);
		TestGame.Do("wait 1.5");
		DisplaySettingsMenu display = TestGame.Menu<DisplaySettingsMenu>(UIMenus.DisplaySettings);
		UILabel[] resolutions = display.GetComponentsInChildren<UILabel>(true).Where(l => l.name == "Label").ToArray();
		Assert.Equal(Screen.currentResolution.width + "x" + Screen.currentResolution.height, resolutions[0].text);
		// The second resolution row is hidden: only the current resolution is offered.
		Assert.False(resolutions[1].transform.parent.gameObject.activeSelf);
		bool full = Screen.fullScreen;
		TestGame.Do("click ToggleFullscreen");
		Assert.NotEqual(full, Screen.fullScreen);
		display.SetResolution(resolutions[0].transform.parent.gameObject);
		Assert.True(DisplaySettingsMenu.JustChangedResolution);
		// Changing the resolution raises the flag but loads no level.
		Assert.Null(EngineHost.LastLoadedLevel);
		TestGame.Do("click BackToSettings", "wait 1.5");
		Assert.Equal(UIMenus.Settings, UIStateManager.CurrentMenu);

		TestGame.Start(NoTutorial);
		// The pause dialog is found already in the scene.
		PauseDialog pause = Object.FindObjectOfType(typeof(PauseDialog)) as PauseDialog;
		TestGame.Do("click StartLevel", "wait 1");
		TestGame.Moon.Pause(true);
		pause.ShowDialog();
		// LeftArrow then Return picks resume: the dialog closes and the moon moves again.
		TestGame.Do("key LeftArrow", "key Return");
		Assert.False(pause.dialog.gameObject.activeSelf);
		Assert.False(TestGame.Moon.Paused);
		pause.ShowDialog();
		// Return on its own picks the main menu.
		TestGame.Do("key Return", "wait 1.5");
		Assert.Equal(UIMenus.MainMenu, UIStateManager.CurrentMenu);
		TestGame.NoExceptions();
	}

	[Fact]
	public void ServiceWrappers_PurchaseAnalyticsMessagesScoresAndSharingReachTheirStandIns()
	{
		// The account holds one achievement in state 2 (hidden), so the reveal below has something
		// to change.
		TestGame.Start(null, () => PlayGameServices.TestSignIn(new List<GPGAchievementMetadata> { new GPGAchievementMetadata { achievementId = "a1", state = 2 } }, new List<GPGLeaderboardMetadata>()));
		GoogleIAB.TestOwn(BillingHack.RemoveAdsSKU);
		TestGame.Do("click OpenSettings", "wait 1.5", "click RemoveAds", "wait 0.5");
		Assert.True(Settings.Premium);
		bool consumed = false;
		CALVAVEX_IAP.ConsumeProduct(BillingHack.RemoveAdsSKU, ok => consumed = ok);
		Assert.True(consumed);

		CALVAVEX_Analytics.LogEvent("run", false, "DISTANCE", 12, "MODE", "hold");
		// Arguments after the timed flag pair up as name, value; the event is not timed, so no
		// "(timed)" is written.
		Assert.Equal("logEvent: run {DISTANCE=12, MODE=hold}", FlurryAnalytics.logged.Last());

		bool? answer = null;
		CALVAVEX_Messages.ShowDialogue("Quit?", "Sure?", "Yes", "No", yes => answer = yes);
		EtceteraAndroid.PressAlertButton("Yes");
		// The button text is compared with the positive label; "Yes" answers true.
		Assert.True(answer);
		Assert.Equal("showAlert: Quit? | Sure? | Yes | No", EtceteraAndroid.asked.Last());
		// Dismissed with the back button: the dialogue is cancelled
		CALVAVEX_Messages.ShowDialogue("Quit?", "Sure?", "Yes", "No", yes => answer = yes);
		EtceteraAndroidManager.alertCancelledEvent();
		// A cancelled dialogue answers false.
		Assert.False(answer);

		Assert.True(ScoresAndAchievements.IsConnected);
		CALVAVEX_ScoresAndAchievements.RevealAchievement("a1");
		CALVAVEX_ScoresAndAchievements.UnlockAchievement("a1");
		Assert.Equal(new[] { "a1" }, PlayGameServices.revealedAchievements);
		Assert.Equal(new[] { "a1" }, PlayGameServices.unlockedAchievements);
		// With the account signed in, showing achievements succeeds, unlike the "No Connection"
		// case in the Settings test.
		Assert.True(CALVAVEX_ScoresAndAchievements.ShowAchievements());

		Texture2D image = new Texture2D(4, 4);
		CALVAVEX_Sharing.ShareViaEmail("a@b.c", "Score", "I scored", image);
		Assert.StartsWith("showEmailComposer: a@b.c | Score | I scored", EtceteraAndroid.asked.Last());
		// The end screen before any run's screenshot shares the text alone
		UIStateManager.SwitchScreen(UIMenus.EndLevelScreen);
		TestGame.Do("wait 1.5", "click ShareTwitter");
		TestGame.Menu<EndLevelMenu>(UIMenus.EndLevelScreen).ShareFacebook();
		// The Twitter click and the Facebook call both share text alone: the joined arguments end
		// in " | " and an empty image path.
		Assert.Equal(2, EtceteraAndroid.asked.Count(a => a.StartsWith("shareWithNativeShareIntent") && a.EndsWith("Share your score... | ")));
		TestGame.NoExceptions();
	}

	[Fact]
	public void SceneParts_BackgroundScrollsEdgeColoursBarsAndBannerLink()
	{
		TestGame.Start(NoTutorial);
		// Gets the background's material; its texture offset scrolls once the run climbs.
		Material bg = Find<MeshRenderer>("Background").material;
		TestGame.Do("click GotoLink");
		Assert.Contains("OpenURL: https://twitter.com/examplemaker", TestGame.Log.ToString());
		// The menu moon's trails take the theme's colours: each new colour at once (blend 0)
		Assert.Equal(new Color(0.196f, 0.796f, 0.992f, 1f), UIMoon.Instance.GetComponentInChildren<TrailManager>().trails[0].material.color);
		UILabel hint = Find<UILabel>("Hint");
		TestGame.Do("click StartLevel", "wait 1.5");
		// 1.5 s into the game screen the hint is still fully shown.
		Assert.Equal(1f, hint.alpha);
		TestRun.Until(() => TestGame.Moon.transform.position.y > 40, 8);
		Assert.True(bg.mainTextureOffset.y > 0);
		Material edge = (Material)typeof(LevelEdge).GetField("m", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LevelEdge.Instance);
		// The edge material is private, so it is read by reflection; it carries the theme's edge
		// colour.
		Assert.Equal(new Color(1f, 0.2f, 0.6f, 1f), edge.color);
		// The hint faded out 3 s after the game screen opened
		TestGame.Do("wait 2");
		Assert.Equal(0f, hint.alpha);
		TestGame.Do("key Escape", "wait 6");
		// After death, both the last-distance marker and the best-distance marker sit at the run's
		// distance in raw units.
		float height = ScoreManager.Distance;
		Assert.True(LevelManager.Instance.lastDistance.gameObject.activeSelf);
		Assert.Equal(height, LevelManager.Instance.lastDistance.transform.localPosition.y, 1);
		Assert.Equal(height, LevelManager.Instance.bestDistance.transform.localPosition.y, 1);
		TestGame.NoExceptions();

		// DisplayVersion writes the version, with PREMIUM for a premium game, as the scene loads (then removes itself)
		EngineHost.Quit();
		// Premium is set before the scene loads so the version label picks it up.
		Settings.Premium = true;
		Scene.Load(TestGame.Data);
		Assert.Equal("v1\nPREMIUM", Find<UILabel>("Version").text);
	}
}
