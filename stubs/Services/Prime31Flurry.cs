// Stand-in for Prime31's Flurry analytics plug-in: sends nothing; logs each session start and
// event with its parameters and records it in FlurryAnalytics.logged.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		// One line a call, e.g. "logEvent: Died (timed) {Distance=12}".
		public static readonly List<string> logged = new List<string>();

		private static void Record(string line)
		{
			Debug.Log("Flurry (stand-in): " + line);
			logged.Add(line);
		}

		public static void startSession(string apiKey, bool crashReporting)
		{
			Record("startSession");
		}

		public static void logEvent(string eventName, bool isTimed)
		{
			Record("logEvent: " + eventName + (isTimed ? " (timed)" : ""));
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
			{
				pairs.Add(p.Key + "=" + p.Value);
			}
			Record("logEvent: " + eventName + (isTimed ? " (timed)" : "") + " {" + string.Join(", ", pairs) + "}");
		}

		public static void endTimedEvent(string eventName)
		{
			Record("endTimedEvent: " + eventName);
		}
	}
}
