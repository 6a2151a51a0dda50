/*
 * Static analytics front end that sends events through one shared component instance. Init creates
 * that instance, stores the caller's connection callback on it and calls the virtual L_Initialise;
 * IsInitialised only means an instance exists. Every event call is dropped with a verbose log
 * until C_ConnectionSuccessful sets IsConnected. The base L_ methods only log, so any real
 * delivery depends on the instance's type overriding them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CALVAVEX_Analytics : MonoBehaviour
{
  /// <summary>
  /// Shared by all static calls; Init creates it only once and reuses it on later calls.
  /// </summary>
  protected static CALVAVEX_Analytics Instance;

  public static bool IsInitialised { get; private set; }
  public static bool IsConnected { get; private set; }
  private Action<bool> onConnectionResult;

  public static void Init(string ID, Action<bool> connectionResults = null){
    if (Instance == null){
      Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Analytics_Android_iOS>();
    } 

    // A repeated Init clears the connection flag, so events are dropped until a new success report
    // arrives.
    IsConnected = false;

    // On failure the callback is told false at once, because no instance exists to report later.
    if (Instance == null){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
        Debug.Log("CALVAVEX Analytics: Instantiation failed");
      }

      if(connectionResults != null){
        connectionResults(false);
      }

      IsInitialised = false;
    } else {
      // Overwrites any earlier callback, so only the caller of the latest Init hears the result.
      Instance.onConnectionResult = connectionResults;
      Instance.L_Initialise(ID);
      IsInitialised = true;
    }
  }

  public static void LogEvent(string eventName, bool isTimed = false){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Analytics: Analytics not connected");
      }

      return;
    }

    Instance.L_LogEvent(eventName, isTimed, null);
  }

  /// <summary>
  /// Parameters alternate key, value; the array must not be null because its Length is read
  /// directly. A call with only a name and a bool binds to the overload above and sends null
  /// instead.
  /// </summary>
  public static void LogEvent(string eventName, bool isTimed, params object[] parameters){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Analytics: Analytics not connected");
      }

      return;
    }

    // An odd count such as ("level", 3, "mode") logs a warning naming "mode" and sends nothing; an
    // empty array passes and sends an empty dictionary.
    if (parameters.Length > 0 && parameters.Length % 2 == 1){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings_Only){
        Debug.Log("CALVAVEX Analytics: Must pass through an even number of parameters. Parameter '" 
          + parameters[parameters.Length-1].ToString() + "' needs a pair.");
      }

      return;
    }

    Dictionary<string, string> newParams = new Dictionary<string,string>(parameters.Length);

    // Keys and values go through ToString(), so ("level", 3) becomes {"level": "3"}, and a
    // repeated key keeps its last value.
    for (int i = 0; i < parameters.Length - 1; i+=2){
      newParams[parameters[i].ToString()] = parameters[i+1].ToString();
    }

    Instance.L_LogEvent(eventName, isTimed, newParams);
  }

  public static void EndTimedEvent(string eventName){
    if (!IsConnected){
      if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
        Debug.Log("CALVAVEX Analytics: Analytics not connected");
      }

      return;
    }

    Instance.L_EndTimedEvent(eventName);
  }

  /// <summary>
  /// Sets the flag that the static event methods check, then reports true to the stored callback if
  /// there is one.
  /// </summary>
  protected void C_ConnectionSuccessful(){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Analytics: Connection Successful");
    }

    IsConnected = true;

    if (onConnectionResult != null){
      onConnectionResult(true);
    }
  }

  protected void C_ConnectionFailed(string error){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Minimal){
      Debug.Log("CALVAVEX Analytics: Connection Failed - " + error);
    }

    IsConnected = false;

    if (onConnectionResult != null){
      onConnectionResult(false);
    }
  }

  /// <summary>
  /// Base version only logs, so events go nowhere unless the instance's type overrides these
  /// methods.
  /// </summary>
  protected virtual void L_Initialise(string ID){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Analytics: Initialised - No Plugin"); 
    }
  }

  protected virtual void L_LogEvent(string eventName, bool isTimed, Dictionary<string, string> parameters){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Analytics: Initialised - No Plugin"); 
    }
  }

  protected virtual void L_EndTimedEvent(string eventName){
    if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Verbose){
      Debug.Log("CALVAVEX Analytics: Initialised - No Plugin"); 
    }
  }
}
