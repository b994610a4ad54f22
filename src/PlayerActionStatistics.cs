/*
 * Sends shop, currency-purchase and level-up analytics, and each event goes out twice with the
 * same name and parameters: once to DevToDevSDK and once to FlurryAndroid. BuyCurrency keeps a
 * running spend total in ProtectedPrefs and turns it into a payer tier stored under
 * "StatisticDonateLevel". BuyItem and LevelUp read that tier back to choose event names and keys.
 * The player level from GameUnitExp splits events into a below-10 band and a 10-and-above band.
 * All methods are static and share no state apart from those two stored values.
 */
using System;
using System.Collections.Generic;

public class PlayerActionStatistics
{
	/// <summary>
	/// Appended to the uppercased category key when BuyItem is told this is the first purchase, so
	/// a catName of "Pets" would give the key "PETS (UP)".
	/// </summary>
	public const string FIRST_PAY = " (UP)";

	public const string PAYED = " (payed)";

	public const string PAYED_10 = " (payed 10)";

	public const string NON_PAYED = " (non payed)";

	/// <summary>
	/// Level-band suffixes: any level below 10 takes the first one, and every level of 10 or more
	/// takes the second, whatever its actual value.
	/// </summary>
	public const string FROM_ZERO_TO_NINE = " (0-9)";

	public const string FROM_TEN_TO_FIFTEEN = " (10-15)";

	public static void BuyItem(string price, ShopItemTypes currentType, bool firstBuy)
	{
		// Only pets and the three weapon categories are reported; any other item type returns
		// before anything is loaded or sent.
		if (currentType != ShopItemTypes.Pet && currentType != ShopItemTypes.WeaponMelee && currentType != ShopItemTypes.WeaponRange && currentType != ShopItemTypes.WeaponPremium)
		{
			return;
		}
		int donateLevel = ProtectedPrefs.LoadInt("StatisticDonateLevel");
		int levelByExp = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		DevToDevCustomEventParams devToDevCustomEventParams = new DevToDevCustomEventParams();
		if (!firstBuy)
		{
			// The category index is the enum's integer value, so shopCategorySettings must be
			// ordered to match ShopItemTypes.
			dictionary.Add(BaseStoredItem.shopCategorySettings[(int)currentType].catName.ToUpper(), price);
			devToDevCustomEventParams.Put(BaseStoredItem.shopCategorySettings[(int)currentType].catName.ToUpper(), price);
		}
		else
		{
			dictionary.Add(BaseStoredItem.shopCategorySettings[(int)currentType].catName.ToUpper() + FIRST_PAY, price);
			devToDevCustomEventParams.Put(BaseStoredItem.shopCategorySettings[(int)currentType].catName.ToUpper() + FIRST_PAY, price);
		}
		Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
		Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
		DevToDevCustomEventParams devToDevCustomEventParams2 = new DevToDevCustomEventParams();
		DevToDevCustomEventParams devToDevCustomEventParams3 = new DevToDevCustomEventParams();
		// Only one of the two level collections gets the entry. The other stays empty and is never
		// sent, because the same level test picks the filled one again at the send calls below.
		if (levelByExp < 10)
		{
			dictionary2.Add("Level" + levelByExp, price);
			devToDevCustomEventParams2.Put("Level" + levelByExp, price);
		}
		else
		{
			dictionary3.Add("Level" + levelByExp, price);
			devToDevCustomEventParams3.Put("Level" + levelByExp, price);
		}
		string eventName = "Shop Purchases (total)";
		string text = "Shop Purchases";
		string str;
		// A tier of 0 or any negative value maps to non payed, 1 maps to payed, and 2 or more maps
		// to payed 10. BuyCurrency only ever stores 1 or 2.
		if (donateLevel > 0)
		{
			if (donateLevel == 1)
			{
				str = PAYED;
			}
			else
			{
				str = PAYED_10;
			}
		}
		else
		{
			str = NON_PAYED;
		}
		string eventName2 = text + str;
		string text2 = "Shop Purchases on level";
		string str2;
		if (levelByExp < 10)
		{
			str2 = FROM_ZERO_TO_NINE;
		}
		else
		{
			str2 = FROM_TEN_TO_FIFTEEN;
		}
		string text3 = text2 + str2;
		// For a tier-1 buyer at level 5, text2 becomes "Shop Purchases on level (0-9) (total)" and
		// text4 below becomes "Shop Purchases on level (0-9) (payed)".
		text2 = text3 + " (total)";
		string text4 = "Shop Purchases on level";
		string str3;
		if (levelByExp < 10)
		{
			str3 = FROM_ZERO_TO_NINE;
		}
		else
		{
			str3 = FROM_TEN_TO_FIFTEEN;
		}
		text4 += str3;
		string str4;
		if (donateLevel > 0)
		{
			if (donateLevel == 1)
			{
				str4 = PAYED;
			}
			else
			{
				str4 = PAYED_10;
			}
		}
		else
		{
			str4 = NON_PAYED;
		}
		text4 += str4;
		// Each purchase sends four events: the category price under the total name and under the
		// payer-tier name, then the level price under the level-band total name and under the
		// band-plus-tier name.
		DevToDevSDK.CustomEvent(eventName, devToDevCustomEventParams);
		DevToDevSDK.CustomEvent(eventName2, devToDevCustomEventParams);
		DevToDevSDK.CustomEvent(text2, (levelByExp >= 10) ? devToDevCustomEventParams3 : devToDevCustomEventParams2);
		DevToDevSDK.CustomEvent(text4, (levelByExp >= 10) ? devToDevCustomEventParams3 : devToDevCustomEventParams2);
		FlurryAndroid.logEvent(eventName, dictionary, true);
		FlurryAndroid.logEvent(eventName2, dictionary, true);
		FlurryAndroid.logEvent(text2, (levelByExp >= 10) ? dictionary3 : dictionary2, true);
		FlurryAndroid.logEvent(text4, (levelByExp >= 10) ? dictionary3 : dictionary2, true);
	}

