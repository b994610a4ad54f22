/*
 * Shows a clickable promo banner in the lobby and rewards the player for clicking it. When
 * PromoActionManager reports parsed banner data, one image is picked at random and downloaded at a
 * size suited to the screen height. Once the image loads, a check every 5 seconds shows the banner
 * if 170 seconds have passed since the last show, the user group is allowed, both tutorials are
 * done and the top window permits it. A click hides the banner, grants the coins and crystals set
 * for that index, saves showAgainIndex and opens the linked URL. The static bannerShow flag lets
 * AdsController hold back ads while the banner is visible.
 */
using UnityEngine;
using System.Collections;

public partial class PixelGunBanner : MonoBehaviour
{
	public GameObject bannerContainer;
	public UITexture banner;
	public UITexture background;
	public GameObject bannerRewardWindow;
	public UILabel labelCoins;
	public UILabel labelCrystal;

	/// <summary>
	/// Static so other components can read it; OnDestroy clears it so a destroyed banner stops
	/// blocking ads.
	/// </summary>
	public static bool bannerShow = false;
	public float lastShowedTime = 0f;
	private readonly float BANNER_SHOW_INTERVAL_LOBBY = 170f;
	
	private Texture2D currentBannerTexture;
	private string bannerUrl;
	private int bannerIndex = 0;
	
	void Awake()
	{
		// Backdated by one interval so the first check after the texture loads can show the banner
		// at once.
		lastShowedTime = Time.time - BANNER_SHOW_INTERVAL_LOBBY;
		
		// Paired with the removal in OnDestroy so a destroyed banner gets no more callbacks.
		PromoActionManager.OnBannerParsed += OnBannerJSONParsed;
	}

	void OnDestroy()
	{
		bannerShow = false;
			
		PromoActionManager.OnBannerParsed -= OnBannerJSONParsed;
	}
	
	public void OnBannerJSONParsed()
	{
		Debug.LogWarning("OnBannerJSONParsed");
		
		SetupBannerParams();
	}
	
	void OnBannerTextureLoaded()
	{
		Debug.LogWarning("OnBannerTextureLoaded" + currentBannerTexture.width);
		
		// Checks are scheduled only when the StartGameWindow flag bannerOnLobbyWindowD is on; with
		// it off nothing is scheduled, even if the other window flags allow banners.
		if (currentBannerTexture != null && PromoActionManager.current.bannerOnLobbyWindowD)
		{
			InvokeRepeating("CheckBannerShowing", 0.1f, 5f);
			Debug.Log(currentBannerTexture.width);
		}
	}
	
	void CheckBannerShowing()
	{
		if (!PromoActionManager.current.LobbyForPayingUsers && PromoActionManager.PayingUser())
		{
			return;
		}
		
		if (!PromoActionManager.current.LobbyForNewUsers && PromoActionManager.NewUser())
		{
			return;
		}		

		// The show time resets the gap: shown at 30, the banner can show again only after 200.
		if (Time.time - lastShowedTime > BANNER_SHOW_INTERVAL_LOBBY
			&& IsCorrectWindowForShowingBanner()
			&& Settings.isGameTutorialDone()
			&& Settings.isMenuTutorialDone()
		    ) {
			ShowBanner();
		}
	}
	
	public void HideBanner()
	{
		PixelGunBanner.bannerShow = false;
		bannerContainer.SetActive(false);
	}
	
	/// <summary>
	/// Puts the loaded texture into the banner and shows it; the next check waits a full interval
	/// from now.
	/// </summary>
	void ShowBanner()
	{
		banner.mainTexture = currentBannerTexture;
		bannerContainer.SetActive(true);
		PixelGunBanner.bannerShow = true;
		lastShowedTime = Time.time;
	}
	
	void SetupBannerParams()
	{
		if (!PromoActionManager.current.bannersEnabled)
		{
			return;
		}
		
		int showAgainIndex = PromoActionManager.current.showAgainIndex;
		Debug.LogWarning("BannerShowAgainIndex = " + PromoActionManager.current.showAgainIndex);
		Debug.LogWarning("BannerShowAgainIndex = " + ProtectedPrefs.LoadInt("keyShowAgainIndex"));
		
		// A value of -1 turns banners off; a saved value equal to the current one means the player
		// already clicked this set, so nothing is loaded.
		if (showAgainIndex != -1 &&
		    showAgainIndex != ProtectedPrefs.LoadInt("keyShowAgainIndex"))
		{
			bannerIndex = GetBannerIndex();
			
			Debug.LogWarning("bannerIndex = " + bannerIndex);
			
			// Only one texture is loaded per object lifetime; later parses reuse it. With no image
			// URL (index -1) nothing is loaded.
			if (currentBannerTexture == null && bannerIndex >= 0)
			{
				StartCoroutine(LoadBannerTexture(bannerIndex));
			}
		}
	}
	
