// Stand-in for the Chartboost SDK: fetches nothing; logs each interstitial caching request
// and records its location in Chartboost.cachedInterstitials.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static readonly List<CBLocation> cachedInterstitials = new List<CBLocation>();

		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost (stand-in): cache interstitial at " + location);
			cachedInterstitials.Add(location);
		}
	}
}
