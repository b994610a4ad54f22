/*
 * Shows or hides the shop's equip button for the selected weapon. On click it equips the weapon,
 * stores the slot under a "SlotNumber" key, rebuilds the player's weapon and refreshes both weapon
 * widgets and the item list.
 */
using UnityEngine;

/// <summary>
/// Equip button for the shop's selected weapon; it writes the choice into the per-type slot of
/// Settings.equippedItems.
/// </summary>
public class WeaponSetButton : MonoBehaviour
{
	public UIButton setButton;

	public UILabel label;

	public string equipText;

	public string equippedText;

	public void CheckSetButtonState()
	{
		// The button is shown only when the verification check is false. When the check is true,
		// which is the case where WeaponUpgradeWidget offers to buy, the button is hidden and
		// blanked. A shown button is disabled, with the label equippedText, if the slot already
		// holds this item.
		if (!ShopController.VerificationBuyProductItem(ShopController.chooseProductItem, null))
		{
			this.setButton.gameObject.SetActive(true);
			this.setButton.isEnabled = (Settings.equippedItems[(int)ShopController.chooseProductItem.shopItemType] != ShopController.chooseProductItem.idItems);
			this.label.text = ((!this.setButton.isEnabled) ? this.equippedText : this.equipText);
		}
		else
		{
			this.setButton.gameObject.SetActive(false);
			this.label.text = string.Empty;
			this.setButton.isEnabled = false;
		}
	}

	public void OnClick()
	{
		if (!this.setButton.isEnabled || (ShopController.chooseProductItem.shopItemType != ShopItemTypes.WeaponMelee && ShopController.chooseProductItem.shopItemType != ShopItemTypes.WeaponRange && ShopController.chooseProductItem.shopItemType != ShopItemTypes.WeaponPremium))
		{
			return;
		}
		// The slot is written before WeaponWidget.UpdateInfo, which looks up the equipped id, and
		// before CheckSetButtonState, which then finds the item equipped and disables the button.
		Settings.equippedItems[(int)ShopController.chooseProductItem.shopItemType] = ShopController.chooseProductItem.idItems;
		ProtectedPrefs.SaveString("SlotNumber" + (int)ShopController.chooseProductItem.shopItemType, ShopController.chooseProductItem.idItems);
		MainMenuController.instance.ourPlayer.GetComponent<WeaponPlayer>().CreateWeapon(ShopController.chooseProductItem.idItems, ShopController.chooseProductItem.shopItemType);
		WeaponWidget.current.UpdateInfo();
		WeaponUpgradeWidget.current.UpdateInfo(true);
		this.CheckSetButtonState();
		ShopController.instance.itemLoader.Refresh();
	}
}
