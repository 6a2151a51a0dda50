/*
 * End-of-run results screen: it shows the last run's distance, best and total, submits the score,
 * unlocks distance and death achievements, shows the run's screenshot and offers sharing, replay
 * and leaderboards. SetDistance must run before the screen opens, because it stores the run
 * distance and clears processedEndRun. ScreenOpening then fills the labels and adds the run to the
 * saved total once. ScreenOpened runs later and swaps in the screenshot, sometimes requests an
 * interstitial ad, and sometimes shows the rate prompt.
 */
using UnityEngine;



public class EndLevelMenu : MenuBase
{
	private const int InterstitialInterval = 4;

	/// <summary>
	/// Run distance already divided by ten; it is static so SetDistance can set it before this menu
	/// is reached.
	/// </summary>
	private static int distance = 0;

	public UISprite twitterIcon;
	public UISprite facebookButton;
	public UISprite cameraRollButton;
	public UISprite leaderboardsButton;

	private MainMenu mainMenu;

	public UILabel score;
	public UILabel bestScore;
	public UILabel totalScore;

	public UISprite screenshotFrame;
	public UITexture screenshotTex;
	public Texture screenshotEmptyTex;

	private Texture2D shareImage;

	public TweenAlpha adBlocker;

	public static int counter = 0;

	/// <summary>
	/// Guards Settings.TotalDistance so one run is added once; SetDistance clears it and
	/// ScreenOpening sets it.
	/// </summary>
	public static bool processedEndRun;

	public override void Init ()
	{
		base.Init ();

		mainMenu = UIStateManager.GetMenu (UIMenus.MainMenu) as MainMenu;

		// DeviceInfo.ScreenRatio is long side over short side (at least 1), so a 16:9 screen gives
		// 1/1.777 = 0.5625 and the frame takes the screen's portrait shape.
		screenshotFrame.aspectRatio = 1f / DeviceInfo.ScreenRatio;

		twitterIcon.spriteName = "Share";

		PlayerPrefs.SetInt ("tutorial", 1);
	}

	private void ResetButtons ()
	{
		// Hides the Facebook and camera-roll slots and moves the leaderboards button onto the
		// Facebook button's anchors, so it fills that slot; the panel then recomputes anchors to
		// apply the move.
		facebookButton.transform.parent.gameObject.SetActive (false);
		cameraRollButton.transform.parent.gameObject.SetActive (false);

		leaderboardsButton.leftAnchor = facebookButton.leftAnchor;
		leaderboardsButton.rightAnchor = facebookButton.rightAnchor;
		leaderboardsButton.topAnchor = facebookButton.topAnchor;
		leaderboardsButton.bottomAnchor = facebookButton.bottomAnchor;

		panel.ResetAndUpdateAnchors ();
	}
		
	protected override void ScreenOpening ()
	{
		base.ScreenOpening ();

		ResetButtons ();

		// Starts the replay track only if it is not already playing, so reopening this screen does
		// not restart it.
		if (AudioController.GetCurrentMusic () == null || AudioController.GetCurrentMusic ().audioID != "ReplayTrack")
		{
			AudioController.PlayMusic ("ReplayTrack");
		}

		AudioController.Stop ("reverse");
		
		// Ensure we can see the score
		score.enabled = true;
		bestScore.enabled = true;
		totalScore.enabled = true;
		// A black placeholder is shown until ScreenOpened has a screenshot to put in its place.
		screenshotTex.mainTexture = screenshotEmptyTex;
		screenshotTex.color = Color.black;

		// Show distance and best
		score.text = distance.ToString ();
		// Stored highscore and total use the same raw units as SetDistance, so they are scaled by
		// 0.1 and truncated to match the shown score.
		bestScore.text = "BEST: " + (int)(ScoreManager.DistanceHighscore * 0.1f);
		totalScore.text = "TOTAL: " + (int)(ScoreManager.TotalDistance * 0.1f);

		Debug.Log ("Submitting score: " + distance);
		ScoresAndAchievements.SetLeaderboardScore (LeaderboardManager.GetLeaderboardID (Leaderboards.BestDistance), distance);
		// Distance achievements
		if (distance >= 200)
		{
			AchievementManager.UnlockAchievement (Achievements.InsaneSprint);
		}
		if (distance >= 100)
		{
			AchievementManager.UnlockAchievement (Achievements.MegaSprint);
		}
		if (distance >= 50)
		{
			AchievementManager.UnlockAchievement (Achievements.Sprint);
		}
		if (distance >= 25)
		{
			AchievementManager.UnlockAchievement (Achievements.MiniSprint);
		}
		// Totaldistance achievements: a run counts once, though the screen opens again after customising
		if (!processedEndRun)
		{
			Settings.TotalDistance += distance;
			processedEndRun = true;
		}
		// Total-distance thresholds use strict greater-than, so a total of exactly 500 does not
		// unlock Walk500Miles.
		if (Settings.TotalDistance > 5000)
		{
			AchievementManager.UnlockAchievement (Achievements.NothingsGonnaStopMe);
		}
		if (Settings.TotalDistance > 500)
		{
			AchievementManager.UnlockAchievement (Achievements.Walk500Miles);
		}
		if (Settings.TotalDistance > 200)
		{
			AchievementManager.UnlockAchievement (Achievements.WinAtLife);
		}
		if (Settings.TotalDeaths > 100)
		{
			AchievementManager.UnlockAchievement (Achievements.WorthIt);
		}

		Settings.SaveData ();
	}

