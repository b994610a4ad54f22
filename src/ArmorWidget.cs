/*
 * Shows the armour equipped in the shop's active slot, or the chosen item when that slot is empty,
 * with its points at the saved grade and an equip button. UpdateInfo finds the item, fills the
 * labels and calls CheckSetButtonState. OnBtnEquip saves the chosen item as equipped and refreshes
 * the item list and this widget. It then dresses the menu character at the grade that UpdateInfo
 * read.
 */
using UnityEngine;

public class ArmorWidget : MonoBehaviour
{
	public static ArmorWidget instance;

	public UILabel armorNameLabel;

	public UILabel descriptionLabel;

	public UIButton armorSetButton;

	public UILabel buttonTextLabel;

	private ProductItem armorItem;

	private int grade;

	private void Start()
	{
		instance = this;
	}

	private void OnEnable()
	{
		UpdateInfo();
	}

	private void OnDisable()
	{
		armorNameLabel.text = string.Empty;
		descriptionLabel.text = string.Empty;
		// With nothing equipped, the menu character's armour is cleared when the widget closes, so
		// no unequipped piece stays on it.
		if (string.IsNullOrEmpty(Settings.equippedItems[(int)ShopItemTypes.Armor]))
		{
			CharacterAnimation characterAnimation = MainMenuController.instance.ourPlayer.GetComponent<CharacterAnimation>();
			characterAnimation.SetArmor(null, 0);
		}
	}

	private void Update()
	{
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}
	}

	public void UpdateInfo()
	{
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}

		if (!string.IsNullOrEmpty(Settings.equippedItems[(int)ShopController.instance.currentShopItemType]))
		{
			// Linear search of the loaded list by id; if no entry matches, armorItem keeps the
			// value from an earlier call.
			int i = 0;
			for (; i < ShopController.instance.itemLoader.productItemlist.Count; i++)
			{
				if (ShopController.instance.itemLoader.productItemlist[i].idItems == Settings.equippedItems[(int)ShopController.instance.currentShopItemType])
				{
					armorItem = ShopController.instance.itemLoader.productItemlist[i];
					break;
				}
			}
		}
		else
		{
			armorItem = WindowShopGun.instance.chooseProductItem;
		}

		if (armorItem == null)
		{
			return;
		}

		// Grade is read for the shown armorItem, so the equipped piece shows its own points.
		grade = ProtectedPrefs.LoadInt(armorItem.idItems + "Grade");
		Armor armor = armorItem.baseStoredItem.instance.GetComponent<Armor>();
		if (armor == null)
		{
			return;
		}

		// Uses the saved grade itself, not the next grade as ArmorUpgradeWidget does.
		int points = Mathf.RoundToInt(armor.armorPoints * Mathf.Pow(armor.upgradeMultiple, grade));
		armorNameLabel.text = armorItem.titleName;
		descriptionLabel.text = "Gives you " + points + " Armor";
		CheckSetButtonState();
	}

	public void CheckSetButtonState()
	{
		if (!ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
		{
			armorSetButton.gameObject.SetActive(true);
			// Enabled only when the chosen item is not already in its slot; otherwise the label
			// reads EQUIPPED.
			armorSetButton.isEnabled = Settings.equippedItems[(int)ShopController.chooseProductItem.shopItemType] != ShopController.chooseProductItem.idItems;
			buttonTextLabel.text = !armorSetButton.isEnabled ? "EQUIPPED" : "EQUIP";
		}
		else
		{
			armorSetButton.gameObject.SetActive(false);
			buttonTextLabel.text = string.Empty;
			armorSetButton.isEnabled = false;
		}
	}

	public void OnBtnEquip()
	{
		// Ignores clicks while the button is disabled or when the chosen item is not armour.
		if (!armorSetButton.isEnabled || ShopController.chooseProductItem.shopItemType != ShopItemTypes.Armor)
		{
			return;
		}

		// Settings is updated before Refresh and UpdateInfo so both see the new equipped id. The
		// id is persisted under "SlotNumber" followed by the slot's enum value.
		Settings.equippedItems[(int)ShopController.chooseProductItem.shopItemType] = ShopController.chooseProductItem.idItems;
		ProtectedPrefs.SaveString("SlotNumber" + (int)ShopController.chooseProductItem.shopItemType, ShopController.chooseProductItem.idItems);
		ShopController.instance.itemLoader.Refresh();
		// UpdateInfo also reloads grade, which the SetArmor call below uses.
		UpdateInfo();
		CharacterAnimation characterAnimation = MainMenuController.instance.ourPlayer.GetComponent<CharacterAnimation>();
		characterAnimation.SetArmor(null, 0);
		characterAnimation.SetArmor(ShopController.chooseProductItem.idItems, grade);
	}
}
