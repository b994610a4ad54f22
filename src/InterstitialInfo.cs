/*
 * One ad slot in the daily rewards list. The controller puts it in one of three visual states, and
 * a click is forwarded to the controller, with the slot's Index, reward and ad type, only while
 * the slot is available.
 */
using UnityEngine;

public class InterstitialInfo : MonoBehaviour {
	public enum TypeInter
	{
		AdsMob = 0,
		Apodeal,
	}
	public TypeInter TypeInterstitial = TypeInter.Apodeal;
	public string idInterstitial_IOS;
	public string idInterstitial_PlayMarket;
	public string idInterstitial_Default;
	string idInterstitial;
	public int rewardCount;
	public int Index;
	/// <summary>
	/// Dimming for the unavailable state: 128/255 gives the widget an alpha of about 0.5.
	/// </summary>
	byte alpha = 128;
	public Color SpriteColorAvailable;
	public Color SpriteColorUnAvailable;
	public Color SpriteColorFinished;
	bool isUnavailable = true;
	public UISprite GoAvailable;
	public UILabel LabelCount;
	public UIWidget DailyCoinsWidget;
	public GameObject WatchVideo;
	public GameObject WatchedVideo;
	// Use this for initialization
	void Awake () 
	{
		SetLabelInfo();
		if(TypeInterstitial == TypeInter.AdsMob)
		{
			idInterstitial = idInterstitial_PlayMarket;
		}
	}
	public void SetLabelInfo()
	{
		LabelCount.text = rewardCount.ToString();
	}
	
	public void Finished()
	{
		WatchedVideo.SetActive(true);
		WatchVideo.SetActive(false);
		isUnavailable = true;
		DailyCoinsWidget.alpha = 1f;
		GoAvailable.color = SpriteColorFinished;
	}
	public void Available()
	{
		WatchedVideo.SetActive(false);
		WatchVideo.SetActive(true);
		isUnavailable = false;
		DailyCoinsWidget.alpha = 1f;
		GoAvailable.color = SpriteColorAvailable;
	}
	public void Unavailable()
	{
		WatchedVideo.SetActive(false);
		WatchVideo.SetActive(true);
		isUnavailable = true;
		GoAvailable.color = SpriteColorUnAvailable;
		DailyCoinsWidget.alpha = (float)alpha / 255;
	}

	void OnClick()
	{
		// Finished and Unavailable both set isUnavailable, so only a slot whose last state call
		// was Available responds to a click.
		if(isUnavailable)
			return;
		DailyCoinsController.Instance.InterstitialClicks(Index,idInterstitial,rewardCount, TypeInterstitial);
	}
}
