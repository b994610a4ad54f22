/*
 * Holds one shop item's data: price and currency type, minimum player level, shop display
 * transform and order, ability stats and grade settings, with its prefab loaded lazily from
 * Resources through prefabFullPath. Static tables shared by all items give texture atlas cells,
 * damage type labels and per-category shop settings indexed by ShopItemTypes. GiveOnFirstLoading
 * runs only until the tutorial is done: it saves a true flag under the slot name and equips the
 * item into its type's slot, or pet slot 0, when that slot is empty.
 */
using System;
using UnityEngine;

public class BaseStoredItem : MonoBehaviour
{
	public ShopItemTypes shopItemType;

	private GameObject _instance;

	/// <summary>
	/// The prefab is loaded once and cached; if Resources.Load finds nothing or the asset is not a
	/// GameObject, the cast gives null, nothing is cached and the next access loads again.
	/// </summary>
	public GameObject instance
	{
		get
		{
			if (_instance != null) return _instance;
			
			_instance = Resources.Load(prefabFullPath) as GameObject;
			
			return _instance;
		}
	}
	public string prefabName;
	public string prefabFullPath;

	public string idItem;
	public string titleName;
	public string infoText;

	public TypePrice typePrice;
	public int price;

	public int playerMinimumLevel;


	public bool showDialogBeforeBuy;
	public bool showInfoText;
	public Vector3 shopLocalPosition = Vector3.zero;
	public Vector3 shopLocalRotation = Vector3.zero;
	/// <summary>
	/// Scale defaults to one rather than zero so an item left unset still appears in the shop at
	/// its natural size.
	/// </summary>
	public Vector3 shopLocalScale = Vector3.one;

	// order number to view in shop
	public int orderNumber;
	public static Vector2 sizeTexture = new Vector2(4, 4);
	/// <summary>
	/// Five rows of three cells each, every coordinate within 0..3 and so inside the 4 by 4
	/// sizeTexture grid; the fourth row repeats (0, 0).
	/// </summary>
	public static Vector2[,] atlasPositions =
	{
		{ new Vector2(1, 3), new Vector2(1, 2), new Vector2(1, 1) },
		{ new Vector2(0, 3), new Vector2(0, 2), new Vector2(0, 1) },
		{ new Vector2(2, 3), new Vector2(2, 2), new Vector2(2, 1) },
		{ new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0) },
		{ new Vector2(3, 3), new Vector2(3, 2), new Vector2(3, 1) }
	};

	public static string[] REALLY_DAMAGE_TYPE_STRINGS = new string[]
	{
		"Close",
		"Range",
		"Tank"
	};

	public bool isGiveOnFirstStart;
	public bool isDisableInShop;

	public string abilityName;
	public float abilityDamage;
	public int abilityChance;
	public int abilityCoolDown;
	public string abilityDescription;
	public string abilityTextureName;

	/// <summary>
	/// Eight entries; only the last, "All", sets no category flag and points at the root "Shop"
	/// path.
	/// </summary>
	public static ShopCategorySettings[] shopCategorySettings =
	{
		new ShopCategorySettings {catName = "MELEE", shopCategoryPrefabFullPath = "Shop/WeaponMelee", categoryType = "Melee", fireMode = true},
		new ShopCategorySettings {catName = "STAFFS", shopCategoryPrefabFullPath = "Shop/WeaponRange", categoryType = "Range", fireMode = true},
		new ShopCategorySettings {catName = "GUNS", shopCategoryPrefabFullPath = "Shop/WeaponPremium", categoryType = "Range", fireMode = true},
		new ShopCategorySettings {catName = "Armor", shopCategoryPrefabFullPath = "Shop/Armor", armor = true},
		new ShopCategorySettings {catName = "Skins", shopCategoryPrefabFullPath = "Shop/Skin", skin = true},
		new ShopCategorySettings {catName = "Pets", shopCategoryPrefabFullPath = "Shop/Pet", pet = true},
		new ShopCategorySettings {catName = "Items", shopCategoryPrefabFullPath = "Shop/QuickItems", quickitem = true},
		new ShopCategorySettings {catName = "All", shopCategoryPrefabFullPath = "Shop"}
	};

	public static ShopCategorySettings GetShopCategorySettings(ShopItemTypes shopItemType)
	{
		// Indexes the table by the enum's integer value, so ShopItemTypes values must stay in the
		// same order as shopCategorySettings; a value past its end throws
		// IndexOutOfRangeException.
		return shopCategorySettings[(int)shopItemType];
	}

	public GradeSettings[] gradeSettings;

	public bool isPvEOnly;

	public bool isIncremental;

	public ShowHats showHat;

	public static void GiveOnFirstLoading(string slotName, ShopItemTypes sIt)
	{
		// Once the tutorial is done this returns before any flag or slot is written.
		if (Settings.isGameTutorialDone()) return;

		// if first time loading
		if (!ProtectedPrefs.LoadBool(slotName)) ProtectedPrefs.SaveBool(slotName, true);

		if (sIt != ShopItemTypes.Pet)
		{
			// Only an empty slot is filled, so an item already equipped there is never replaced.
			if (string.IsNullOrEmpty(Settings.equippedItems[(int)sIt]))
			{
				// Add to slot by default
				Settings.equippedItems[(int)sIt] = slotName;
				// The save key ends in the slot index, e.g. type value 2 saves under
				// "SlotNumber2", so the stored slot matches Settings.equippedItems[2].
				ProtectedPrefs.SaveString("SlotNumber" + (int)sIt, slotName);
			}
		}
		else
		{
			// Pets are kept in their own array, and only its first slot is ever filled here.
			if (string.IsNullOrEmpty(Settings.pets[0]))
			{
				// Add to slot by default
				Settings.pets[0] = slotName;
				ProtectedPrefs.SaveString("PetSlotNumber" + 0, slotName);
			}
		}
	}
}
