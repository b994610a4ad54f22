/*
 * Level-up popup. OnShow writes the static levelDone, earnExp and earnedCoins into its labels and
 * plays the level-up sound, so those statics must be set before the window is shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUpWindow : BaseWindow
{
	public UILabel[] previousLvl;

	public UILabel exp;

	public UILabel coins;

	public static int levelDone;

	public static int earnExp;

	public static int earnedCoins;

	private List<BaseStoredItem> selectedCont = new List<BaseStoredItem>();

	public override void OnShow(object data)
	{
		for (int i = 0; i < previousLvl.Length; i++)
		{
			previousLvl[i].text = levelDone + " LVL";
		}
		exp.text = "+" + earnExp;
		coins.text = "+" + earnedCoins;
		AudioContainer.Instance.PlayLevelUpSound();
	}

	public void BtnContinue()
	{
		Hide();
	}

	/// <summary>
	/// Collects each catalog item that is unlocked at the current level and not yet marked owned,
	/// and passes each one to ShopController. BuyItem indexes this list in the same order.
	/// </summary>
	private void SelectProducts()
	{
		selectedCont.Clear();
		int levelByExp = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		foreach (BaseStoredItem item in ShopPreloader.ItemsCatalogs)
		{
			if (levelByExp >= item.playerMinimumLevel && !ProtectedPrefs.LoadBool(item.idItem))
			{
				ShopController.BuyProductItemWithId(null, item);
				selectedCont.Add(item);
			}
		}
	}

	public void BuyItem(int i)
	{
		ShopController.BuyProductItemWithId(null, selectedCont[i]);
	}
}
