// Stand-in for Prime31's Twitter Android plug-in (TwitterAndroid): nothing is sent to Twitter; each call is
// logged. The login dialog logs the user in, and TwitterManager.loginSucceededEvent follows on a later frame.
using UnityEngine;

namespace Prime31
{
	public static class TwitterAndroid
	{
		static bool loggedIn;

		public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
		{
			Debug.Log("TwitterAndroid.init");
		}

		public static bool isLoggedIn()
		{
			return loggedIn;
		}

		public static void showLoginDialog(bool useExternalBrowser)
		{
			Debug.Log("Twitter login dialog: logged in");
			loggedIn = true;
			TwitterManager.ReplyLoginSucceeded();
		}

		public static void postStatusUpdate(string status)
		{
			Debug.Log("Twitter status posted: " + status);
		}
	}
}
