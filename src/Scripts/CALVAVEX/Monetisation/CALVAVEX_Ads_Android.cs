/*
 * Adapts the shared ad wrapper to Android by driving the AdMob, Chartboost and InMobi plugins.
 * L_Initialise stores seven plugin IDs, fills the interstitial and reward-video provider lists and
 * starts the SDKs. L_SetUpCallbacks then routes each plugin's events into the base class's C_
 * handlers, either directly or through small adapters that reshape arguments. Interstitials go to
 * AdMob or Chartboost and reward videos go to Chartboost or InMobi, chosen by the base class's
 * current provider name, while banners always use AdMob. Chartboost branches also need
 * useChartboost, so with it off they do nothing or report not cached.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class CALVAVEX_Ads_Android : CALVAVEX_Ads
{

  /// <summary>
  /// Set only by L_Initialise from the pluginIDs array; these stay null if initialisation was
  /// rejected for a wrong parameter count.
  /// </summary>
  private string adMobBannerID;
  private string adMobInterstitialID;

  private string chartboostID;
  private string chartboostSignature;

  private string inMobiBannerID;
  private string inMobiInterstitialID;
  private string inMobiRewardID;

  public CALVAVEX_Ads_Android(){
  }

  protected override void L_Initialise(params string[] pluginIDs){
    // The IDs are positional, so exactly seven are required; any other count logs the expected
    // order regardless of LogLevel and returns before the provider lists or SDKs are set up.
    if (pluginIDs.Length != 7){
      Debug.Log("CALVAVEX Ads: Android Plugins Not Initialised\n" + "Requires 7 parameters; " +
        "adMobBannerID, adMobInterstitialID, chartboostID, chartboostSignature," +
        "inMobi banner ID, inMobi interstitial and inMobi reward ID");
      return;
    }
    adMobBannerID = pluginIDs[0];
    adMobInterstitialID = pluginIDs[1];

    chartboostID = pluginIDs[2];
    chartboostSignature = pluginIDs[3];

    inMobiBannerID = pluginIDs[4];
    inMobiInterstitialID = pluginIDs[5];
    inMobiRewardID = pluginIDs[6];

    // The cache, check and show methods compare against these lowercase names, so a name that
    // matches none of their branches would make them silently do nothing for that provider.
    interstitialProviders = new KeyValuePair<string, int>[]{
      new KeyValuePair<string, int>("admob", 3),
      new KeyValuePair<string, int>("chartboost", 0),
    };
    rewardVideoProviders = new KeyValuePair<string, int>[]{
      new KeyValuePair<string, int>("chartboost", 0),
      new KeyValuePair<string, int>("inmobi", 3),
    };

    // Chartboost is started only when useChartboost is set, whereas InMobi below is initialised
    // unconditionally, using the reward ID and a null second argument.
    if (useChartboost){
      ChartboostAndroid.setImpressionsUseActivities(true);
      ChartboostAndroid.init(chartboostID, chartboostSignature, true);
    }

    InMobiAndroid.init(inMobiRewardID, null);

    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX Ads: Initialised - Android");
    }
  }

  protected override void L_SetUpCallbacks(){

    // AdMob event signatures match the base handlers, so they are attached directly; Chartboost
    // and InMobi events that carry extra arguments go through the adapters at the end of the
    // class.
    AdMobAndroidManager.interstitialReceivedAdEvent += C_InterstitialCached;
    AdMobAndroidManager.interstitialFailedToReceiveAdEvent += C_InterstitialCacheFailed;
    AdMobAndroidManager.interstitialPresentingScreenEvent += C_InterstitialOpened;
    AdMobAndroidManager.interstitialDismissingScreenEvent += C_InterstitialClosed;
    AdMobAndroidManager.interstitialLeavingApplicationEvent += C_InterstitialPressed;

    ChartboostAndroidManager.didCacheInterstitialEvent += ChartboostInterstitialCached;
    ChartboostAndroidManager.didFailToCacheInterstitialEvent += ChartboostInterstitialCacheFailed;
    ChartboostAndroidManager.didFinishInterstitialEvent += ChartboostInterstitialComplete;

    ChartboostAndroidManager.didCacheRewardedVideoEvent += ChartboostRewardVideoCached;
    ChartboostAndroidManager.didFailToLoadRewardedVideoEvent += ChartboostRewardVideoCacheFailed;
    ChartboostAndroidManager.didCompleteRewardedVideoEvent += ChartboostRewardVideoComplete;
    ChartboostAndroidManager.didFinishRewardedVideoEvent += ChartboostRewardVideoClosed;

    // InMobi's interstitial API serves as the reward-video provider here, so its loaded and
    // dismissed events map to the reward-video handlers.
    InMobiAndroidManager.onInterstitialLoadedEvent += C_RewardVideoCached;
    InMobiAndroidManager.onInterstitialFailedEvent += InMobiRewardFailed;
    InMobiAndroidManager.onIncentCompletedEvent += InMobiRewardVideoComplete;
    InMobiAndroidManager.onDismissInterstitialScreenEvent += C_RewardVideoClosed;
    InMobiAndroidManager.onInterstitialInteractionEvent += InMobiRewardVideoPressed;
  }

  protected override void L_CreateBanner(){
    // Banners always use AdMob at the fixed 320x50 phone size, anchored bottom centre, independent
    // of the provider lists.
    AdMobAndroidAd _bannerType = AdMobAndroidAd.phone320x50;

    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Ads: Creating banner - AdMob - " + System.Enum.GetName(typeof(AdMobAndroidAd), _bannerType));
    }

    AdMobAndroid.createBanner(adMobBannerID, _bannerType, AdMobAdPlacement.BottomCenter);
    bannerID = 1;
  }

  protected override void L_ShowBanner(){
    // hideBanner takes a hide flag, so passing false makes the existing banner visible again.
    AdMobAndroid.hideBanner(false);

    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Ads: Showing Banner"); 
    }
  }

  protected override void L_HideBanner(){
    AdMobAndroid.hideBanner(true);

    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Ads: Hiding Banner"); 
    }
  }

  protected override void L_DestroyBanner(){
    AdMobAndroid.destroyBanner();

    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Ads: Destroying Banner");
    }

    bannerID = -1;
  }

  /// <summary>
  /// Dispatches on the base class's current interstitial provider; a name matching neither branch,
  /// or chartboost with useChartboost off, requests nothing and logs nothing.
  /// </summary>
  protected override void L_CacheInterstitial(){
    if (GetCurrentInterstitialProvider == "admob"){
      AdMobAndroid.requestInterstital(adMobInterstitialID);
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Caching Interstitial - AdMob");
      }
    } else if (useChartboost && GetCurrentInterstitialProvider == "chartboost"){
      // Every Chartboost call uses the "Default" location, so caching, checking and showing must
      // agree on it.
      ChartboostAndroid.cacheInterstitial("Default");
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Caching Interstitial - Chartboost");
      }
    }
  }

  /// <summary>
  /// Returns false for an unknown provider or when Chartboost is disabled, so callers see no cached
  /// ad rather than an error.
  /// </summary>
  protected override bool L_IsInterstitialCached(){
    if (GetCurrentInterstitialProvider == "admob"){
      return AdMobAndroid.isInterstitalReady();
    } 

    if (useChartboost && GetCurrentInterstitialProvider == "chartboost"){
      return ChartboostAndroid.hasCachedInterstitial("Default");
    }

    return false;
  }

  protected override void L_ShowInterstitial(){
    if (GetCurrentInterstitialProvider == "admob"){
      AdMobAndroid.displayInterstital();
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Showing Interstitial - AdMob"); 
      }
    } else if (useChartboost && GetCurrentInterstitialProvider == "chartboost"){
      ChartboostAndroid.showInterstitial("Default");
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Showing Interstitial - Chartboost"); 
      }
    }
  }

  protected override void L_CacheRewardVideo(){
    if (useChartboost && GetCurrentRewardVideoProvider == "chartboost"){
      ChartboostAndroid.cacheRewardedVideo("Default");
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Caching Reward Video - Chartboost"); 
      }
    } else if (GetCurrentRewardVideoProvider == "inmobi"){
      InMobiAndroid.loadInterstitial(inMobiRewardID);
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Caching Reward Video - InMobi"); 
      }
    }
  }

  protected override bool L_IsRewardVideoCached(){
    if (useChartboost && GetCurrentRewardVideoProvider == "chartboost"){
      return ChartboostAndroid.hasCachedRewardedVideo("Default");
    } else if (GetCurrentRewardVideoProvider == "inmobi"){
      // InMobi reports its state as a string; lowering it first makes "READY" or "Ready" count as
      // cached, and any other state counts as not cached.
      return (InMobiAndroid.getInterstitialState().ToLower() == "ready");
    }

    return false;
  }

  protected override void L_ShowRewardVideo(){
    if (useChartboost && GetCurrentRewardVideoProvider == "chartboost"){
      ChartboostAndroid.showRewardedVideo("Default");
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Showing Reward Video - Chartboost"); 
      }
    } else if (GetCurrentRewardVideoProvider == "inmobi"){
      // Shows what L_CacheRewardVideo loaded through loadInterstitial with the reward ID.
      InMobiAndroid.showInterstitial();
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Ads: Showing Reward Video - InMobi"); 
      }
    }
  }

  //----------------- Chartboost events ---------------//
  private void ChartboostInterstitialCached(string location){
    // The Chartboost adapters drop the location and any other arguments the base handlers do not
    // take.
    C_InterstitialCached();
  }

  private void ChartboostInterstitialCacheFailed(string location, string error){
    // The location is appended to the error text, so an error E at the Default location arrives as
    // "E (Default)".
    C_InterstitialCacheFailed(error + " (" + location + ")");
  }

  private void ChartboostInterstitialComplete(string location, string completion){
    // Only the completion string "click" counts as a press; every other value, including null, is
    // treated as a close.
    if (completion == "click"){ C_InterstitialPressed(); }
    else { C_InterstitialClosed(); }
  }  

  private void ChartboostRewardVideoCached(string location){
    C_RewardVideoCached();
  }

  private void ChartboostRewardVideoCacheFailed(string location, string error){
    C_RewardVideoCacheFailed(error + " (" + location + ")");
  }

  /// <summary>
  /// The integer from Chartboost is ignored; the base handler is told only that the video
  /// completed.
  /// </summary>
  private void ChartboostRewardVideoComplete(int value){
    C_RewardVideoCompleted();
  }


  private void ChartboostRewardVideoClosed(string location, string completion){
    if (completion == "click"){ C_RewardVideoPressed(); }
    else { C_RewardVideoClosed(); }
  }

  //----------------- Inmobi events ---------------//
  private void InMobiRewardFailed(IMErrorCode error){
    // Failures report the error code's enum name; Enum.GetName gives null for a value outside the
    // enum.
    C_RewardVideoCacheFailed(System.Enum.GetName(typeof(IMErrorCode),error));
  }

  /// <summary>
  /// The payload is ignored for both completion and interaction.
  /// </summary>
  private void InMobiRewardVideoComplete(Dictionary<string,object> payload){
    C_RewardVideoCompleted();
  }

  private void InMobiRewardVideoPressed(Dictionary<string,object> payload){
    C_RewardVideoPressed();
  }

}
