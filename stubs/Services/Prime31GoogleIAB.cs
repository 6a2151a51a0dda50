// Stand-in for Prime31's Google Play billing plug-in: answers unpaid. Billing is supported,
// the inventory query succeeds with no purchases and a purchase fails (as a cancelled one).
// Only a test's own call to GoogleIAB.TestOwn makes a product owned.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public enum GooglePurchaseState
		{
			Purchased,
		}

		public string productId;
		public GooglePurchaseState purchaseState = GooglePurchaseState.Purchased;
	}

	public class GoogleSkuInfo
	{
		public string productId;
	}

	// Plain delegate fields rather than events, so that the store below can raise them.
	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		private static readonly List<string> owned = new List<string>();

		// The stand-in's own test hook (not part of the plug-in): from now on the store
		// reports this product as owned and a purchase of it succeeds. Consuming it ends that.
		public static void TestOwn(string sku)
		{
			Debug.Log("GoogleIAB (stand-in): test owns " + sku);
			if (!owned.Contains(sku))
			{
				owned.Add(sku);
			}
		}

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB (stand-in): init");
			GoogleIABManager.billingSupportedEvent?.Invoke();
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("GoogleIAB (stand-in): query inventory of " + string.Join(", ", skus));
			List<GooglePurchase> purchases = new List<GooglePurchase>();
			List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
			foreach (string sku in skus)
			{
				infos.Add(new GoogleSkuInfo { productId = sku });
				if (owned.Contains(sku))
				{
					purchases.Add(new GooglePurchase { productId = sku });
				}
			}
			GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos);
		}

		public static void purchaseProduct(string sku)
		{
			Debug.Log("GoogleIAB (stand-in): purchase " + sku);
			if (owned.Contains(sku))
			{
				GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
			}
			else
			{
				// 1: the user cancelled (nobody pays here).
				GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " not made (stand-in: nobody pays)", 1);
			}
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("GoogleIAB (stand-in): consume " + sku);
			if (owned.Remove(sku))
			{
				GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
			}
			else
			{
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke(sku + " is not owned");
			}
		}
	}
}
