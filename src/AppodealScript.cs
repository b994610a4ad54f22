/*
 * Wraps Appodeal video ads and reports their outcome to listeners through three static actions.
 * Awake initializes the SDK with the PlayMarket key and registers this object for video callbacks.
 * ConnectionVideo either polls every 0.5 seconds behind a loading window with a progress bar until
 * a video loads or 25 seconds pass, or polls every frame with no window and no limit. The
 * callbacks act only while DailyCoinsController.isEnable is true; they hide the loading window,
 * log to Flurry and fire OnFinishInterstitial, OnClosedInterstitial or OnVideoFailedShow.
 * waitTime, waitStarted and videoShowed are shared between the polling and the callbacks.
 */
using UnityEngine;
using System.Collections;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using System;

public class AppodealScript : MonoBehaviour, IVideoAdListener
{
	public static AppodealScript ins;
	
	public DisconnectWindow disconnectWindow;

	public static Action OnFinishInterstitial;
	public static Action OnClosedInterstitial;
	public static Action OnVideoFailedShow;
	
	/// <summary>
	/// Used for every video load check and show in this class.
	/// </summary>
	const int VIDEO_AD_TYPE = 2;
	
	IEnumerator waitcoroutine;
	IEnumerator waitPerelivCoroutine;
	
	/// <summary>
	/// True once the loading window is open for the current wait, so repeated calls do not open it
	/// again; OnEnable and HideLoading reset it.
	/// </summary>
	bool waitStarted = false;
	float waitTime = 0f;
	/// <summary>
	/// Seconds of polling before giving up, compared against waitTime, which grows by 0.5 per poll.
	/// </summary>
	float failTime = 25f;
	float failPereliv = 25f;
	/// <summary>
	/// Set by onVideoShown; once true, a failure no longer fires OnVideoFailedShow or shows the
	/// disconnect window.
	/// </summary>
	bool videoShowed = false;
	
	public string idInterstitialApodeal_IOS;
	public string idInterstitialApodeal_PlayMarket;
	public string idInterstitialApodeal_Default;
	
	void Awake()
	{
		ins = this;
		
		string appKey = idInterstitialApodeal_PlayMarket;
		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | VIDEO_AD_TYPE | Appodeal.REWARDED_VIDEO);
		
