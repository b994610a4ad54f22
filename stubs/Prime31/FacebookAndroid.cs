// Stand-in for Prime31's Facebook Android plug-in (FacebookAndroid): nothing is sent to Facebook; each call is logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public static class FacebookAndroid
	{
		public static void init(bool printDebugInfo)
		{
			Debug.Log("FacebookAndroid.init");
		}

		public static void showFacebookShareDialog(Dictionary<string, object> parameters)
		{
			Debug.Log("Facebook share dialog: " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()));
		}
	}
}
