/*
 * Connects the store for the remove-ads product and buys products through CALVAVEX_IAP. After
 * connecting, a remove-ads product already owned makes the game premium through the main menu's
 * SetPremium coroutine. A successful purchase of it calls the settings menu's SetAdsRemoved.
 */
using UnityEngine;

// The game's store: a bought (or already owned) "iap_remove_ads" makes the game premium
public class BillingHack
{
  public const string RemoveAdsSKU = "iap_remove_ads";

  public static void init(){
    CALVAVEX_IAP.Init("YOUR_GOOGLE_PLAY_PUBLIC_KEY", new string[] { RemoveAdsSKU }, connected => {
      if (connected && !Settings.Premium && CALVAVEX_IAP.IsProductPurchased(RemoveAdsSKU)){
        LevelManager.Instance.StartCoroutine((UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).SetPremium(true));
      }
    });
  }

  public static void purchase(string sku){
    CALVAVEX_IAP.PurchaseProduct(sku, success => {
      if (success && sku == RemoveAdsSKU){
        (UIStateManager.GetMenu(UIMenus.Settings) as SettingsMenu).SetAdsRemoved();
      }
    });
  }
}
