using UnityEngine;

/// <summary>
/// The menu's shop: the category shown, the chosen item, and buying and upgrading. A purchase takes
/// its price in coins or crystals and records the item as owned (ProtectedPrefs bool idItem), its
/// grade (idItem + "Grade") or, for incremental items, its count (idItem + "Count").
/// </summary>
public class ShopController : MonoBehaviour
{
	public static ShopController instance;

	// The item the shop window shows now.
	public static ProductItem chooseProductItem;

	public ItemLoader itemLoader;

	public ShopItemTypes currentShopItemType;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// True while the item is not owned yet, so it can be bought.
	/// </summary>
	public static bool VerificationBuyProductItem(ProductItem productItem, BaseStoredItem storedItem = null)
	{
		string id = productItem != null ? productItem.idItems : storedItem.idItem;
		return !ProtectedPrefs.LoadBool(id);
	}

	/// <summary>
	/// The price to pay now: incremental items cost the price of their current grade.
	/// </summary>
	public static int GetPrice(BaseStoredItem item)
	{
		if (item.isIncremental && item.gradeSettings != null && item.gradeSettings.Length > 0)
		{
			return item.gradeSettings[CurrentGrade(item)].price;
		}
		return item.price;
	}

	public static TypePrice GetPriceType(BaseStoredItem item)
	{
		if (item.isIncremental && item.gradeSettings != null && item.gradeSettings.Length > 0)
		{
			return item.gradeSettings[CurrentGrade(item)].typePrice;
		}
		return item.typePrice;
	}

	public void BuyChooseProductItem()
	{
		if (chooseProductItem == null)
		{
			return;
		}
		if (BuyProductItem(chooseProductItem.baseStoredItem, GetPrice(chooseProductItem.baseStoredItem), GetPriceType(chooseProductItem.baseStoredItem)))
		{
			if (chooseProductItem.deistvAfterBuy == whatDoAfterBuy.Equip && chooseProductItem.shopItemType != ShopItemTypes.Pet)
			{
				Settings.equippedItems[(int)chooseProductItem.shopItemType] = chooseProductItem.idItems;
				ProtectedPrefs.SaveString("SlotNumber" + (int)chooseProductItem.shopItemType, chooseProductItem.idItems);
			}
			chooseProductItem.UpdateInfo();
			// The menu guide's steps that buy (3, 8).
			if (TutorialMenu.NumberCurentStep == 3 || TutorialMenu.NumberCurentStep == 8)
			{
				TutorialMenu.NumberCurentStep++;
			}
		}
	}

	/// <summary>
	/// Buys the item of the product or, when productItem is null, the stored item.
	/// </summary>
	public static void BuyProductItemWithId(ProductItem productItem, BaseStoredItem storedItem)
	{
		BaseStoredItem item = productItem != null ? productItem.baseStoredItem : storedItem;
		if (item == null)
		{
			return;
		}
		if (BuyProductItem(item, GetPrice(item), GetPriceType(item)) && productItem != null)
		{
			productItem.UpdateInfo();
		}
	}

	/// <summary>
	/// Raises the owned item to its next grade for that grade's price.
	/// </summary>
	public void UpgradeProductItemWithId(string idItem)
	{
		BaseStoredItem item = FindItem(idItem);
		if (item == null || item.gradeSettings == null)
		{
			return;
		}
		int nextGrade = ProtectedPrefs.LoadInt(idItem + "Grade") + 1;
		if (nextGrade >= item.gradeSettings.Length)
		{
			return;
		}
		if (!Pay(item.gradeSettings[nextGrade].price, item.gradeSettings[nextGrade].typePrice))
		{
			return;
		}
		ProtectedPrefs.SaveInt(idItem + "Grade", nextGrade);
		if (IndicatorsMoneyWindow.Instance != null)
		{
			IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
		}
		if (itemLoader != null)
		{
			itemLoader.Refresh();
		}
	}

	private static bool BuyProductItem(BaseStoredItem item, int price, TypePrice typePrice)
	{
		if (!Pay(price, typePrice))
		{
			return false;
		}
		if (item.isIncremental)
		{
			ProtectedPrefs.SaveInt(item.idItem + "Count", ProtectedPrefs.LoadInt(item.idItem + "Count") + 1);
		}
		else
		{
			ProtectedPrefs.SaveBool(item.idItem, true);
			ProtectedPrefs.SaveInt(item.idItem + "Grade", 0);
		}
		if (IndicatorsMoneyWindow.Instance != null)
		{
			IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
		}
		return true;
	}

	// Takes the price from the player's coins or crystals; with too little, offers the bank instead.
	private static bool Pay(int price, TypePrice typePrice)
	{
		if (typePrice == TypePrice.Coins)
		{
			if (Settings.CoinsCount < price)
			{
				ShowGoToBank();
				return false;
			}
			Settings.CoinsCount -= price;
		}
		else
		{
			if (Settings.CrystalCount < price)
			{
				ShowGoToBank();
				return false;
			}
			Settings.CrystalCount -= price;
		}
		return true;
	}

	private static void ShowGoToBank()
	{
		if (BankController.bank != null)
		{
			BankController.bank.ShowGoToBank();
		}
	}

	private static int CurrentGrade(BaseStoredItem item)
	{
		return Mathf.Clamp(ProtectedPrefs.LoadInt(item.idItem + "Grade"), 0, item.gradeSettings.Length - 1);
	}

	private static BaseStoredItem FindItem(string idItem)
	{
		if (chooseProductItem != null && chooseProductItem.idItems == idItem)
		{
			return chooseProductItem.baseStoredItem;
		}
		foreach (BaseStoredItem item in ShopPreloader.ItemsCatalogs)
		{
			if (item.idItem == idItem)
			{
				return item;
			}
		}
		return null;
	}
}
