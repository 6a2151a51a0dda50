// Stand-in for UnionAssets' (Stan's Assets) iOS in-app purchase manager: nothing was ever
// bought here, so a restore restores nothing; it is logged and counted (restoresAsked).
using UnityEngine;

public class IOSInAppPurchaseManager
{
	public static readonly IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();

	public static int restoresAsked;

	private IOSInAppPurchaseManager()
	{
	}

	public void restorePurchases()
	{
		restoresAsked++;
		Debug.Log("IOSInAppPurchaseManager (stand-in): restore asked; nothing to restore");
	}
}
