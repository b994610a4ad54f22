// Stand-in for the DevToDev analytics SDK's entry point (DevToDevSDK): sends nothing; logs each call.
using UnityEngine;

public static class DevToDevSDK
{
	public static void Initialize(string appId, string secretKey)
	{
		Debug.Log("DevToDev initialized: " + appId);
	}

	public static void CustomEvent(string eventName, DevToDevCustomEventParams eventParams)
	{
		Debug.Log("DevToDev event: " + eventName + " {" + eventParams.Describe() + "}");
	}
}
