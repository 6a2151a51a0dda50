/*
 * Sends analytics to Flurry through Prime31 on Android and iOS; starting a session reports
 * connection success at once, without waiting for any confirmation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CALVAVEX_Analytics_Android_iOS : CALVAVEX_Analytics
{
 
  protected override void L_Initialise(string ID){
    Prime31.FlurryAnalytics.startSession(ID, false);
    C_ConnectionSuccessful();
  }
  
  protected override void L_LogEvent(string eventName, bool isTimed, Dictionary<string, string> parameters){
    // A null parameter dictionary selects the overload that takes none.
    if (parameters == null){
      Prime31.FlurryAnalytics.logEvent(eventName, isTimed);
    } else {
      Prime31.FlurryAnalytics.logEvent(eventName, parameters, isTimed);
    }
  }

  protected override void L_EndTimedEvent(string eventName){
    Prime31.FlurryAnalytics.endTimedEvent(eventName);
  }
}
