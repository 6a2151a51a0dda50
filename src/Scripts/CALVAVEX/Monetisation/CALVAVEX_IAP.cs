/*
 * Static in-app purchase front end built on one shared component instance and a static table that
 * maps each SKU to an owned flag. Init resets that table, fills it with the given SKUs marked
 * false, stores the connection callback, then calls L_SetUpCallbacks and L_Initialise.
 * PurchaseProduct, ConsumeProduct and RestorePurchases each fail at once with false when not
 * connected; otherwise they store their callback on the instance and call a virtual L_ method. The
 * protected C_ methods report results back, invoke the stored callback and, for a successful
 * purchase, set that SKU's flag to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CALVAVEX_IAP : MonoBehaviour
{
  protected static CALVAVEX_IAP Instance;
  /// <summary>
  /// SKU to owned flag, shared by all static calls; null until the first Init, so
  /// IsProductPurchased needs Init to have run.
  /// </summary>
  protected static Dictionary<string, bool> purchases; 

  public static bool IsInitialised { get; private set; }
  public static bool IsConnected { get; private set; }
  private Action<bool> onConnectionResult;
  private Action<bool> onPurchaseResult;
  private Action<bool> onConsumeResult;
  private Action<bool> onRestorePurchasesResult;

  public static void Init(string ID, string[] productSKUs, Action<bool> connectionResults = null){
    if (Instance == null){
      Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_IAP_Android>();
    } 

    IsConnected = false;

    // Cleared even when the instance can't be created, so every Init call first resets all owned
    // flags to false.
    if (purchases == null){
      purchases = new Dictionary<string, bool>();
    } else {
      purchases.Clear();
    }

    if (Instance == null){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
        Debug.Log("CALVAVEX IAP: Instantiation failed");
      }

      if(connectionResults != null){
        connectionResults(false);
      }

      IsInitialised = false;
    } else {
      // With no SKUs the table stays empty, and any later purchase report falls through to
      // C_PurchaseFailed.
      if (productSKUs == null || productSKUs.Length == 0){
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
          Debug.Log("CALVAVEX IAP: Initialisation Warning - Product SKUs have not been defined.\n" +
            "Will not be able to make purchases");
        }
      } else {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
          Debug.Log("CALVAVEX IAP: Initialisation - " + productSKUs.Length + " product SKUs defined");
        }

        for (int i = 0; i < productSKUs.Length; i++){
          // Keeps the first entry for a repeated SKU: {"a", "b", "a"} gives two entries, both
          // false.
          if (purchases.ContainsKey(productSKUs[i])){
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
              Debug.Log("CALVAVEX IAP: Initialisation Warning - A product SKU has been referenced more than once\n" +
                "The duplicate will be ignored");
            }
          } else {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
              Debug.Log("CALVAVEX IAP: Initialisation - Product SKU added: " + productSKUs[i]);
            }
            purchases.Add(productSKUs[i], false);
          }
        }
      }

      Instance.onConnectionResult = connectionResults;
      // Runs before L_Initialise so that anything it registers is in place before initialisation
      // starts.
      Instance.L_SetUpCallbacks();
      Instance.L_Initialise(ID);
      IsInitialised = true;
    }
  }

  /// <summary>
  /// Copies the table's keys into an array sized to Count; the order is the dictionary's
  /// enumeration order.
  /// </summary>
  protected string[] GetProducts(){
    var returnSKUs = new string[purchases.Count];
    int counter = 0;

    foreach(KeyValuePair<string, bool> entry in purchases){
       returnSKUs[counter] = entry.Key;
       counter++;
    }

    return returnSKUs;
  }

  /// <summary>
  /// Returns false both for an unowned SKU and for one never given to Init; only the log level
  /// tells them apart.
  /// </summary>
  public static bool IsProductPurchased(string sku){
    if (purchases.ContainsKey(sku)){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX IAP: Is Product Purchased - Product '" + sku + ": " + (purchases[sku] ? "Yes" : "No"));
      }

      return purchases[sku];  
    } else {
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX IAP: Is Product Purchased Error - Product '" + sku + "' not found");
      }

      return false; 
    }
    
  }
  
  public static void PurchaseProduct(string productSKU, Action<bool> purchaseResults = null){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX IAP: Purchase Product - No Connection");
      }

      if(purchaseResults != null){
        purchaseResults(false);
      }
      return;
    }

    // Replaces any earlier purchase callback, so with two overlapping purchases only the later
    // caller is told of a result.
    Instance.onPurchaseResult = purchaseResults;
    Instance.L_PurchaseProduct(productSKU);
  }

  public static void ConsumeProduct(string productSKU, Action<bool> consumeResults = null){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX IAP: Consume Product - No Connection");
      }

      if(consumeResults != null){
        consumeResults(false);
      }
      return;
    }

    Instance.onConsumeResult = consumeResults;
    Instance.L_ConsumeProduct(productSKU);
  }

  public static void RestorePurchases(Action<bool> restorePurchasesResults = null){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX IAP: Restore Purchases - No Connection");
      }

      if(restorePurchasesResults != null){
        restorePurchasesResults(false);
      }
      return;
    }

    // Clears the purchase callback, so purchase reports that arrive after a restore starts don't
    // reach an earlier purchase caller.
    Instance.onPurchaseResult = null;
    Instance.onRestorePurchasesResult = restorePurchasesResults;
    Instance.L_RestorePurchases();
  }



  protected void C_ConnectionSuccessful(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Connection Successful");
    }

    IsConnected = true;

    if (onConnectionResult != null){
      onConnectionResult(true);
    }
  }

  protected void C_ConnectionFailed(string error){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX IAP: Connection Failed - " + error);
    }

    IsConnected = false;

    if (onConnectionResult != null){
      onConnectionResult(false);
    }
  }

  protected void C_PurchaseSuccessful(string sku){
    // A SKU not given to Init leaves the table unchanged and is reported as a failed purchase, so
    // the callback gets false.
    if (purchases.ContainsKey(sku)){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX IAP: Purchase Successful - " + sku);
      }
      purchases[sku] = true;
    } else {
      C_PurchaseFailed("Product '" + sku + "' not defined on initialisation");
      return;
    }

    if (onPurchaseResult != null){
      onPurchaseResult(true);
    }
  }

  /// <summary>
  /// Called directly for failures and by C_PurchaseSuccessful for an unknown SKU; it never changes
  /// owned flags.
  /// </summary>
  protected void C_PurchaseFailed(string error){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX IAP: Purchase Failed - " + error);
    }

    if (onPurchaseResult != null){
      onPurchaseResult(false);
    }
  }

  /// <summary>
  /// Only reports to the callback; the SKU's owned flag in the table stays as it was.
  /// </summary>
  protected void C_ConsumeSuccessful(string sku){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Consume Successful - " + sku);
    }

    if (onConsumeResult != null){
      onConsumeResult(true);
    }
  }

  protected void C_ConsumeFailed(string error){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX IAP: Consume Failed - " + error);
    }

    if (onConsumeResult != null){
      onConsumeResult(false);
    }
  }

  protected void C_RestorePurchasesSuccessful(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Restore Purchases Successful");
    }

    if (onRestorePurchasesResult != null){
      onRestorePurchasesResult(true);
    }
  }

  protected void C_RestorePurchasesFailed(string error){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX IAP: Restore Purchases Failed - " + error);
    }

    if (onRestorePurchasesResult != null){
      onRestorePurchasesResult(false);
    }
  }



  protected virtual void L_Initialise(string ID){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Initialised - No Plugin"); 
    }
  }

  /// <summary>
  /// Empty in the base class; Init still calls it before L_Initialise.
  /// </summary>
  protected virtual void L_SetUpCallbacks(){
  }

  protected virtual void L_PurchaseProduct(string productSKU){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Purchase Product - No Plugin"); 
    }
  }

  protected virtual void L_ConsumeProduct(string productSKU){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Consume Product - No Plugin"); 
    }
  }

  protected virtual void L_RestorePurchases(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX IAP: Restore purchases - No Plugin"); 
    }
  }

}
