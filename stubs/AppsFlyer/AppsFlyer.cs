// Stand-in for AppsFlyer's Unity plug-in (AppsFlyer): tracks nothing; logs each call. Conversion data would be
// sent to the named callback object, which no scene here holds, so nothing is sent.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
		Debug.Log("AppsFlyer.setAppsFlyerKey");
	}

	public static void setAppID(string appId)
	{
		Debug.Log("AppsFlyer.setAppID: " + appId);
	}

	public static void loadConversionData(string callbackObject, string callbackMethod)
	{
		Debug.Log("AppsFlyer.loadConversionData: " + callbackObject + "." + callbackMethod);
	}
}