		// This object receives all video callbacks, and each handler checks
		// DailyCoinsController.isEnable before acting.
		Appodeal.setVideoCallbacks(this);
	}

	void OnEnable()
	{
		waitStarted = false;
	}

	void OnDisable()
	{
		DestroyInterstitial();
		
		StopAllCoroutines();
	}
	public void ConnectionInterstitial()
	{
	}
	
	public void ConnectionVideo(bool waitConnect = false)
	{
		// Cleared on each request, so a failure for this request counts even if an earlier video
		// was shown.
		videoShowed = false;
		
		if (waitConnect)
		{
			if (!waitStarted)
			{
				WindowShowParams properties = new WindowShowParams(false, null);
				WindowManager.Instance.ShowWindow(typeof(LoadingWindow), properties);

				waitStarted = true;
			}
			
			IndicatorLoading.isInLoading = true;
			
			if (LoadingWindow.Instance != null)
			{
				LoadingWindow.Instance.LabelInfo.text = "Please wait";
				LoadingWindow.Instance.ProgresLoading(0f);
			}
			// The stored reference lets DestroyInterstitial and GoBack stop the pending poll.
			waitcoroutine = WaitLoadVideo();
			StartCoroutine(waitcoroutine);
		}
		else
		{
			StartCoroutine(WaitShowVideo());
		}
	}
	
	IEnumerator WaitLoadVideo()
	{
		float delay = 0.5f;
		yield return new WaitForSeconds(delay);
		
		waitcoroutine = null;
		
		// waitTime accumulates across the chained coroutines; after the 50th poll it reaches 25,
		// the comparison fails and the wait times out.
		waitTime += delay;
		
		if (!Appodeal.isLoaded(VIDEO_AD_TYPE))
		{
			if (waitTime < failTime)
			{
				// Each poll starts a fresh coroutine rather than looping, and stores it so a stop
				// call reaches the current one.
				waitcoroutine = WaitLoadVideo();
				StartCoroutine(waitcoroutine);
				
				// Progress is the fraction of the limit used: after 10 seconds the bar shows 0.4.
				LoadingWindow.Instance.ProgresLoading(waitTime / failTime);
				
				Debug.Log(waitTime);
			}
			else
			{
				LoadingTimeOut();
			}
		}
		else
		{
			// Reset so the next wait starts from zero and gets the full 25 seconds.
			waitTime = 0;
			Appodeal.show(VIDEO_AD_TYPE);
		}
	}
	
	IEnumerator WaitShowVideo()
	{
		while (true)
		{
			if (Appodeal.isLoaded(VIDEO_AD_TYPE))
			{
				Appodeal.show(VIDEO_AD_TYPE);
				break;
			}
			yield return null;
		}
	}

	IEnumerator WaitShowInterstitial()
	{
		while (true)
		{
			if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
			{
				Appodeal.show(Appodeal.INTERSTITIAL);
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// On timeout the disconnect window is shown, the poll state is cleared, and FailedShowVideo
	/// runs, which hides the loading window and fires the failure action.
	/// </summary>
	void LoadingTimeOut()
	{
		InternetConnectingProblem();
		
		DestroyInterstitial();
		
		FailedShowVideo();
	}

	void InternetConnectingProblem()
	{
		disconnectWindow.Init("Server unavailable", "Check your internet connection", true);
	}
	
	void HideLoading()
	{
		if (LoadingWindow.Instance != null)
		{
			LoadingWindow.Instance.Hide();
		}
		
		waitStarted = false;
	}
	
	void DestroyInterstitial()
	{
		// Resetting the counter gives the next wait the full 25 seconds.
		waitTime = 0;
		
		if (waitcoroutine != null)
		{
			StopCoroutine(waitcoroutine);
		}
	}

	public void GoBack()
	{
		if (waitcoroutine != null)
		{
			StopCoroutine(waitcoroutine);
		}
		
		DestroyInterstitial();
	}
	
	void FailedShowVideo()
	{
		if (!DailyCoinsController.isEnable)
		{
			return;
		}

		HideLoading();
		
		// A failure that follows a shown video is treated as no failure.
		if (!videoShowed)
		{
			// Invoked without a null check, so a subscriber must be attached before a video event
			// arrives.
			OnVideoFailedShow();
			
			InternetConnectingProblem();
		}
	}
	
	public  void onVideoLoaded() {
		
		if (!DailyCoinsController.isEnable)
		{
			return;
		}
		
		HideLoading();
	}
	
	public void onVideoFailedToLoad() {
		
		if (!DailyCoinsController.isEnable)
		{
			return;
		}
		
		FailedShowVideo();
	}
	
	public  void onVideoShown() {
		if (!DailyCoinsController.isEnable)
		{
			return;
		}

		// Marks the current request as shown, so later failure callbacks skip the failure action.
		videoShowed = true;
	}
	
	public  void onVideoClosed() {

		if (!DailyCoinsController.isEnable)
		{
			return;
		}

		System.Collections.Generic.Dictionary<string, string>
		dictEvents = new System.Collections.Generic.Dictionary<string, string>();
		dictEvents.Add("AppodealVideoClosed", "VideoClosed");
		
		// The event name carries the placement id: placement 3 gives "Appodeal Video_3 Closed".
		string strFlurry = "Appodeal Video_" + DailyCoinsController.PlacementId.ToString() + " Closed";
		
		FlurryAndroid.logEvent(strFlurry, dictEvents, true);

		// A finished video has already detached every handler, so the close after it finds none.
		if (OnClosedInterstitial != null)
			OnClosedInterstitial();
		
		HideLoading();
	}
	
	public  void onVideoFinished() {

		if (!DailyCoinsController.isEnable)
		{
			return;
		}

		System.Collections.Generic.Dictionary<string, string>
		dictEvents = new System.Collections.Generic.Dictionary<string, string>();
		dictEvents.Add("AppodealVideoFinished", "VideoFinished");
		
		// No space comes before "Finished" here, so placement 3 gives "Appodeal Video_3Finished".
		string strFlurry = "Appodeal Video_" + DailyCoinsController.PlacementId.ToString() + "Finished";
		
		FlurryAndroid.logEvent(strFlurry, dictEvents, true);

		OnFinishInterstitial();
		
		HideLoading();
	}
	
	public  void onVideoClicked() {

		if (!DailyCoinsController.isEnable)
		{
			return;
		}

		System.Collections.Generic.Dictionary<string, string>
		dictEvents = new System.Collections.Generic.Dictionary<string, string>();
		dictEvents.Add("AppodealVideoClicked", "VideoClicked");
		
		string strFlurry = "Appodeal Video_" + DailyCoinsController.PlacementId.ToString() + " Click";
		
		FlurryAndroid.logEvent(strFlurry, dictEvents, true);
		
		// A click is only logged; the outcome comes with the finish or the close.
		HideLoading();
	}
	
	IEnumerator WaitLoadPereliv()
	{
		yield break;
	}
	
	void PerelivShowed()
	{
	}

	void HideLoadingPereliv()
	{
	}
	
	public bool WaitLoading()
	{
		// Only the first call starts the coroutine and returns true; the field is never cleared in
		// this class, so every later call returns false.
		if (waitPerelivCoroutine == null)
		{
			waitPerelivCoroutine = WaitLoadPereliv();
			StartCoroutine(waitPerelivCoroutine);
			
			return true;
		}
		
		return false;
	}
}
