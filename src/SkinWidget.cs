using UnityEngine;

/// <summary>
/// The shop's skin panel: the chosen skin's name and its BUY or EQUIP button.
/// </summary>
public class SkinWidget : MonoBehaviour
{
	public static SkinWidget instance;

	public UILabel skinNameLabel;

	public UIButton skinButton;

	public UILabel buttonTextLabel;

	private void Awake()
	{
		instance = this;
	}

	private void OnEnable()
	{
		UpdateInfo();
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void UpdateInfo()
	{
		ProductItem item = ShopController.chooseProductItem;
		if (item == null || item.shopItemType != ShopItemTypes.Skin)
		{
			return;
		}
		skinNameLabel.text = item.titleName;
		if (ShopController.VerificationBuyProductItem(item))
		{
			// A skin above the player's level stays locked, as PetSetButton keeps a locked pet.
			skinButton.isEnabled = !item.lockSign.activeSelf;
			buttonTextLabel.text = "BUY " + ShopController.GetPrice(item.baseStoredItem);
		}
		else
		{
			// Disabled while this skin is worn.
			skinButton.isEnabled = Settings.equippedItems[(int)ShopItemTypes.Skin] != item.idItems;
			buttonTextLabel.text = skinButton.isEnabled ? "EQUIP" : "EQUIPPED";
		}
	}

	public void OnBtnBuyOrEquip()
	{
		ProductItem item = ShopController.chooseProductItem;
		if (item == null || item.shopItemType != ShopItemTypes.Skin || !skinButton.isEnabled)
		{
			return;
		}
		if (ShopController.VerificationBuyProductItem(item))
		{
			ShopController.instance.BuyChooseProductItem();
		}
		else
		{
			Settings.equippedItems[(int)ShopItemTypes.Skin] = item.idItems;
			ProtectedPrefs.SaveString("SlotNumber" + (int)ShopItemTypes.Skin, item.idItems);
			MainMenuController.instance.ourPlayer.GetComponent<CharacterAnimation>().SetSkin(item.idItems);
		}
		ShopController.instance.itemLoader.Refresh();
		UpdateInfo();
	}
}
