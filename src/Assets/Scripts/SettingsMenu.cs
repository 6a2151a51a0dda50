/*
 * Settings screen: it lays out its buttons according to premium status and OS, flips the sound
 * toggle, and starts purchases and restores. It also opens achievements and external links.
 * ResetButtons runs on every opening, so the layout follows the current premium flag. Sound
 * changes are written to both the "soundOn" key (0 means on) and Settings, and the global volume
 * is applied at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingsMenu : MenuBase
{
	public UISprite removeAdsButton;
	public UISprite restorePurchasesButton;
	public UISprite achievementButton;

	// Slider movement
	public GameObject soundButtonOn;
	public GameObject soundButtonOff;

	#region Init

	public override void Init ()
	{
		base.Init ();
	}
	
	private void ResetButtons ()
	{
		// Premium users and devices whose OS string contains "Android OS 5." lose both purchase
		// buttons.
		if (Settings.Premium || SystemInfo.operatingSystem.IndexOf ("Android OS 5.") != -1)
		{
			removeAdsButton.transform.parent.gameObject.SetActive (false);

			// The restore button takes remove-ads' anchors first, so copying its anchors to the
			// achievement button puts that button in the remove-ads slot.
			restorePurchasesButton.leftAnchor = removeAdsButton.leftAnchor;
			restorePurchasesButton.rightAnchor = removeAdsButton.rightAnchor;
			restorePurchasesButton.topAnchor = removeAdsButton.topAnchor;
			restorePurchasesButton.bottomAnchor = removeAdsButton.bottomAnchor;
			restorePurchasesButton.transform.parent.gameObject.SetActive (false);
			
			achievementButton.leftAnchor = restorePurchasesButton.leftAnchor;
			achievementButton.rightAnchor = restorePurchasesButton.rightAnchor;
			achievementButton.topAnchor = restorePurchasesButton.topAnchor;
			achievementButton.bottomAnchor = restorePurchasesButton.bottomAnchor;
		}
		else
		{
			// Otherwise only the restore button is hidden, and the achievement button takes over a
			// freed slot.
			restorePurchasesButton.transform.parent.gameObject.SetActive (false);

			if (Settings.Premium)
			{
				achievementButton.leftAnchor = removeAdsButton.leftAnchor;
				achievementButton.rightAnchor = removeAdsButton.rightAnchor;
				achievementButton.topAnchor = removeAdsButton.topAnchor;
				achievementButton.bottomAnchor = removeAdsButton.bottomAnchor;
			}
			else
			{
				achievementButton.leftAnchor = restorePurchasesButton.leftAnchor;
				achievementButton.rightAnchor = restorePurchasesButton.rightAnchor;
				achievementButton.topAnchor = restorePurchasesButton.topAnchor;
				achievementButton.bottomAnchor = restorePurchasesButton.bottomAnchor;
			}
		}

		// Re-anchoring is needed for the copied anchors to move the buttons.
		panel.ResetAndUpdateAnchors ();
	}
	#endregion

	#region Button Press Callbacks

	protected override void ScreenOpening ()
	{
		base.ScreenOpening ();

		ResetButtons ();
		
		// Shows the button that leads to the opposite state of the current audio setting.
		soundButtonOff.SetActive (Settings.AudioOn);
		soundButtonOn.SetActive (!Settings.AudioOn);
	}

	protected override void ScreenClosing ()
	{
		base.ScreenClosing ();

		Dictionary<string, string> settings = new Dictionary<string, string>();
		settings.Add ("SOUND", Settings.AudioOn ? "ON" : "OFF");
		settings.Add ("ADS", Settings.ShowAds ? "ON" : "OFF");
		settings.Add ("GOOGLE-PLAY", ScoresAndAchievements.IsConnected ? "YES" : "NO");
	}

	public void BackToMain ()
	{
		Settings.SaveData ();

		UIStateManager.SwitchScreen (UIMenus.MainMenu);
	}
	
	public void OpenAchievements ()
	{
		ScoresAndAchievements.ShowAchievements ();

		SetInput (true);
	}

	public void ToggleSoundOn ()
	{
		// Writes 0 because the key is read inverted at start-up (0 means sound on).
		PlayerPrefs.SetInt ("soundOn", 0);
		Settings.AudioOn = true;
		Settings.SaveData ();
		SetInput (true);
		
		soundButtonOff.SetActive (true);
		soundButtonOn.SetActive (false);

		AudioController.SetGlobalVolume (Settings.AudioOn ? 1 : 0);
		PlayPositive ();
	}

	public void ToggleSoundOff ()
	{
		PlayerPrefs.SetInt ("soundOn", 1);
		Settings.AudioOn = false;
		SetInput (true);
		
		soundButtonOff.SetActive (false);
		soundButtonOn.SetActive (true);

		AudioController.SetGlobalVolume (Settings.AudioOn ? 1 : 0);
		Settings.SaveData ();

		PlayPositive ();
	}
    
	public void RemoveAds ()
	{
		// Purchase starts only when the player is not yet premium.
		if (Settings.Premium == false)
		{
			BillingHack.purchase ("iap_remove_ads");
		}
		
		SetInput (true);
	}

	public void RestorePurchases ()
	{
		IOSInAppPurchaseManager.instance.restorePurchases ();
	}
	
	/// <summary>
	/// Runs SetPremium(true) on this component to save premium and remove the banner. It then
	/// redoes the layout, so both purchase buttons are hidden.
	/// </summary>
	public void SetAdsRemoved ()
	{
		StartCoroutine ((UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).SetPremium (true));
		
		ResetButtons ();
	}

	public void LinkToCALVAVEX ()
	{
		Application.OpenURL ("http://www.smgstudio.example/games");
	}

	public void LinkToBatterie ()
	{
		Application.OpenURL ("https://soundcloud.com/example-artist");
	}

	public void LinkToBuySoundtrack ()
	{
		Application.OpenURL ("http://soundtrack.example/listen/");
	}

	#endregion
}
