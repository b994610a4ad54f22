// Stand-in for Appodeal's Unity plug-in (AppodealAds.Unity.Api.Appodeal): no ad network is reached; each call
// is logged. Ad types that were initialised count as loaded. Showing the video type reports to the listener
// given to setVideoCallbacks, on the following frames, onVideoShown, onVideoFinished (watched to the end) and
// onVideoClosed. Rewarded videos and interstitials report to their own listeners, which the scripts never set.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int REWARDED_VIDEO = 128;
		// The SDK's (skippable) video type, which the scripts name by its value 2.
		const int VIDEO = 2;

		static int initializedTypes;
		static IVideoAdListener videoListener;

		public static void initialize(string appKey, int adTypes)
		{
			Debug.Log("Appodeal.initialize: ad types " + adTypes);
			initializedTypes |= adTypes;
		}

		public static void setVideoCallbacks(IVideoAdListener listener)
		{
			videoListener = listener;
		}

		public static bool isLoaded(int adTypes)
		{
			return (initializedTypes & adTypes) != 0;
		}

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes))
			{
				Debug.Log("Appodeal.show: ad types " + adTypes + " not loaded");
				return false;
			}
			Debug.Log("Appodeal.show: ad types " + adTypes);
			if ((adTypes & VIDEO) != 0 && videoListener != null)
			{
				IVideoAdListener listener = videoListener;
				AppodealReply.Send(listener.onVideoShown, listener.onVideoFinished, listener.onVideoClosed);
			}
			return true;
		}
	}
}