	public bool IsCorrectWindowForShowingBanner()
	{
		// Returns false when ChangeSceneWindow is on top and the flag for this client's role is
		// off (bannerOnLobbyWindowMP for the master client, bannerOnLobbyWindowPE otherwise), or
		// when StartGameWindow is on top and bannerOnLobbyWindowD is off; any other top window
		// returns true.
		if ((WindowManager.Instance.GetTopWindow().GetType() == typeof(ChangeSceneWindow) 
		     && PhotonNetwork.isMasterClient && !PromoActionManager.current.bannerOnLobbyWindowMP)
		    || (WindowManager.Instance.GetTopWindow().GetType() == typeof(ChangeSceneWindow) 
		    && !PhotonNetwork.isMasterClient && !PromoActionManager.current.bannerOnLobbyWindowPE)
		    || (WindowManager.Instance.GetTopWindow().GetType() == typeof(StartGameWindow)
		    && !PromoActionManager.current.bannerOnLobbyWindowD))
		{
			return false;
		}
		
		return true;
	}
	
	IEnumerator LoadBannerTexture(int imageIndex)
	{
		// imageUrls, urls, coinsMetka and gemsMetka share one index, so the picked index fixes the
		// image, the link and the reward together.
		WWW imageRequest = new WWW(GetImageURLForOurQuality(PromoActionManager.current.imageUrls[imageIndex]));
		
		yield return imageRequest;
		
		if (!string.IsNullOrEmpty(imageRequest.error))
		{
			Debug.LogWarning("ReplaceAdmobPerelivController: error loading image. returning...");
			
			yield break;
		}
		
		if (!imageRequest.texture)
		{
			Debug.LogWarning("ReplaceAdmobPerelivController: imageRequest.texture = null. returning...");
			
			yield break;
		}
		
		// Images narrower than 20 pixels are treated as placeholders and dropped, leaving the
		// texture unset.
		if (imageRequest.texture.width < 20)
		{
			Debug.LogWarning("ReplaceAdmobPerelivController: imageRequest.texture is dummy. returning...");
			
			yield break;
		}
		
		currentBannerTexture = imageRequest.texture;
		
		bannerUrl = PromoActionManager.current.urls[imageIndex];
		
		Debug.Log("bannerUrl = " + bannerUrl);
		
		OnBannerTextureLoaded();
	}
	
	/// <summary>
	/// At height 720 "banner.png" becomes "banner-Medium.png", and at 1080 "banner-Hi.png", because
	/// the second check overrides the first; below 500 the URL is unchanged.
	/// </summary>
	string GetImageURLForOurQuality(string imageUrl)
	{
		string addString = string.Empty;
		
		if (Screen.height >= 500)
		{
			addString = "-Medium";
		}
		
		if (Screen.height >= 900)
		{
			addString = "-Hi";
		}
		
		imageUrl = imageUrl.Insert(imageUrl.LastIndexOf("."), addString);
		
		return imageUrl;
	}
	
	int GetBannerIndex()
	{
		if (PromoActionManager.current.imageUrls.Count > 0)
		{
			// The upper bound is exclusive for ints, so with 3 URLs the result is 0, 1 or 2.
			return Random.Range(0, PromoActionManager.current.imageUrls.Count);
		}
		else
		{
			return -1;
		}
	}
	
	public void OnBannerClick()
	{
		HideBanner();
		
		ShowBannerRewardWindow();

		GiveReward();
		
		// Saving the index makes SetupBannerParams skip loading until the config's showAgainIndex
		// changes.
		ProtectedPrefs.SaveInt("keyShowAgainIndex", PromoActionManager.current.showAgainIndex);
		
		Debug.LogWarning("saved = " + ProtectedPrefs.LoadInt("keyShowAgainIndex"));
		
		Application.OpenURL(bannerUrl);
	}

	void GiveReward()
	{
 		int coins = PromoActionManager.current.coinsMetka[bannerIndex];
 		int gems = PromoActionManager.current.gemsMetka[bannerIndex];
		
		// New totals are the stored balances read through ProtectedPrefs plus the reward.
		Settings.CoinsCount = ProtectedPrefs.LoadInt("CoinsCount_") + coins;
		Settings.CrystalCount = ProtectedPrefs.LoadInt("CrystalCount_") + gems;

		// A zero amount hides its label; 50 crystals and 100 coins give "YOUR REWARD 50 CRYSTALS"
		// and "AND 100 COINS", while coins alone give "YOUR REWARD 100 COINS".
		labelCrystal.enabled = gems > 0;
		labelCrystal.text = "YOUR REWARD " + gems.ToString() + " CRYSTALS";
		
		labelCoins.enabled = coins > 0;
		if(gems > 0)
		{
			labelCoins.text = "AND " + coins.ToString() + " COINS";
		}
		else
		{
			labelCoins.text = "YOUR REWARD " + coins.ToString() + " COINS";
		}
	}
	
	public void ShowBannerRewardWindow()
	{
		bannerRewardWindow.SetActive(true);
	}
	
	public void HideBannerRewardWindow()
	{
		bannerRewardWindow.SetActive(false);
	}
}
