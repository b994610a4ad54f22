// Stand-in for Prime31's Flurry Analytics Android plug-in (FlurryAndroid): sends nothing; logs each call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchases, bool enableTestAds)
	{
		Debug.Log("Flurry session started: " + apiKey);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		string values = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray());
		Debug.Log("Flurry event: " + eventName + " {" + values + "}" + (isTimed ? " (timed)" : ""));
	}
}
