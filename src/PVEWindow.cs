/*
 * End-of-match results window for the loot in LootController.inst.container. UpdateInfo shows each
 * earned amount with a plus sign, or 0. Both buttons first bank the loot through
 * BuyLootPetAndMoney and mark the game as finished. Retry reloads the same level offline, or
 * online leaves the Photon room with dontLeftRoom set. Exit leaves the room and loads level 1.
 */
using UnityEngine;

public class PVEWindow : BaseWindow
{
	public UIButton btn;

	public UIButton btnExit;

	public UILabel coins;

	public UILabel crystals;

	public UILabel exp;

	public static PVEWindow Instance;

	public int PetItemCoins = 70;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// An AudioListener is added the first time the window is enabled.
	/// </summary>
	private void OnEnable()
	{
		if (base.gameObject.GetComponent<AudioListener>() == null)
		{
			base.gameObject.AddComponent<AudioListener>();
		}
		UpdateInfo();
	}

	private void OnDisable()
	{
		if (GameController.instance != null)
		{
			GameController.instance.cameraBG.SetActive(false);
		}
		if (ProductItem.selectedProduct != null)
		{
			ProductItem.selectedProduct.DeactivateBut();
		}
		WindowManager.Instance.HideWindow(IndicatorsMoneyWindow.Instance);
	}

	public void UpdateInfo()
	{
		coins.text = ((LootController.inst.container.coins > 0) ? ("+" + LootController.inst.container.coins) : "0");
		crystals.text = ((LootController.inst.container.crystals > 0) ? ("+" + LootController.inst.container.crystals) : "0");
		exp.text = ((LootController.inst.container.exp > 0) ? ("+" + LootController.inst.container.exp) : "0");
	}

	public override void OnShow(object data)
	{
		btn.enabled = true;
		btnExit.enabled = true;
	}

	public void OnBtnAgaineClick()
	{
		BuyLootPetAndMoney();
		if (GameController.instance != null)
		{
			GameController.instance.isFinishGame = true;
		}
		if (PhotonNetwork.offlineMode)
		{
			// The level is read before ClearLevel runs, and that same level is then reloaded.
			int level = LevelLoader.targetLevel;
			LevelLoader.ClearLevel();
			LevelLoader.LoadLevel(level, true);
		}
		else
		{
			MultiplayerController.Instance.dontLeftRoom = true;
			PhotonNetwork.LeaveRoom();
		}
	}

	public void BuyLootPetAndMoney()
	{
		ProtectedPrefs.SaveInt("CoinsCount_", ProtectedPrefs.LoadInt("CoinsCount_") + LootController.inst.container.coins);
		ProtectedPrefs.SaveInt("CrystalCount_", ProtectedPrefs.LoadInt("CrystalCount_") + LootController.inst.container.crystals);
		ProtectedPrefs.SaveInt("PlayerExp", ProtectedPrefs.LoadInt("PlayerExp") + LootController.inst.container.exp);
		// Zeroed like the pets below, so that a second call in the same match does not pay them again.
		LootController.inst.container.coins = 0;
		LootController.inst.container.crystals = 0;
		LootController.inst.container.exp = 0;
		if (LootController.inst.container.petIdItemCollectList.Count == 0)
		{
			return;
		}
		int levelByExp = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			string petId = LootController.inst.container.petIdItemCollectList[i].petId;
			BaseStoredItem baseStoredItem = ItemLoader.FindByItemId(petId, ShopItemTypes.Pet);
			if (baseStoredItem == null)
			{
				continue;
			}
			int grade = LootController.inst.container.petIdItemCollectList[i].grade;
			// A pet is granted when it is not owned, or is owned at a lower grade, and the
			// player's level meets its minimum. In that case the first copy unlocks it and each
			// extra copy pays PetItemCoins. Otherwise every copy is paid out. With count 3 and 70
			// coins, a new pet yields 140 coins, and a pet already held at that grade yields 210.
			if (!ProtectedPrefs.LoadBool(petId) || ProtectedPrefs.LoadInt(petId + "Grade") < grade)
			{
				if (levelByExp >= baseStoredItem.playerMinimumLevel)
				{
					ProtectedPrefs.SaveBool(petId, true);
					ProtectedPrefs.SaveInt(petId + "Grade", grade);
					ProtectedPrefs.SaveInt("CoinsCount_", ProtectedPrefs.LoadInt("CoinsCount_") + PetItemCoins * (LootController.inst.container.petIdItemCollectList[i].count - 1));
					// Zeroing count keeps a second call from paying these copies again.
					LootController.inst.container.petIdItemCollectList[i].count = 0;
					continue;
				}
			}
			ProtectedPrefs.SaveInt("CoinsCount_", ProtectedPrefs.LoadInt("CoinsCount_") + PetItemCoins * LootController.inst.container.petIdItemCollectList[i].count);
			LootController.inst.container.petIdItemCollectList[i].count = 0;
		}
	}

	public void OnBtnExitClick()
	{
		BuyLootPetAndMoney();
		MultiplayerController.Instance.gameFinal = true;
		if (GameController.instance != null)
		{
			GameController.instance.isFinishGame = true;
		}
		if (PhotonNetwork.offlineMode)
		{
			MultiplayerController.Instance.OfflineLeaveRoom();
			return;
		}
		// Online, the exit button is disabled and the window hidden before leaving the room. Scene
		// sync is switched off before level 1 is loaded.
		btnExit.enabled = false;
		Hide();
		PhotonNetwork.LeaveRoom();
		PhotonNetwork.automaticallySyncScene = false;
		LevelLoader.LoadLevel(1, false);
	}
}
