using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The leaderboard (its window, rows, name input and open button, and the stand-in of its server), the social
/// buttons, the lobby's promo banner with the promotion settings, and the player window.
/// </summary>
public static partial class Scenes
{
	// Players that other devices registered on the leaderboard server, in the server's table order.
	static readonly string[] leaderBoardPlayers = { "Rex", "Nova", "Kite", "Moss", "Ember" };
	static readonly int[] leaderBoardWins = { 14, 9, 21, 3, 6 };

	// The promotion's banner image (a 64x32 PNG), as its server would give it.
	const string promoBannerPng = "iVBORw0KGgoAAAANSUhEUgAAAEAAAAAgCAIAAAAt/+nTAAAANUlEQVR42u3PQQkAAAgEsItucy+DT2GwAstOXouAgICAgICAgICAgICAgICAgICAgICAwFUBBrD4pr+sbe0AAAAASUVORK5CYII=";
	static string promoBannerUrl;

	/// <summary>Starts the leaderboard server's stand-in with its players and points the game at it; lays out the banner's image.</summary>
	static partial void RegisterLeaderBoard()
	{
		if (LeaderboardServer.Url == null)
		{
			LeaderboardServer.Start();
			for (int i = 0; i < leaderBoardPlayers.Length; i++)
			{
				LeaderboardServer.AddPlayer(leaderBoardPlayers[i], leaderBoardWins[i]);
			}
		}
		LeaderBoardWindow.serverUrl = LeaderboardServer.Url;
		// The banner asks for the image of the screen's quality ("-Medium" at 720 lines).
		string folder = Path.Combine(Path.GetTempPath(), "game-promo");
		Directory.CreateDirectory(folder);
		string image = Path.Combine(folder, "banner-Medium.png");
		if (!File.Exists(image))
		{
			File.WriteAllBytes(image, Convert.FromBase64String(promoBannerPng));
		}
		promoBannerUrl = new Uri(Path.Combine(folder, "banner.png")).AbsoluteUri;
	}

	static partial void MenuLeaderBoard(Transform uiRoot)
	{
		StartGameWindow start = uiRoot.GetComponentInChildren<StartGameWindow>(true);
		LeaderBoardWindowParts(uiRoot, start);
		SocialButtons(start);
		PromoBanner(uiRoot);
		Window<PlayerWindow>(uiRoot);
	}

	/// <summary>The leaderboard window: the podium rows, MyInfo, the row template for the grid, the name input and
	/// the back button; the start window's button opens it. It waits inactive, so its Start loads the board when it first opens.</summary>
	static void LeaderBoardWindowParts(Transform uiRoot, StartGameWindow start)
	{
		LeaderBoardWindow window = Window<LeaderBoardWindow>(uiRoot);
		window.First = Blank(Make<PlayerLeaderBoard>("First", window.transform));
		window.Second = Blank(Make<PlayerLeaderBoard>("Second", window.transform));
		window.Third = Blank(Make<PlayerLeaderBoard>("Third", window.transform));
		window.MyInfo = Blank(Make<PlayerLeaderBoard>("MyInfo", window.transform));
		window.PlayerInfo = Blank(Make<PlayerLeaderBoard>("PlayerInfo", window.transform));
		window.PlayerInfo.gameObject.SetActive(false);
		UIInput input = Make<UIInput>("NameInput", window.transform);
		input.gameObject.AddComponent<BoxCollider>();
		input.label = Make<UILabel>("NameLabel", input.transform);
		input.savedAs = "PlayerName";
		input.onSubmit.Add(new EventDelegate(window, "CreateNewPlayerName"));
		LeaderBoardButton("BackButton", window.transform, window, "BackToMenu");
		window.gameObject.SetActive(false);
		LeaderBoardButton("LeaderBoardButton", start.transform, start, "OnBtnLeaderBoardClick");
	}

	/// <summary>The social services with their buttons on the start window, and a popup for their failures.</summary>
	static void SocialButtons(StartGameWindow start)
	{
		SocialServices social = Make<SocialServices>("SocialServices", start.transform);
		social.disconnectWindow = start.disconnectWindow;
		if (social.disconnectWindow == null)
		{
			social.disconnectWindow = Blank(Make<DisconnectWindow>("DisconnectWindow", social.transform));
			social.disconnectWindow.gameObject.SetActive(false);
		}
		LeaderBoardButton("FeedbackButton", social.transform, social, "SendMail");
		LeaderBoardButton("RateButton", social.transform, social, "OpenAppPageInMarket");
		LeaderBoardButton("TwitterPageButton", social.transform, social, "OpenAppTwitterPage");
		LeaderBoardButton("FacebookPageButton", social.transform, social, "OpenAppFacebookPage");
		LeaderBoardButton("FacebookShareButton", social.transform, social, "FacebookShare");
		LeaderBoardButton("TwitterShareButton", social.transform, social, "TwitterShare");
		LeaderBoardButton("FacebookLevelUpButton", social.transform, social, "PostLevelUpToFacebook");
		LeaderBoardButton("TwitterLevelUpButton", social.transform, social, "PostLevelUpToTwitter");
	}

	/// <summary>The promotion settings and the lobby's banner: its container with the image to tap and a close
	/// button, and its reward popup.</summary>
	static void PromoBanner(Transform uiRoot)
	{
		PromoSettings();
		PixelGunBanner banner = Make<PixelGunBanner>("PixelGunBanner", uiRoot);
		banner.bannerContainer = new GameObject("BannerContainer");
		banner.bannerContainer.transform.SetParent(banner.transform, false);
		banner.background = Make<UITexture>("background", banner.bannerContainer.transform);
		banner.banner = Make<UITexture>("Banner", banner.bannerContainer.transform);
		banner.banner.gameObject.AddComponent<BoxCollider>();
		banner.banner.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(banner, "OnBannerClick"));
		LeaderBoardButton("BannerCloseButton", banner.bannerContainer.transform, banner, "HideBanner");
		banner.bannerContainer.SetActive(false);
		banner.bannerRewardWindow = new GameObject("BannerRewardWindow");
		banner.bannerRewardWindow.transform.SetParent(banner.transform, false);
		banner.labelCoins = Make<UILabel>("labelCoins", banner.bannerRewardWindow.transform);
		banner.labelCrystal = Make<UILabel>("labelCrystal", banner.bannerRewardWindow.transform);
		LeaderBoardButton("BannerRewardOkButton", banner.bannerRewardWindow.transform, banner, "HideBannerRewardWindow");
		banner.bannerRewardWindow.SetActive(false);
	}

	/// <summary>The promotion settings, a scene object of each scene whose scripts read them (the menu, and the
	/// matches, where AdsController reads them): one banner campaign, shown in the start window, also to new players.</summary>
	public static PromoActionManager PromoSettings()
	{
		PromoActionManager promo = new GameObject("PromoActionManager").AddComponent<PromoActionManager>();
		promo.bannersEnabled = true;
		promo.bannerOnLobbyWindowD = true;
		promo.LobbyForNewUsers = true;
		promo.showAgainIndex = 1;
		promo.imageUrls.Add(promoBannerUrl);
		promo.urls.Add("https://promo.example/offer");
		promo.coinsMetka.Add(100);
		promo.gemsMetka.Add(5);
		return promo;
	}

	/// <summary>A button that calls the target's public handler when tapped.</summary>
	static void LeaderBoardButton(string name, Transform parent, MonoBehaviour target, string handler)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, handler));
	}
}
