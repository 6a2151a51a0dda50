/*
 * Title screen and start-up code: Init loads settings, applies the stored sound choice and starts
 * SetPremium, then brings up scores, achievements, billing, analytics, theme and ads. The banner
 * is driven by InitBanner, ShowBanner and HideBanner, all of which key off Settings.ShowAds.
 * InitBanner creates or destroys the banner, and the other two fall back to it. SetPremium is a
 * coroutine: it saves the premium flag and reads a remote text file that can turn ads off. It then
 * resizes the screen box for the banner and refreshes every widget's anchors. BeginLevel starts a
 * run, either from here or from the end-of-run screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class MainMenu : MenuBase
{
	[SerializeField]
	private UISprite screenSizeBox = null;
	[SerializeField]
	private UITexture logo = null;
	[SerializeField]
	private Renderer background = null;
	
	/// <summary>
	/// Live banner, or null when none exists; InitBanner creates it and clears it again.
	/// </summary>
	private GoogleMobileAdBanner banner;

	/// <summary>
	/// Per-instance flag choosing the intro voice for the first run and random voices after.
	/// </summary>
	private bool firstPlay = true;

	public override void Init ()
	{
		base.Init ();
		
		Settings.LoadData();
		// The "soundOn" key is stored inverted: 0 (also the default when missing) means sound on,
		// 1 means off.
		Settings.AudioOn = PlayerPrefs.GetInt("soundOn", 0) == 0;
		AudioController.SetGlobalVolume (Settings.AudioOn ? 1 : 0);

		// Starts SetPremium with the stored premium flag, so the ads switch, layout and banner are
		// settled at start-up.
		LevelManager.Instance.StartCoroutine ((UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).SetPremium (Settings.Premium));
		
		ScoresAndAchievements.Init ();
		AchievementManager.InitAchievements();

		BillingHack.init ();
		CALVAVEX_Analytics.Init ("YOUR_FLURRY_API_KEY");
		CustomisationManager.SetTheme ();

		Ads.Init ("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.Default);
	}

	public override void OnDestroy ()
	{
		Settings.SaveData();

		base.OnDestroy();
	}
	
	protected override void ScreenOpening ()
	{
		base.ScreenOpening ();

		if (AudioController.GetCurrentMusic() == null || AudioController.GetCurrentMusic ().audioID != "MenuTrack")
		{
			AudioController.PlayMusic ("MenuTrack");
		}

		InitBanner ();

		UIMoon.Instance.Play ();
	}

	protected override void ScreenClosing ()
	{
		base.ScreenClosing ();
	}
	
	public void InitBanner ()
	{
		// With ads off, any existing banner is destroyed and the field cleared. With ads on, the
		// first call creates the banner and later calls show it.
		if (Settings.ShowAds == false)
		{
			// Make sure it's destroyed
			if (banner != null)
			{
				Ads.DestroyBanner(banner.id);
				banner = null;
			}
			return;
		}
		if (banner == null)
		{
			banner = Ads.CreateBanner (TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		}
		else
		{
			ShowBanner ();
		}
	}

	public void ShowBanner ()
	{
		if (Settings.ShowAds == false)
		{
			InitBanner();
			return;
		}

		// ShowBanner falls back to InitBanner when no banner exists yet, so the first call creates
		// it.
		if (banner == null)
		{
			InitBanner();
		}
		else
		{
			banner.Show ();
		}
	}
	
	public void HideBanner ()
	{
		// Acts only when ads are off, and then destroys the banner; with ads on, the banner stays.
		if (Settings.ShowAds == false)
		{
			InitBanner();
		}
	}

	public void BeginLevel ()
	{
		// CurrentMenu reports a pending target during a fade, so this also ignores a start while a
		// switch to the game screen is in progress.
		if (UIStateManager.CurrentMenu == UIMenus.GameScreen)
		{
			return;
		}

		// Only a start from the main menu turns the tutorial on; replays from the end screen do
		// not.
		if (UIStateManager.CurrentMenu == UIMenus.MainMenu)
		{
			LevelManager.Instance.SetTutorial(true);
		}

		AudioController.StopMusic (0.02f);
		if (firstPlay)
		{
			AudioController.Play ("IntroVoice");
			firstPlay = false;
		}
		else
		{
			AudioController.Play ("RandomVoices");
		}

		HideBanner ();

		LevelManager.StartLevel ();
		UIMoon.Instance.Stop ();
	}

	public void StartLevel ()
	{
		BeginLevel ();
	}
	
	public void OpenLeaderboards ()
	{
		ScoresAndAchievements.ShowLeaderboards();

		SetInput (true);
	}

	public void OpenSettings ()
	{
		UIStateManager.SwitchScreen (UIMenus.Settings);
	}

	public void StartMultiplayer ()
	{
		UIStateManager.SwitchScreen (UIMenus.Players);
	}

	public static UIPanel Panel
	{
		get { return (UIStateManager.GetMenu (UIMenus.MainMenu) as MainMenu).panel; }
	}

	public static void FollowLink (string url)
	{
		Application.OpenURL (url);
	}

	// Shows the selected theme's logo and background
	public void SetTheme ()
	{
		ThemeAsset theme = CustomisationManager.ThemeAssets;
		logo.mainTexture = Resources.Load<Texture2D> (theme.LogoTexture);
		background.material.mainTexture = Resources.Load<Texture2D> (theme.BGTexture);
	}

	public IEnumerator SetPremium(bool premium)
	{
		Debug.Log ("Premium set to: " + premium);
		Settings.Premium = premium;
		Settings.SaveData ();
		// Each yield return 0 waits one frame, letting settings and anchor changes apply before
		// the next step.
		yield return 0;

		Settings.AdsEnabled = true;
		
		WWW www = new WWW("http://cdn.example/one_more_line.txt");
		yield return www;
		// A downloaded body of "hide", in any case, turns ads off; any other body leaves them
		// enabled.
		if (www.isDone && www.text.ToLower() == "hide")
		{
			Settings.AdsEnabled = false;
		}

		// Set appropriate size
		yield return 0;
		
		if (Settings.ShowAds)
		{
			// increase panel downwards
			screenSizeBox.bottomAnchor.relative = 0.1f;
			screenSizeBox.ResetAndUpdateAnchors ();
		
			yield return 0;
			
			// Widgets are refreshed a frame after the box's anchors change, so they lay out
			// against its new size.
			RefreshAllWidgets ();
			ShowBanner ();
		}
		else
		{
			// decrease panel downwards
			screenSizeBox.bottomAnchor.relative = 0f;
			screenSizeBox.ResetAndUpdateAnchors ();

			yield return 0;
			
			RefreshAllWidgets ();
		}
		// Called on both paths, so a banner left over from before is destroyed when ads end up
		// off.
		InitBanner ();
	}

	private void RefreshAllWidgets ()
	{
		// Re-anchors every panel in UIPanel.list and then each widget in it, so the whole UI
		// follows the new layout.
		for (int i = 0; i < UIPanel.list.Count; i++)
		{
			UIPanel.list[i].ResetAndUpdateAnchors ();
			
			for (int j = 0; j < UIPanel.list[i].widgets.Count; j++)
			{
				UIPanel.list[i].widgets[j].ResetAndUpdateAnchors ();
			}
		}
	}

	public void LinkHowToPlay ()
	{
		Application.OpenURL ("https://www.youtube.com/watch?v=IhI2IyHf2lk");

		SetInput (true);
	}
}