	public static void BuyCurrency(string defaultDonateMessage, float price)
	{
		// The sum is updated and saved before any event is built, so the tier stored here already
		// counts this payment. For example, a stored 5.0 plus a price of 4.99 gives 9.99, which
		// reaches 9.5 and sets tier 2.
		float donateSum = ProtectedPrefs.LoadFloat("StatisticDonateSum");
		donateSum += price;
		ProtectedPrefs.SaveFloat("StatisticDonateSum", donateSum);
		if (donateSum >= 9.5f)
		{
			// Every call stores at least tier 1, so a single payment of any amount, even zero,
			// marks the player as paying.
			ProtectedPrefs.SaveInt("StatisticDonateLevel", 2);
		}
		else
		{
			ProtectedPrefs.SaveInt("StatisticDonateLevel", 1);
		}
		int levelByExp = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
		DevToDevCustomEventParams devToDevCustomEventParams = new DevToDevCustomEventParams();
		DevToDevCustomEventParams devToDevCustomEventParams2 = new DevToDevCustomEventParams();
		if (levelByExp < 10)
		{
			dictionary.Add("Level" + levelByExp, defaultDonateMessage);
			devToDevCustomEventParams.Put("Level" + levelByExp, defaultDonateMessage);
		}
		else
		{
			dictionary2.Add("Level" + levelByExp, defaultDonateMessage);
			devToDevCustomEventParams2.Put("Level" + levelByExp, defaultDonateMessage);
		}
		Dictionary<string, string> dictionary3 = new Dictionary<string, string>();
		Dictionary<string, string> dictionary4 = new Dictionary<string, string>();
		DevToDevCustomEventParams devToDevCustomEventParams3 = new DevToDevCustomEventParams();
		DevToDevCustomEventParams devToDevCustomEventParams4 = new DevToDevCustomEventParams();
		// Both action collections use the key "Action x3" while that event is active and "None"
		// otherwise. The by-items event carries the donate message, and the by-levels event
		// carries the level text.
		if (EventX3Manager.Instance.isActive)
		{
			dictionary3.Add("Action x3", defaultDonateMessage);
			devToDevCustomEventParams3.Put("Action x3", defaultDonateMessage);
			dictionary4.Add("Action x3", "Level" + levelByExp);
			devToDevCustomEventParams4.Put("Action x3", "Level" + levelByExp);
		}
		else
		{
			dictionary3.Add("None", defaultDonateMessage);
			devToDevCustomEventParams3.Put("None", defaultDonateMessage);
			dictionary4.Add("None", "Level" + levelByExp);
			devToDevCustomEventParams4.Put("None", "Level" + levelByExp);
		}
		string text = "Currency payment on level";
		string str;
		if (levelByExp < 10)
		{
			str = FROM_ZERO_TO_NINE;
		}
		else
		{
			str = FROM_TEN_TO_FIFTEEN;
		}
		string text2 = text + str;
		string eventName = "Currency payment during action by items";
		string eventName2 = "Currency payment during action by levels";
		DevToDevSDK.CustomEvent(text2, (levelByExp >= 10) ? devToDevCustomEventParams2 : devToDevCustomEventParams);
		DevToDevSDK.CustomEvent(eventName, devToDevCustomEventParams3);
		DevToDevSDK.CustomEvent(eventName2, devToDevCustomEventParams4);
		FlurryAndroid.logEvent(text2, (levelByExp >= 10) ? dictionary2 : dictionary, true);
		FlurryAndroid.logEvent(eventName, dictionary3, true);
		FlurryAndroid.logEvent(eventName2, dictionary4, true);
	}

	public static void LevelUp()
	{
		int levelByExp = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		int donateLevel = ProtectedPrefs.LoadInt("StatisticDonateLevel");
		// The level text, such as "Level7", is the value under every key; the keys are "total"
		// plus exactly one tier key.
		string value = "Level" + levelByExp;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		DevToDevCustomEventParams devToDevCustomEventParams = new DevToDevCustomEventParams();
		dictionary.Add("total", value);
		devToDevCustomEventParams.Put("total", value);
		// Unlike BuyItem, a negative tier falls through to the last branch and is counted as
		// "paying 10".
		if (donateLevel == 0)
		{
			dictionary.Add("non-paying", value);
			devToDevCustomEventParams.Put("non-paying", value);
		}
		else if (donateLevel == 1)
		{
			dictionary.Add("paying", value);
			devToDevCustomEventParams.Put("paying", value);
		}
		else
		{
			dictionary.Add("paying 10", value);
			devToDevCustomEventParams.Put("paying 10", value);
		}
		string eventName = "Players on level";
		DevToDevSDK.CustomEvent(eventName, devToDevCustomEventParams);
		FlurryAndroid.logEvent(eventName, dictionary, true);
	}
}
