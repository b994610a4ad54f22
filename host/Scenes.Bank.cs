using UnityEngine;

/// <summary>
/// The bank: its window with the coin packs, the crystal packs and the free coins (a day's ladder of videos), the x3
/// offer (its settings and its banner prefab), the ad scripts, and the rule of the money bar's free coins button.
/// </summary>
public static partial class Scenes
{
	// The store's packs: product id (the same on Google Play and Amazon), coins, crystals, price.
	static readonly object[][] BankCoinPacks =
	{
		new object[] { "coins_1000", 1000, 0, 0.99f },
		new object[] { "coins_6000", 6000, 0, 4.99f },
		new object[] { "coins_15000", 15000, 0, 9.99f },
	};

	static readonly object[][] BankCrystalPacks =
	{
		new object[] { "crystals_10", 0, 10, 0.99f },
		new object[] { "crystals_60", 0, 60, 4.99f },
		new object[] { "crystals_150", 0, 150, 9.99f },
	};

	// Coins of each free video of the day, in order (the promotion settings may send others).
	static readonly int[] BankVideoRewards = { 10, 20, 30, 40, 50 };

	/// <summary>The x3 offer's banner, which BankController loads once the offer is on.</summary>
	static partial void RegisterBank()
	{
		GameObject banner = EngineHost.NewPrefab("UI/ActionX3/X3Banner");
		WindowActionX3 x3 = banner.AddComponent<WindowActionX3>();
		BankButton(banner.transform, "X3BannerBank", x3, "OnBtnBank");
		BankButton(banner.transform, "X3BannerExit", x3, "OnBtnExit");
	}

	/// <summary>Scene 1's part: the bank's controller with the x3 offer, the interstitials, the bank window with its packs
	/// and free coins, the video ads' script, and the free coins button's rule on the money bar.</summary>
	static partial void MenuBank(Transform uiRoot)
	{
		// The bank's controller with the x3 offer's manager, as the promotion settings start it: on for the first hour.
		// The first menu's is kept across scene loads; a later menu's stands down.
		GameObject controller = new GameObject("BankController");
		EventX3Manager x3 = controller.AddComponent<EventX3Manager>();
		x3.isActive = true;
		x3.durationSeconds = 3600;
		controller.AddComponent<BankController>();
		new GameObject("AdsController").AddComponent<AdsController>();

		BankWindow bank = BankPacks(uiRoot);
		BankButton(bank.CoinsBtn.transform, bank, "CoinsClick");
		BankButton(bank.CrystalsBtn.transform, bank, "CrystalsClick");
		BankButton(bank.FreeCoinsBtn.transform, bank, "DailyCoinsClick");
		BankFreeCoins(bank.ContainerFreeCoins);
		BankButton(bank.transform, "BankBack", bank, "BackToMenu");
		bank.EventSliderWeeklyLabel.transform.SetParent(bank.EventWeeklyEvent.transform, false);

		GameObject disconnect = new GameObject("DisconnectWindow");
		disconnect.transform.SetParent(bank.transform, false);
		DisconnectWindow popup = Blank(disconnect.AddComponent<DisconnectWindow>());
		BankButton(popup.okButton.transform, popup, "OnBtnOkClick");
		disconnect.SetActive(false);
		bank.gameObject.SetActive(false);

		AppodealScript appodeal = new GameObject("AppodealScript").AddComponent<AppodealScript>();
		appodeal.idInterstitialApodeal_PlayMarket = "host-app-key";
		appodeal.disconnectWindow = popup;

		// The money bar (the lobby's) shows its free coins button while videos remain today or a new day began.
		IndicatorsMoneyWindow money = uiRoot.GetComponentInChildren<IndicatorsMoneyWindow>(true);
		money.gameObject.AddComponent<HideFreeCoins>().showObject = money.transform.Find("ButtonFreeCoins").gameObject;
		// The "Waiting" window shown while the store answers.
		if (uiRoot.GetComponentInChildren<LoadingWindow>(true) == null)
		{
			Window<LoadingWindow>(uiRoot);
		}
	}

