/*
 * Wraps a singleton Android AdMob controller behind static calls. Init registers interstitial
 * event listeners once, then connects with the banner and interstitial IDs and starts loading an
 * interstitial. A static flag records whether an interstitial is loaded and ready.
 * CreateInterstitial shows that ad or asks for a new load, and stores a callback that runs when
 * the ad closes or fails to load. Banner calls pass straight through to the controller.
 */
using System;
using UnityEngine;
using UnionAssets.FLE;

public class Ads : MonoSingleton<Ads> {
	public static bool IsConnected {
		get {
			return SA_Singleton<AndroidAdMobController>.instance.IsInited;
		}
	}
	/// <summary>
	/// Set by the loaded event, and cleared when an ad opens or is shown from CreateInterstitial.
	/// </summary>
	public static bool isAdLoaded;
	public string interstitialID;
	public string bannerID;
	public bool initialised;

	public static void Init(string bannerID, string interstitialID) {
		// Repeat calls return early, so listeners are not registered twice; the flag is set only
		// after Connect returns.
		if (Instance.initialised) {
			return;
		}
		Debug.Log("Initialising ads");
		isAdLoaded = false;

		// Both close and failed loading route here, so a pending callback runs whether or not an
		// ad was shown.
		AddEventListener("on_interstitial_ad_closed", Instance.LocalCloseInterstitial);
		AddEventListener("on_interstitial_ad_failed_loading", Instance.LocalCloseInterstitial);
		AddEventListener("on_interstitial_ad_loaded", OnInterstitialLoaded);
		AddEventListener("on_interstitial_ad_opened", OnInterstitialOpened);

		Connect(bannerID, interstitialID);
		Instance.initialised = true;
	}

	private static void OnInterstitialLoaded() {
		isAdLoaded = true;
	}

	private static void OnInterstitialOpened() {
		isAdLoaded = false;
	}

	public static void Connect(string bannerID, string interstitialID) {
		Debug.Log("Connecting ads");
		SA_Singleton<AndroidAdMobController>.instance.Init(bannerID, interstitialID);
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
	}

	public static GoogleMobileAdBanner CreateBanner(TextAnchor anchor, GADBannerSize size) {
		Debug.Log("Creating banner ad");
		return SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(anchor, size);
	}

	public static void DestroyBanner(int bannerID) {
		Debug.Log("Removing banner ad: " + bannerID);
		SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(bannerID);
	}

	public static void CreateInterstitial(Action callback) {
		Debug.Log("Loading interstitial ad");
		// A later call replaces any callback still waiting for a close or failure event.
		Instance.interstitialCallback = callback;
		if (isAdLoaded) {
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			isAdLoaded = false;
		} else {
			// With nothing loaded, the callback waits for the load to fail or for a close event.
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		}
	}

	/// <summary>
	/// Holds at most one pending callback, which is cleared before it runs so it fires once.
	/// </summary>
	Action interstitialCallback;

	void LocalCloseInterstitial () {
		Debug.Log("Interstitial closed");
		// Events that arrive with no pending callback are ignored and trigger no reload.
		if(Instance.interstitialCallback != null) {
			Action callback = Instance.interstitialCallback;
			Instance.interstitialCallback = null;
			// Reload after a shown or asked-for ad; a failed reload, with no callback left, waits for the next CreateInterstitial
			SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
			// Runs last, so a CreateInterstitial call made from inside the callback can store a
			// new callback.
			callback();
		}
	}

	static void AddEventListener(string eventName, EventHandlerFunction listener) {
		SA_Singleton<AndroidAdMobController>.instance.addEventListener(eventName, listener);
	}

	/// <summary>
	/// Overloads cover both handler delegate types the controller accepts.
	/// </summary>
	static void AddEventListener(string eventName, DataEventHandlerFunction listener) {
		SA_Singleton<AndroidAdMobController>.instance.addEventListener(eventName, listener);
	}

	static void RemoveEventListener(string eventName, EventHandlerFunction listener) {
		SA_Singleton<AndroidAdMobController>.instance.removeEventListener(eventName, listener);
	}

	static void RemoveEventListener(string eventName, DataEventHandlerFunction listener) {
		SA_Singleton<AndroidAdMobController>.instance.removeEventListener(eventName, listener);
	}
}
