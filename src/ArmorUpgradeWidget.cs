/*
 * Shows the chosen armour's name, its armour points at the next grade, and a buy or upgrade button
 * with its price and currency icon. UpdateInfo fills the labels from WindowShopGun's chosen item
 * and, unless told not to, calls CheckBuyButtonState. CheckBuyButtonState sets up the button and
 * then calls UpdateInfo(false), so the two never loop. CheckBuyButtonState also stores the
 * playerLevel and nextGrade that OnBtnBuyOrUpgrade relies on, and Update fades out the warning
 * panel that a failed level check raises.
 */
using UnityEngine;

public class ArmorUpgradeWidget : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the most recently woken widget.
	/// </summary>
	public static ArmorUpgradeWidget instance;

	public UILabel armorNameLabel;

	public UILabel descriptionLabel;

	public UILabel priceLabel;

	public UILabel buyOrUpgradeLabel;

	public UIButton buyOrUpgradeButton;

	public GameObject coinPic;

	public GameObject crystalPic;

	public UILabel labelBlockUpgrade;

	public UIPanel panelBlockUpgrade;

	public string textBuy;

	public string textUpgrade;

	private ProductItem productItem;

	/// <summary>
	/// Filled by CheckBuyButtonState and read by OnBtnBuyOrUpgrade, so a click uses the level from
	/// the last button refresh.
	/// </summary>
	private int playerLevel;

	private int currentGrade;

	/// <summary>
	/// currentGrade plus one, clamped to the last gradeSettings index, so it equals currentGrade
	/// once the top grade is reached.
	/// </summary>
	private int nextGrade;

	private void Awake()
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
		priceLabel.text = string.Empty;
	}

	private void Update()
	{
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}

		// Fades the level warning at 0.25 alpha per second, so a panel raised to 1 by
		// OnBtnBuyOrUpgrade is gone after four seconds.
		if (panelBlockUpgrade.alpha > 0)
		{
			panelBlockUpgrade.alpha -= Time.deltaTime * 0.25f;
		}
	}

	public void UpdateInfo(bool checkButtons = true)
	{
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}

		productItem = WindowShopGun.instance.chooseProductItem;
		if (productItem.baseStoredItem.instance == null || ProductItem.instance == null)
		{
			return;
		}

		// The grade is read for ShopController.chooseProductItem while the labels use
		// WindowShopGun's chosen item, so both must refer to the same product.
		currentGrade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");
		nextGrade = currentGrade + 1;
		// Example: with three gradeSettings and a saved grade of 2, nextGrade becomes 3 and is
		// clamped back to 2.
		if (nextGrade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
		{
			nextGrade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;
		}

		Armor armor = productItem.baseStoredItem.instance.GetComponent<Armor>();
		if (armor == null)
		{
			return;
		}

		// Points at the next grade: armorPoints 10, upgradeMultiple 1.2 and nextGrade 2 give 10 ×
		// 1.44 = 14.4, which rounds to 14.
		int points = Mathf.RoundToInt(armor.armorPoints * Mathf.Pow(armor.upgradeMultiple, nextGrade));
		armorNameLabel.text = productItem.titleName;
		descriptionLabel.text = "Gives you " + points + " Armor";
		// CheckBuyButtonState passes false here, which stops the two methods from calling each
		// other endlessly.
		if (checkButtons)
		{
			CheckBuyButtonState();
		}
	}

	public void CheckBuyButtonState()
	{
		PlatformWeapon.instance.gameObject.SetActive(true);
		GetComponent<UIWidget>().alpha = 1;
		currentGrade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");
		nextGrade = currentGrade + 1;
		if (nextGrade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
		{
			nextGrade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;
		}

		// Cached so that OnBtnBuyOrUpgrade can compare it with the minimum levels without
		// recomputing it.
		playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		// When the buy verification passes, the button offers a purchase at the product's own
		// price. A level below playerMinimumLevel only greys the button; the click handler
		// enforces the block.
		if (ShopController.VerificationBuyProductItem(productItem))
		{
			buyOrUpgradeButton.gameObject.SetActive(true);
			buyOrUpgradeLabel.text = textBuy;
			priceLabel.text = productItem.price.ToString();
			coinPic.SetActive(productItem.typePrice == TypePrice.Coins);
			crystalPic.SetActive(productItem.typePrice == TypePrice.Crystal);
			if (playerLevel < ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel)
			{
				buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
				buyOrUpgradeButton.hover = Settings.disabledButtonColor;
				buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
			}
			else
			{
				buyOrUpgradeButton.defaultColor = Settings.enabledButtonColor;
				buyOrUpgradeButton.hover = Settings.enabledButtonColor;
				buyOrUpgradeButton.pressed = Settings.enabledButtonColor;
			}
		}
		else
		{
			buyOrUpgradeLabel.text = textUpgrade;
			// At the top grade the clamp leaves nextGrade equal to currentGrade, and with a single
			// grade it stays 0. In both cases the button is hidden and any warning panel is
			// cleared.
			if (nextGrade > 0 && nextGrade > currentGrade)
			{
				priceLabel.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[nextGrade].price.ToString();
				if (ShopController.chooseProductItem.baseStoredItem.gradeSettings[nextGrade].typePrice == TypePrice.Coins)
				{
					coinPic.SetActive(true);
					crystalPic.SetActive(false);
				}
				else
				{
					coinPic.SetActive(false);
					crystalPic.SetActive(true);
				}

				buyOrUpgradeButton.gameObject.SetActive(true);
				if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
				{
					buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
					buyOrUpgradeButton.hover = Settings.disabledButtonColor;
					buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
				}
				else if (playerLevel < ShopController.chooseProductItem.baseStoredItem.gradeSettings[nextGrade].playerMinimumLevel)
				{
					buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
					buyOrUpgradeButton.hover = Settings.disabledButtonColor;
					buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
				}
				else
				{
					buyOrUpgradeButton.defaultColor = Settings.enabledButtonColor;
					buyOrUpgradeButton.hover = Settings.enabledButtonColor;
					buyOrUpgradeButton.pressed = Settings.enabledButtonColor;
				}
			}
			else
			{
				buyOrUpgradeButton.gameObject.SetActive(false);
				panelBlockUpgrade.alpha = 0;
			}
		}

		UpdateInfo(false);
	}

	public void OnBtnBuyOrUpgrade()
	{
		// Buying checks the item's base minimum level and upgrading checks the next grade's
		// minimum. A failure shows the warning at full alpha for Update to fade, then returns
		// before any purchase.
		if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
		{
			if (playerLevel < ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel)
			{
				labelBlockUpgrade.text = "Reach " + ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel + " level to buy";
				panelBlockUpgrade.alpha = 1;
				return;
			}
		}
		else if (playerLevel < ShopController.chooseProductItem.baseStoredItem.gradeSettings[nextGrade].playerMinimumLevel)
		{
			labelBlockUpgrade.text = "Reach " + ShopController.chooseProductItem.baseStoredItem.gradeSettings[nextGrade].playerMinimumLevel + " level to upgrade";
			panelBlockUpgrade.alpha = 1;
			return;
		}

		// productItem is the item cached by UpdateInfo, so buy versus upgrade is decided the same
		// way the button label was chosen.
		if (ShopController.VerificationBuyProductItem(productItem))
		{
			ShopController.instance.BuyChooseProductItem();
		}
		else
		{
			ShopController.instance.UpgradeProductItemWithId(ShopController.chooseProductItem.idItems);
		}

		// Refreshes this widget and the equipped-armour widget so that the labels, price and
		// button reflect the purchase.
		CheckBuyButtonState();
		ArmorWidget.instance.UpdateInfo();
		// Only equipped armour needs the menu character refreshed after a purchase.
		if (ShopController.chooseProductItem.idItems != Settings.equippedItems[(int)ShopItemTypes.Armor])
		{
			return;
		}

		CharacterAnimation characterAnimation = MainMenuController.instance.ourPlayer.GetComponent<CharacterAnimation>();
		// Armor is cleared before the new grade is applied so the character model is rebuilt;
		// CheckBuyButtonState has read the saved grade into currentGrade.
		characterAnimation.SetArmor(null, 0);
		characterAnimation.SetArmor(ShopController.chooseProductItem.idItems, currentGrade);
		ShopController.instance.itemLoader.Refresh();
	}
}
