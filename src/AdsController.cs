/*
 * Keeps one persistent instance that decides when to show a full-screen Appodeal ad and logs each
 * attempt to Flurry. While scene index 1 is loaded, a check repeats every 5 seconds and requests
 * an ad when the promo settings, both tutorials and the top window allow it. The battle and
 * single-player entry points request an ad directly after a 1.3-second delay. Every request goes
 * through one coroutine that enforces a 170-second gap between shows and prefers a rewarded video
 * over an interstitial.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdsController : MonoBehaviour
{
	public static AdsController instance;
	
	public bool adsAlreadyShowedAtThisScene = false;
	
	public float lastAdsShowedTime = 0f;
	private readonly float ADS_SHOW_INTERVAL_LOBBY = 170f;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			// Backdating by one full interval lets the first request made after startup pass the
			// gap check: created at time 2, lastAdsShowedTime becomes -168, so a request at 3.9
			// gives 171.9, which is more than 170.
			lastAdsShowedTime = Time.time - ADS_SHOW_INTERVAL_LOBBY;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			// Later copies destroy themselves, so the first instance keeps the timer and the
			// invoke schedule.
			Destroy(this.gameObject);
		}
	}

	void Start()
	{
		ShowAdsInLobbyWindow();
	}
	
	void OnLevelWasLoaded(int levelNum)
	{
		// Only scene index 1 runs the lobby checker: any other scene stops it, and the menu starts it again.
		if (levelNum != 1)
		{
			CancelInvoke("ShowAdsInLobbyChecher");
		}
		else
		{
			ShowAdsInLobbyWindow();
		}
	}
	
	void LogFlurryEvent()
	{
		string strFlurry = "Interstitial Show";
		System.Collections.Generic.Dictionary<string, string>
		dictEvents = new System.Collections.Generic.Dictionary<string, string>();
		dictEvents.Add("ShowInterstitial", "InterstitialShow");
		FlurryAndroid.logEvent(strFlurry, dictEvents, true);
	}

	public void ShowAdsOnBattleWindow()
	{
		if (PromoActionManager.current.NotForPayingUsers && PromoActionManager.current.interstitialOnMPBattleShow)
		{
			ShowAds(1.3f);
		}
	}
	
	public void ShowAdsOnSingleWindow() 
	{
		if (PromoActionManager.current.NotForPayingUsers && PromoActionManager.current.interstitialOnStartSingleShow)
		{
			ShowAds(1.3f);
		}
	}
	
	public void ShowAdsInLobbyWindow() 
	{
		CancelInvoke("ShowAdsInLobbyChecher");
		
		// Cancelling first keeps a single schedule when this is called again; the first check runs
		// after 1.921 s, then every 5 s.
		InvokeRepeating("ShowAdsInLobbyChecher", 1.921f, 5f);
	}

	void ShowAdsInLobbyChecher()
	{
		// Paying or new users get no lobby ad unless the promo config allows lobby ads for that
		// group.
		if (!PromoActionManager.current.LobbyForPayingUsers && PromoActionManager.PayingUser())
		{
			return;
		}
		
		if (!PromoActionManager.current.LobbyForNewUsers && PromoActionManager.NewUser())
		{
			return;
		}
		
		if (IsCorrectWindowForShowingAds() && 
		    PromoActionManager.current.NotForPayingUsers && 
		    PromoActionManager.current.interstitialOnLobbyShow && 
		    Settings.isGameTutorialDone() && Settings.isMenuTutorialDone())
		{
			ShowAds();			
		}
	}
	
	public void ShowAds(float delayTime = 0)
	{
		StartCoroutine(ShowAdsCRT(delayTime));
	}
	
	IEnumerator ShowAdsCRT(float showDelayTime)
	{
		yield return new WaitForSeconds(showDelayTime);
		
		// The event is logged on every request that reaches this point, even when the gap or
		// loading checks then show nothing.
		LogFlurryEvent();
		
		// Last shown at 100: a request at 250 gives 150 and shows nothing, while one at 271 gives
		// 171 and passes.
		if (Time.time - lastAdsShowedTime > ADS_SHOW_INTERVAL_LOBBY)
		{
			if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
			{
				// The timestamp moves only when something is shown, so if neither ad type is
				// loaded the next request can try again at once.
				lastAdsShowedTime = Time.time;
				AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
				Debug.LogWarning("ADS SHOW");
			}
			else if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL))
			{
				lastAdsShowedTime = Time.time;
				AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
				Debug.LogWarning("ADS SHOW");
			}
		}
	}

	public bool IsCorrectWindowForShowingAds()
	{
		// A visible promo banner blocks ads; otherwise only a ChangeSceneWindow or StartGameWindow
		// on top allows them.
		if (PixelGunBanner.bannerShow)
		{
			return false;
		}
		
		if (WindowManager.Instance == null)
		{
			Debug.LogWarning("WindowManager.Instance is null");
			return false;
		}

		Type topWindowType = WindowManager.topWindowType;
		if (topWindowType != null)
		{
			if(topWindowType == typeof(ChangeSceneWindow) 
			   || topWindowType == typeof(StartGameWindow))
			{
				return true;
			}
		}
		
		return false;
	}
}
