using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loads the shop's catalogue once, through the CategoryPreloader of each category placed under this
/// object, and keeps it for the whole game: items by category, names, prices, quick items and icons.
/// </summary>
public class ShopPreloader : MonoBehaviour
{
	public static ShopPreloader instance;

	// One loader a category, found under this object.
	public static CategoryPreloader[] shop = new CategoryPreloader[0];

	public static LoadedObjects loadedObjects;

	// Share of the catalogue loaded so far, 0..1.
	public static float onlineShopKf = 0f;

	// True once every category is loaded.
	public static bool isLoad = false;

	// idItem -> prefab name
	public static Dictionary<string, string> PrefabNames = new Dictionary<string, string>();
	// prefab name + "(Clone)" [+ grade] -> display name
	public static Dictionary<string, string> DisplayNames = new Dictionary<string, string>();
	// orderNumber -> quick item id, and its grade count
	public static Dictionary<int, string> SpritesQuickBonus = new Dictionary<int, string>();
	public static Dictionary<int, int> SpritesQuickBonusGrade = new Dictionary<int, int>();
	// Quick item ids in QuickItemTypes order
	public static string[] ShopCatInfo = new string[0];
	// Quick items used only in PvE
	public static List<string> pveOnlyItems = new List<string>();
	public static List<string> SkinsItemIDs = new List<string>();
	public static List<string> ArmorItemIDs = new List<string>();
	// Weapons and pets the player's level allows (bots choose from them)
	public static List<BaseStoredItem> primaryItems = new List<BaseStoredItem>();
	public static List<BaseStoredItem> petItems = new List<BaseStoredItem>();

	// Icon path -> icon
	public Dictionary<string, Texture2D> shopIcons = new Dictionary<string, Texture2D>();

	public LoadedObjects objects = new LoadedObjects();

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		loadedObjects = objects;
		shop = GetComponentsInChildren<CategoryPreloader>(true);
		DontDestroyOnLoad(gameObject);
	}

	// All of it in scene 0's first frame: the menu's Awake already dresses the player in the equipped skin's item.
	void Start()
	{
		isLoad = false;
		onlineShopKf = 0f;
		PrefabNames.Clear();
		DisplayNames.Clear();
		SpritesQuickBonus.Clear();
		SpritesQuickBonusGrade.Clear();
		pveOnlyItems.Clear();
		SkinsItemIDs.Clear();
		ArmorItemIDs.Clear();
		primaryItems.Clear();
		petItems.Clear();
		for (int i = 0; i < shop.Length; i++)
		{
			shop[i].Load();
			onlineShopKf = (i + 1f) / shop.Length;
		}
		List<int> order = new List<int>(SpritesQuickBonus.Keys);
		order.Sort();
		ShopCatInfo = new string[order.Count];
		for (int i = 0; i < order.Count; i++)
		{
			ShopCatInfo[i] = SpritesQuickBonus[order[i]];
		}
		LoadIcons();
		onlineShopKf = 1f;
		isLoad = true;
	}

	/// <summary>
	/// Loads the icons of every category, unless they are loaded already.
	/// </summary>
	public static void LoadIcons()
	{
		if (instance == null || instance.shopIcons.Count > 0)
		{
			return;
		}
		for (int i = 0; i < shop.Length; i++)
		{
			if (shop[i].baseStoredItems != null)
			{
				shop[i].LoadShopIcons();
			}
		}
	}

	/// <summary>
	/// The items of one category (empty when it is not loaded).
	/// </summary>
	public static BaseStoredItem[] GetItems(ShopItemTypes type)
	{
		for (int i = 0; i < shop.Length; i++)
		{
			if (shop[i].shopItemType == type && shop[i].baseStoredItems != null)
			{
				return shop[i].baseStoredItems;
			}
		}
		return new BaseStoredItem[0];
	}

	public static BaseStoredItem GetItemsWithIdItem(ShopItemTypes type, string idItem)
	{
		BaseStoredItem[] items = GetItems(type);
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].idItem == idItem)
			{
				return items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Every item of every category.
	/// </summary>
	public static IEnumerable<BaseStoredItem> ItemsCatalogs
	{
		get
		{
			for (int i = 0; i < shop.Length; i++)
			{
				if (shop[i].baseStoredItems == null)
				{
					continue;
				}
				for (int j = 0; j < shop[i].baseStoredItems.Length; j++)
				{
					yield return shop[i].baseStoredItems[j];
				}
			}
		}
	}
}
