// Stand-in for UnionAssets' (Stan's Assets) Android AdMob and immersive-mode plug-ins:
// no ad is fetched or drawn. Calls are logged; banners keep their shown/hidden state; an
// interstitial "loads" when asked (fails to, while a test sets failLoading), and showing one counts it (AndroidAdMobController.interstitialsShown),
// opens and closes it, raising the same named events as the plug-in, on the next frame, as the native side's messages arrive.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
	public delegate void DataEventHandlerFunction(object data);
}

public static class SA_Singleton<T> where T : class, new()
{
	private static T mInstance;

	public static T instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = new T();
			}
			return mInstance;
		}
	}
}

public enum GADBannerSize
{
	SMART_BANNER,
}

public class GoogleMobileAdBanner
{
	public readonly int id;

	public GoogleMobileAdBanner(int id)
	{
		this.id = id;
	}

	public void Show()
	{
		Debug.Log("AdMob (stand-in): show banner " + id);
	}

	public void Hide()
	{
		Debug.Log("AdMob (stand-in): hide banner " + id);
	}
}

public class AndroidAdMobController
{
	public static int interstitialsShown;
	// The stand-in's own switch (not the plug-in's), set by a test alone: interstitials fail to load, as with no network
	public static bool failLoading;

	private readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();
	private readonly Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
	private int nextBannerId = 1;

	public bool IsInited { get; private set; }

	public void Init(string bannerId, string interstitialId)
	{
		Debug.Log("AdMob (stand-in): init, banner unit " + bannerId + ", interstitial unit " + interstitialId);
		IsInited = true;
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(nextBannerId++);
		Debug.Log("AdMob (stand-in): banner " + banner.id + " created, " + size + " at " + anchor);
		banners[banner.id] = banner;
		return banner;
	}

	public void DestroyBanner(int id)
	{
		Debug.Log("AdMob (stand-in): banner " + id + " destroyed");
		GoogleMobileAdBanner banner;
		if (banners.TryGetValue(id, out banner))
		{
			banner.Hide();
			banners.Remove(id);
		}
	}

	public void LoadInterstitialAd()
	{
		Debug.Log("AdMob (stand-in): interstitial load asked");
		Dispatch(failLoading ? "on_interstitial_ad_failed_loading" : "on_interstitial_ad_loaded");
	}

	public void ShowInterstitialAd()
	{
		interstitialsShown++;
		Debug.Log("AdMob (stand-in): interstitial shown (" + interstitialsShown + " so far)");
		Dispatch("on_interstitial_ad_opened");
		Dispatch("on_interstitial_ad_closed");
	}

	public void addEventListener(string eventName, EventHandlerFunction listener)
	{
		Listeners(eventName).Add(listener);
	}

	public void addEventListener(string eventName, DataEventHandlerFunction listener)
	{
		Listeners(eventName).Add(listener);
	}

	public void removeEventListener(string eventName, EventHandlerFunction listener)
	{
		Listeners(eventName).Remove(listener);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction listener)
	{
		Listeners(eventName).Remove(listener);
	}

	private List<Delegate> Listeners(string eventName)
	{
		List<Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			list = new List<Delegate>();
			listeners[eventName] = list;
		}
		return list;
	}

	// The plug-in's messages reach the game on the next frame
	private class Messenger : MonoBehaviour
	{
		public AndroidAdMobController controller;
		public readonly Queue<string> pending = new Queue<string>();

		private void Update()
		{
			// What a handler asks now arrives on the frame after
			for (int n = pending.Count; n > 0; n--)
			{
				controller.DispatchNow(pending.Dequeue());
			}
		}
	}

	private Messenger messenger;

	private void Dispatch(string eventName)
	{
		if (messenger == null)
		{
			GameObject go = new GameObject("AdMob messages");
			UnityEngine.Object.DontDestroyOnLoad(go);
			messenger = go.AddComponent<Messenger>();
			messenger.controller = this;
		}
		messenger.pending.Enqueue(eventName);
	}

	private void DispatchNow(string eventName)
	{
		foreach (Delegate listener in Listeners(eventName).ToArray())
		{
			if (listener is EventHandlerFunction)
			{
				((EventHandlerFunction)listener)();
			}
			else
			{
				((DataEventHandlerFunction)listener)(null);
			}
		}
	}
}

public class ImmersiveMode
{
	public void EnableImmersiveMode()
	{
		Debug.Log("ImmersiveMode (stand-in): immersive mode asked");
	}
}
