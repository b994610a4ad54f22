// Stand-in for Appodeal's IVideoAdListener: what a video ad reports to the script given to Appodeal.setVideoCallbacks.
namespace AppodealAds.Unity.Common
{
	public interface IVideoAdListener
	{
		void onVideoLoaded();
		void onVideoFailedToLoad();
		void onVideoShown();
		void onVideoFinished();
		void onVideoClosed();
	}
}
