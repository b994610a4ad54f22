/*
 * Spawns the player's weapon from a fixed list of prefab paths and hands it to the CharacterMotor.
 * CreateWeapon replaces the previous instance, using a network destroy online and a local destroy
 * offline, and applies the stored upgrade grade. SetWeapon then copies the weapon, its animation
 * id and its mobility factor onto the motor. The static _shopType, shared by every instance,
 * records the current shop category; the id-based CreateWeapon and the game-weapon cycling set it
 * and read equipped items by it. SetNextWeapon and SetPreviousWeapon step through the list index
 * instead.
 */
using System;
using System.Collections.Generic;
using Valdavio;
using UnityEngine;

public class WeaponPlayer : Photon.MonoBehaviour
{
	private static ShopItemTypes _shopType;

	private Weapon curWeaponObjs;

	public int currentWeapon;

	public Weapon curWeaponObj;

	private CharacterMotor _characterMotor;

	private bool _isOfflineMode;

	private int _weaponUpgradeGrade;

	/// <summary>
	/// The static list is built when the type loads, before this initializer runs, so this takes
	/// its first entry.
	/// </summary>
	public string defaultWeaponName = namesWeapon[0];

	/// <summary>
	/// Entries are category/prefab; they are loaded under "Prefabs/Weapons/" and matched against
	/// categoryType + "/" + prefabName.
	/// </summary>
	public static List<string> namesWeapon = new List<string>(new string[]
	{
		"Range/staff_teslagun",
		"Range/staff_freezer",
		"Range/staff_mortira",
		"Range/staff_healgun",
		"Range/staff_Sphere_flame",
		"Range/staff_stone",
		"Melee/Axe_ice",
		"Range/staff_electro",
		"Melee/Cudgel",
		"Range/staff_fire",
		"Melee/Fire_Sword",
		"Range/staff_ice",
		"Melee/Kirka",
		"Range/staff_nature",
		"Melee/Sword_Scourge",
		"Range/staff_patrick"
	});

	public string NameWeapon()
	{
		return namesWeapon[currentWeapon];
	}

	private void Awake()
	{
		UnityEngine.Debug.Log("PhotonNetwork.offlineMode = " + PhotonNetwork.offlineMode);
		if (PhotonNetwork.offlineMode)
		{
			_isOfflineMode = true;
		}
	}

	private void Start()
	{
		if (this._characterMotor == null)
		{
			this._characterMotor = base.GetComponent<CharacterMotor>();
		}
		// Only the local non-bot hero arms itself here, and not while the PvE pause window is
		// open; other cases just log.
		if (this._isOfflineMode || PhotonNetwork.offlineMode || BasePlayerInputController.isHeroInitialized)
		{
			if (!this._characterMotor.isTutorialBot && !this._characterMotor.isBot)
			{
				if (!(PausePvEWindow.instance != null) || !PausePvEWindow.instance.gameObject.activeSelf)
				{
					this.InitWeaponOurPlayer();
				}
			}
		}
		else
		{
			UnityEngine.Debug.Log("request weapon on base character");
		}
	}

	private void InitWeaponOurPlayer()
	{
		this.currentWeapon = 0;
		WeaponPlayer._shopType = ShopItemTypes.WeaponPremium;
		// With _shopType set to WeaponPremium, the next slot is 0 (melee); count 3 lets it skip up
		// to all three categories when their equipped names are empty.
		this.SetNextGameWeapon(3);
		ScrollEvents.refreshIcons = true;
		ScrollQuickItemsEvents.refreshIcons = true;
	}