	/// <summary>The bank window with its coin and crystal packs, which BankController.InitShop reads under the WindowManager:
	/// the menu's, and a match's (GameController's Start reads them there).</summary>
	static BankWindow BankPacks(Transform uiRoot)
	{
		BankWindow bank = Window<BankWindow>(uiRoot);
		// The handlers light the coins button with ContainerCrystals and the crystals button with ContainerCoins (and
		// the free coins button with its own container): read so that a tab's button is lit while its packs show,
		// ContainerCrystals holds the coin packs, the tab the bank opens on.
		bank.ContainerCrystals.name = "CoinPacks";
		bank.ContainerCoins.name = "CrystalPacks";
		foreach (object[] pack in BankCoinPacks)
		{
			BankPack(bank.ContainerCrystals.transform, pack);
		}
		foreach (object[] pack in BankCrystalPacks)
		{
			BankPack(bank.ContainerCoins.transform, pack);
		}
		return bank;
	}

	/// <summary>One pack: its ids and amounts, its amount (inside an object the x3 offer hides), the x3 amounts, its buy button.</summary>
	static void BankPack(Transform container, object[] pack)
	{
		string id = (string)pack[0];
		ProductInfo info = Make<ProductInfo>("Pack " + id, container);
		info.ProductIdGoogle = id;
		info.ProductIdAmazone = id;
		info.AmountCoins = (int)pack[1];
		info.AmountCrystals = (int)pack[2];
		info.Price = (float)pack[3];
		GameObject amount = new GameObject(id + " amount");
		amount.transform.SetParent(info.transform, false);
		info.LabelAmount = Make<UILabel>(id, amount.transform);
		info.objectActionX3 = new GameObject(id + " x3");
		info.objectActionX3.transform.SetParent(info.transform, false);
		info.labelOldAmount = Make<UILabel>(id + " was", info.objectActionX3.transform);
		info.labelNewAmount = Make<UILabel>(id + " x3 now", info.objectActionX3.transform);
		info.BtnBuy = BankButton(info.transform, "Buy " + id, info, "BtnClick").GetComponent<UIButton>();
	}

	/// <summary>The free coins tab: the day's ladder of videos in a grid, each a slot with its coins.</summary>
	static void BankFreeCoins(GameObject container)
	{
		DailyCoinsController daily = container.AddComponent<DailyCoinsController>();
		daily.grid = Make<UIGrid>("Videos", container.transform);
		daily.labelFinal = Make<UILabel>("AllVideosWatched", container.transform);
		daily.labelFinal.text = "All videos watched today";
		for (int i = 0; i < BankVideoRewards.Length; i++)
		{
			InterstitialInfo slot = Make<InterstitialInfo>("Video" + (i + 1), daily.grid.transform);
			slot.gameObject.AddComponent<BoxCollider>();
			slot.rewardCount = BankVideoRewards[i];
			slot.SpriteColorAvailable = Color.white;
			slot.SpriteColorUnAvailable = Color.gray;
			slot.SpriteColorFinished = Color.green;
			slot.GoAvailable = Make<UISprite>("Video" + (i + 1) + " icon", slot.transform);
			slot.DailyCoinsWidget = slot.GoAvailable;
			slot.LabelCount = Make<UILabel>("Video" + (i + 1) + " coins", slot.transform);
			slot.WatchVideo = Make<UILabel>("Video" + (i + 1) + " watch", slot.transform).gameObject;
			slot.WatchVideo.GetComponent<UILabel>().text = "watch";
			slot.WatchedVideo = Make<UILabel>("Video" + (i + 1) + " watched", slot.transform).gameObject;
			slot.WatchedVideo.GetComponent<UILabel>().text = "watched";
			daily.Interstitials.Add(slot);
		}
	}

	/// <summary>A new child button that calls the handler.</summary>
	static GameObject BankButton(Transform parent, string name, MonoBehaviour target, string handler)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		BankButton(go.transform, target, handler);
		return go;
	}

	/// <summary>Makes the object a button (a collider and a UIButton) calling the handler, as the scene wires one.</summary>
	static void BankButton(Transform button, MonoBehaviour target, string handler)
	{
		if (button.GetComponent<BoxCollider>() == null)
		{
			button.gameObject.AddComponent<BoxCollider>();
		}
		UIButton ui = button.GetComponent<UIButton>();
		if (ui == null)
		{
			ui = button.gameObject.AddComponent<UIButton>();
		}
		ui.onClick.Add(new EventDelegate(target, handler));
	}
}