	protected override void ScreenOpened ()
	{
		base.ScreenOpened ();

		shareImage = LevelManager.GetLastScreenshot ();

		if (shareImage != null)
		{
			screenshotTex.mainTexture = shareImage;
			screenshotTex.color = Color.white;
		}

		// Sometimes also show an ad
		
		if (Settings.ShowAds && Ads.IsConnected && (Settings.TotalDeaths % InterstitialInterval == (InterstitialInterval - 1)) && distance >= 12)
		{
			LoadInterstitials ();
		}

		// Rate prompt on deaths 19, 39, 59, ... while fewer than three reminders have been
		// counted.
		if (Settings.RateCount < 3 && ((Settings.TotalDeaths % 20) == 19))
		{
			Messages.CreateRateMessage ("Rate One More Line!", "Like playing One More Line? Please take a minute and rate us", 
			"http://www.smgstudio.example", RateCallback);
		}
	}

	/// <summary>
	/// Raw distance is divided by ten and truncated: 1234.5 becomes 123.
	/// </summary>
	public static void SetDistance (float lastDistance)
	{
		distance = (int)(lastDistance * 0.1f);
		processedEndRun = false;
	}

	public void Replay ()
	{
		// Hide the distance etc
		score.enabled = false;
		bestScore.enabled = false;
		totalScore.enabled = false;

		mainMenu.BeginLevel ();
	}

	public void BackToMain ()
	{
		UIStateManager.SwitchScreen (UIMenus.MainMenu);
	}

	public void OpenLeaderboards ()
	{
		mainMenu.OpenLeaderboards ();

		SetInput (true);
	}

	public void ShareTwitter ()
	{
		// The PNG bytes are used only for the logged length; an empty array stands in when there
		// is no screenshot.
		byte[] encoded = shareImage != null ? shareImage.EncodeToPNG () : new byte[0];
		Debug.Log ("Captured image byte length: " + encoded.Length);
		SharingHack.Instance.shareTexture = shareImage;
		SharingHack.Instance.ShareTwitter("One More Line!", "I just scored " + distance + " playing #onemoreline by @CALVAVEXStudio");

		SetInput (true);
	}

	public void ShareFacebook ()
	{
		byte[] encoded = shareImage != null ? shareImage.EncodeToPNG () : new byte[0];
		Debug.Log ("Captured image byte length: " + encoded.Length);
		SharingHack.Instance.shareTexture = shareImage;
		SharingHack.Instance.ShareFacebook ("One More Line!", "I just scored " + distance + " playing #onemoreline by @CALVAVEXStudio");

		SetInput (true);
	}

	public void SaveToCameraRoll ()
	{
		SharingHack.Instance.shareTexture = shareImage;
		SharingHack.Instance.SaveToPhotoGallery();

		SetInput (true);
	}

	private void LoadInterstitials ()
	{
		Ads.CreateInterstitial(CloseInterstitials);
	}

	private void CloseInterstitials ()
	{
	}
	
	private void RateCallback (string result)
	{
		// "Remind" counts one more reminder; any other answer sets 10000, which keeps the
		// RateCount < 3 check false from then on.
		if (result == "Remind")
		{
			Settings.RateCount++;
		}
		else // Never remind or rate now
		{
			Settings.RateCount = 10000;
		}

		Settings.SaveData();
	}
}