	public void CreateWeapon()
	{
		if (this.curWeaponObjs != null)
		{
			this.curWeaponObjs.gameObject.transform.parent = null;
			if (!PhotonNetwork.offlineMode)
			{
				PhotonNetwork.Destroy(this.curWeaponObjs.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(this.curWeaponObjs.gameObject);
			}
		}
		this.curWeaponObjs = WeaponManager.sharedManager.CreateWeapon("Prefabs/Weapons/" + namesWeapon[this.currentWeapon], base.gameObject);
		this.curWeaponObjs.GetComponent<Weapon>().grade = this._weaponUpgradeGrade;
		this.SetWeapon();
	}

	public static string GetWeaponGameName()
	{
		// Builds "UI/" + category prefab path + "/" + equipped id for the current type; the enum
		// cast to int indexes Settings.equippedItems.
		return "UI/" + BaseStoredItem.GetShopCategorySettings(WeaponPlayer._shopType).shopCategoryPrefabFullPath + "/" + Settings.equippedItems[(int)WeaponPlayer._shopType];
	}

	public static ShopItemTypes GetLastShopItemType()
	{
		return WeaponPlayer._shopType;
	}

	public void CreateWeapon(string weaponId, ShopItemTypes sType)
	{
		if (sType != ShopItemTypes.WeaponMelee && sType != ShopItemTypes.WeaponRange && sType != ShopItemTypes.WeaponPremium)
		{
			return;
		}
		// _shopType changes before the lookup, so an unknown id still switches the category.
		WeaponPlayer._shopType = sType;
		BaseStoredItem baseStoredItem = ItemLoader.FindByItemId(weaponId, sType);
		if (baseStoredItem == null)
		{
			return;
		}
		ShopCategorySettings shopCatagorySettings = BaseStoredItem.GetShopCategorySettings(baseStoredItem.shopItemType);
		// If no entry matches, currentWeapon keeps its old value and that prefab is recreated.
		for (int i = 0; i < WeaponPlayer.namesWeapon.Count; i++)
		{
			if (WeaponPlayer.namesWeapon[i] == shopCatagorySettings.categoryType + "/" + baseStoredItem.prefabName)
			{
				this.currentWeapon = i;
				break;
			}
		}
		// The grade is read under weaponId plus "Grade" and applied to the weapon created next.
		this._weaponUpgradeGrade = ProtectedPrefs.LoadInt(weaponId + "Grade");
		this.CreateWeapon();
	}

	private void SetWeapon()
	{
		if (this._characterMotor == null)
		{
			this._characterMotor = base.GetComponent<CharacterMotor>();
		}
		if (this._characterMotor == null || this.curWeaponObjs == null)
		{
			return;
		}
		this._characterMotor.curWeaponPlayer = this.curWeaponObjs;
		this._characterMotor.CharacterAnimation.SetWeaponId(this.curWeaponObjs.weaponID);
		this._characterMotor.factorMobility = this.curWeaponObjs.mobilityFactor;
	}

	public void SetNextWeapon()
	{
		// Online, switching waits until the hero is initialized.
		if (!PhotonNetwork.offlineMode && !BasePlayerInputController.isHeroInitialized)
		{
			return;
		}
		this.currentWeapon++;
		// Wraps from the last of the 16 entries back to 0.
		if (this.currentWeapon > WeaponPlayer.namesWeapon.Count - 1)
		{
			this.currentWeapon = 0;
		}
		this.CreateWeapon();
	}

	/// <summary>
	/// Cycles Melee(0) -&gt; Range(1) -&gt; Premium(2) -&gt; Melee; the enum values double as
	/// indexes into Settings.equippedItems.
	/// </summary>
	public void SetNextGameWeapon(int count)
	{
		if (count <= 0)
		{
			return;
		}
		if (GameTutorialController.Instance != null)
		{
			// Tells the tutorial a weapon swipe happened, even if no weapon ends up created.
			GameTutorialController.Instance.isWeaponSwipe = true;
		}
		int nextSlot = -1;
		switch (WeaponPlayer._shopType)
		{
		case ShopItemTypes.WeaponMelee:
		{
			nextSlot = 1;
			break;
		}
		case ShopItemTypes.WeaponRange:
		{
			nextSlot = 2;
			break;
		}
		case ShopItemTypes.WeaponPremium:
		{
			nextSlot = 0;
			break;
		}
		}
		// For an empty slot, the category still advances and the method recurses with count - 1,
		// so count limits how many slots are skipped. For example, from Range with Premium empty
		// and Melee equipped, it moves to Premium and then creates the melee weapon. Other shop
		// types leave nextSlot at -1 and nothing happens.
		if (nextSlot >= 0)
		{
			if (!string.IsNullOrEmpty(Settings.equippedItems[nextSlot]))
			{
				this.CreateWeapon(Settings.equippedItems[nextSlot], (ShopItemTypes)nextSlot);
			}
			else
			{
				WeaponPlayer._shopType = (ShopItemTypes)nextSlot;
				this.SetNextGameWeapon(count - 1);
			}
		}
	}

	/// <summary>
	/// Reverse cycle: Melee(0) -&gt; Premium(2) -&gt; Range(1) -&gt; Melee.
	/// </summary>
	public void SetPreviousGameWeapon(int count)
	{
		if (count <= 0)
		{
			return;
		}
		if (GameTutorialController.Instance != null)
		{
			GameTutorialController.Instance.isWeaponSwipe = true;
		}
		int previousSlot = -1;
		switch (WeaponPlayer._shopType)
		{
		case ShopItemTypes.WeaponMelee:
		{
			previousSlot = 2;
			break;
		}
		case ShopItemTypes.WeaponRange:
		{
			previousSlot = 0;
			break;
		}
		case ShopItemTypes.WeaponPremium:
		{
			previousSlot = 1;
			break;
		}
		}
		// Same skipping as SetNextGameWeapon, in reverse: from Melee with Premium empty, Range is
		// tried next.
		if (previousSlot >= 0)
		{
			if (!string.IsNullOrEmpty(Settings.equippedItems[previousSlot]))
			{
				this.CreateWeapon(Settings.equippedItems[previousSlot], (ShopItemTypes)previousSlot);
			}
			else
			{
				WeaponPlayer._shopType = (ShopItemTypes)previousSlot;
				this.SetPreviousGameWeapon(count - 1);
			}
		}
	}

	public void SetPreviousWeapon()
	{
		if (!PhotonNetwork.offlineMode && !BasePlayerInputController.isHeroInitialized)
		{
			return;
		}
		this.currentWeapon--;
		// Wraps below 0 to the last index, 15.
		if (this.currentWeapon < 0)
		{
			this.currentWeapon = WeaponPlayer.namesWeapon.Count - 1;
		}
		this.CreateWeapon();
	}
}
