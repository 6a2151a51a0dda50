/*
 * Connects the shared in-app purchase wrapper to Google Play billing through the Prime31 GoogleIAB
 * plugin. L_Initialise starts billing with the public key; once billingSupportedEvent fires,
 * GoogleQueryInventory asks for every product from GetProducts, and the query result updates the
 * base purchases map before C_ConnectionSuccessful is reported. Because that chain is
 * event-driven, L_SetUpCallbacks must have attached the handlers before billing answers. Purchase
 * and consume requests are forwarded to the plugin, and their results reach the base C_ handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class CALVAVEX_IAP_Android : CALVAVEX_IAP
{
  
  protected override void L_Initialise(string ID){
    // A null or empty key skips GoogleIAB.init, so no billing result arrives to start the
    // inventory query.
    if (String.IsNullOrEmpty(ID)){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
        Debug.Log("CALVAVEX IAP: Android Plugins Not Initialised\n" + "Requires Google Game Services public key");
      }
      return;
    }

    GoogleIAB.init(ID);
  }

  protected override void L_SetUpCallbacks(){
    GoogleIABManager.billingSupportedEvent += GoogleQueryInventory;
    // Unsupported billing and a failed inventory query both end in C_ConnectionFailed.
    GoogleIABManager.billingNotSupportedEvent += C_ConnectionFailed;

    GoogleIABManager.queryInventorySucceededEvent += GoogleQueryInventoryComplete;
    GoogleIABManager.queryInventoryFailedEvent += C_ConnectionFailed;

    GoogleIABManager.purchaseSucceededEvent += GooglePurchaseComplete;
    GoogleIABManager.purchaseFailedEvent += GooglePurchaseFailed;

    GoogleIABManager.consumePurchaseSucceededEvent += GoogleConsumeComplete;
    GoogleIABManager.consumePurchaseFailedEvent += C_ConsumeFailed;
  }

  protected override void L_PurchaseProduct(string productSKU){
    GoogleIAB.purchaseProduct(productSKU);
  }

  protected override void L_ConsumeProduct(string productSKU){
    GoogleIAB.consumeProduct(productSKU);
  }

  protected override void L_RestorePurchases(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
      Debug.Log("Google Play Store does not support restoring purchases - Purchases are automatically evaluated when store is loaded");
    }

    // Nothing is sent to the store; success is reported immediately.
    C_RestorePurchasesSuccessful();
  }

  private void GoogleQueryInventory(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Inventory Query - " + GetProducts().Length + " products to be queried");
    }

    GoogleIAB.queryInventory(GetProducts());
  }

  private void GoogleQueryInventoryComplete(List<GooglePurchase> purchaseInfo, List<GoogleSkuInfo> skuInfo){
    // These SKU checks only log; in every case processing continues and the connection is reported
    // successful. For example, querying three products and getting back two logs a warning listing
    // those two IDs, comma separated.
    if (skuInfo == null || skuInfo.Count == 0){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX IAP: Inventory Query Warning - No product queries were returned. Did you add them on Init?");
      }
    } else if (skuInfo.Count == GetProducts().Length){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX IAP: Inventory Query - All products queried were returned");
      }
    } else {
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        var returnedProducts = "CALVAVEX IAP: Inventory Query Warning - Not all product queries were returned.\n" +
          "Returned products were ";
        for (int i = 0; i < skuInfo.Count; i++){
          returnedProducts += skuInfo[i].productId;
          if (i < skuInfo.Count - 1){
            returnedProducts += ", ";
          }
        }
        Debug.Log(returnedProducts);
      }
    }

    // Only IDs that are already keys in purchases are updated, true when the state is Purchased
    // and false for any other state; unknown IDs are logged and skipped, so the map gains no keys
    // here.
    for (int i = 0; i < purchaseInfo.Count; i++){
      if (purchases.ContainsKey(purchaseInfo[i].productId)){
        purchases[purchaseInfo[i].productId] = (purchaseInfo[i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased);

        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
          Debug.Log("CALVAVEX IAP: Purchase Info - '" + purchaseInfo[i].productId + "' purchased: " + 
            (purchases[purchaseInfo[i].productId] ? "Yes" : "No"));
        }
      } else {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
          Debug.Log("CALVAVEX IAP: Purchase Info Failed - ID '" + purchaseInfo[i].productId + "' not found");
        }
      }
    }

    C_ConnectionSuccessful();
  }

  private void GooglePurchaseComplete(GooglePurchase purchase){
    C_PurchaseSuccessful(purchase.productId);
  }

  private void GooglePurchaseFailed(string error, int response){
    // The numeric response code is dropped; only the error text reaches the base handler.
    C_PurchaseFailed(error);
  }

  private void GoogleConsumeComplete(GooglePurchase purchase){
    C_ConsumeSuccessful(purchase.productId);
  }


}
