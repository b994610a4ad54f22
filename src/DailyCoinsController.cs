/*
 * Runs a daily ladder of rewarded video slots whose progress is a saved index that resets once per
 * UTC day. OnEnable resets the index on a new day, redraws the slots and starts, only once, a poll
 * that copies reward amounts from the promo manager. A click on the available slot mutes audio,
 * subscribes to the ad script's events and requests a video. Every outcome restores audio, and
 * only a finished video advances the index and adds coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DailyCoinsController : MonoBehaviour
{
	/// <summary>
	/// List order is ladder order: Awake stamps each slot's Index with its position, and the slot
	/// sends that Index back on click.
	/// </summary>
	public List<InterstitialInfo> Interstitials = new List<InterstitialInfo>();
	public UIGrid grid;
	public UILabel labelFinal;
	private InterstitialInfo.TypeInter TypeInterstitial = InterstitialInfo.TypeInter.Apodeal;
	static public int PlacementId;

	public static DailyCoinsController Instance = null;
	void Awake()
	{
		Instance = this;
		for(int i = 0; i < Interstitials.Count; i++)
		{
			Interstitials[i].Index = i;
		}
	}
	private void OnDisable()
	{
		isEnable = false;
		StopAllCoroutines();
	}
	bool isStart = false;
	/// <summary>
	/// Request i feeds slot i. Slots past the request count, or whose request doesn't convert to an
	/// integer, keep their current rewardCount, but every slot the loop reaches has its label
	/// refreshed. isStart keeps OnEnable from starting this poll twice.
	/// </summary>
	IEnumerator UpdateReward()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f);
			if(PromoActionManager.isInitiated)
			{
				for(int i = 0; i < Interstitials.Count; i++)
				{
					if(PromoActionManager.current.requests.Count - 1 < i)
					    break;
					try
					{
						Interstitials[i].rewardCount = System.Convert.ToInt32(PromoActionManager.current.requests[i]);
					}
					catch
					{
					}
					Interstitials[i].SetLabelInfo();
				}
				isStart = true;
				yield break;
			}
		}
	}
	/// <summary>
	/// Whole UTC days since a fixed epoch, truncated, so the value rises by one at each UTC
	/// midnight.
	/// </summary>
	public static int DayInstall
	{
		get 
		{
			System.DateTime epoch = new System.DateTime(2015, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
			System.DateTime now = System.DateTime.UtcNow;
			return (int)(now - epoch).TotalDays;
		}
	}
	/// <summary>
	/// When today's count is above the saved one, it stores today's count and resets the ladder to
	/// slot 0. On the same day nothing changes.
	/// </summary>
	void VerificationState()
	{
		int totalDays = ProtectedPrefs.LoadInt("RewardsTotalDays");
		int total = DayInstall;
		if(total > 0)
		{
			if(total - totalDays > 0)
			{
				ProtectedPrefs.SaveInt("RewardsTotalDays", total);
				ProtectedPrefs.SaveInt("RewardsInterstatialIndex", 0);
			}
		}


	}
	void OnEnable()
	{
		isEnable = true;
		VerificationState();
		UpdateState();
		if(!isStart)
			StartCoroutine(UpdateReward());
	}
	/// <summary>
	/// With a saved index of 2 and four slots, slots 0 and 1 show finished, slot 2 is available and
	/// slot 3 is unavailable. An index at or past the slot count marks all slots finished and shows
	/// the final label.
	/// </summary>
	void UpdateState()
	{
		int currentIndex = ProtectedPrefs.LoadInt("RewardsInterstatialIndex");
		if(currentIndex >= Interstitials.Count)
		{
			ProtectedPrefs.SaveBool("RewardsVideoAvailable", true);
			labelFinal.enabled = true;
			for(int i = 0; i < Interstitials.Count; i++)
			{
				Interstitials[i].Finished();
			}
		}
		else
		{
			labelFinal.enabled = false;
			for(int i = 0; i < Interstitials.Count; i++)
			{
				if(currentIndex == i)
					Interstitials[i].Available();
				else if(i < currentIndex)
					Interstitials[i].Finished();
				else
					Interstitials[i].Unavailable();
				
				Interstitials[i].gameObject.SetActive(true);
			}
			ProtectedPrefs.SaveBool("RewardsVideoAvailable", false);
			isClickSend = false;
			grid.Reposition();
		}
	}
	IEnumerator WaitIndicator()
	{
		yield return new WaitForEndOfFrame();
		WindowManager.Instance.ShowWindow(typeof(IndicatorsMoneyWindow), null);
	}
	/// <summary>
	/// Reward is granted on the video-finished event; the next index is saved before the coins are
	/// added.
	/// </summary>
	void FinishedInterstitial()
	{
		Unsubscribe();
		// Finishing slot 1 saves 2, which UpdateState then draws as the next available slot.
		ProtectedPrefs.SaveInt("RewardsInterstatialIndex", idInterstitial + 1);
		UpdateState();
		AddMoney(rewardCount);
		rewardCount = 0;
	}
	void ClosedInterstitial()
	{
		Unsubscribe();
		UpdateState();
	}
	void FailedInterstitial()
	{
		Unsubscribe();
		UpdateState();
	}
	public static bool? sound;
	public static bool? music;
	public static bool isEnable;
	public void Unsubscribe()
	{
		if(sound.HasValue)
		{
			Settings.IsSound = sound.Value;
			if(GameController.instance != null)
			{
				GameController.instance.SetSceneSoundsState(!sound.Value);
			}
		}
		if(music.HasValue)
		{
			Settings.IsMusic = music.Value;
		}
		if(TypeInterstitial == InterstitialInfo.TypeInter.Apodeal)
		{
			AppodealScript.OnFinishInterstitial -= FinishedInterstitial;
			AppodealScript.OnVideoFailedShow -= FailedInterstitial;
			AppodealScript.OnClosedInterstitial -= ClosedInterstitial;
		}
	}
	void AddMoney(int rewardCount)
	{
		WindowManager.Instance.HideWindow(IndicatorsMoneyWindow.Instance);
		// Adds the reward to the saved coin total and reloads both currencies into Settings.
		// WaitIndicator shows the money window again one frame later.
		ProtectedPrefs.SaveInt("CoinsCount_", ProtectedPrefs.LoadInt("CoinsCount_") + rewardCount);
		Settings.CoinsCount = ProtectedPrefs.LoadInt("CoinsCount_");
		Settings.CrystalCount = ProtectedPrefs.LoadInt("CrystalCount_");
		StartCoroutine(WaitIndicator());
	}
	
	int idInterstitial;
	int rewardCount;
	bool isClickSend = false;
	public void InterstitialClicks(int i, string id, int count, InterstitialInfo.TypeInter type)
	{
		if(isClickSend)
			return;
		PlacementId = i;
		TypeInterstitial = type;
		sound = Settings.IsSound;
		Settings.IsSound = false;
		music = Settings.IsMusic;
		Settings.IsMusic = false;
		if(GameController.instance != null)
			GameController.instance.SetSceneSoundsState(true);
		isClickSend = true;
		if(type == InterstitialInfo.TypeInter.Apodeal)
		{
			if(AppodealScript.ins != null)
			{
				// Removing each handler before adding it keeps one subscription per event, however
				// many times this runs.
				AppodealScript.OnFinishInterstitial -= FinishedInterstitial;
				AppodealScript.OnFinishInterstitial += FinishedInterstitial;
				AppodealScript.OnVideoFailedShow -= FailedInterstitial;
				AppodealScript.OnVideoFailedShow += FailedInterstitial;
				AppodealScript.OnClosedInterstitial -= ClosedInterstitial;
				AppodealScript.OnClosedInterstitial += ClosedInterstitial;

				AppodealScript.ins.ConnectionVideo();
				idInterstitial = i;
				rewardCount = count;
				return;
			}
		}
		// No ad is shown, so no outcome will come: sound, music and clicks are given back now.
		FailedInterstitial();
	}

}
