using UnityEngine;

/// <summary>
/// Shows the stats the selected weapon would have at its next grade, with the buy or upgrade button
/// and price.
/// </summary>
public class WeaponUpgradeWidget : MonoBehaviour
{
	public static WeaponUpgradeWidget current;

	public UILabel weaponNameLabel;

	public UILabel damageLabel;

	public UILabel speedLabel;

	public UILabel mobilityLabel;

	public UILabel distanceLabel;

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

	private int playerLevel;

	private int upgradeIndex;

	private int maxPlayerGrade;

	private void Awake()
	{
		WeaponUpgradeWidget.current = this;
	}

	/// <summary>
	/// UpdateInfo(true) calls CheckBuyButtonState, which calls back with false; the false ends the
	/// recursion.
	/// </summary>
	private void OnEnable()
	{
		this.UpdateInfo(true);
	}

	private void OnDisable()
	{
		this.weaponNameLabel.text = string.Empty;
		this.damageLabel.text = string.Empty;
		this.speedLabel.text = string.Empty;
		this.mobilityLabel.text = string.Empty;
		this.distanceLabel.text = string.Empty;
		this.priceLabel.text = string.Empty;
	}

	private void Update()
	{
		if (WindowShopGun.currentWindowShopGun == null || WindowShopGun.currentWindowShopGun.chooseProductItem == null)
		{
			return;
		}
		if (this.panelBlockUpgrade.alpha > 0f)
		{
			// Fades the level-block notice at 0.25 alpha per second, so a full alpha of 1 is gone
			// in 4 seconds.
			this.panelBlockUpgrade.alpha -= Time.deltaTime * 0.25f;
		}
	}

	public void UpdateInfo(bool checkButton = true)
	{
		if (WindowShopGun.currentWindowShopGun == null || WindowShopGun.currentWindowShopGun.chooseProductItem == null)
		{
			return;
		}
		this.productItem = WindowShopGun.currentWindowShopGun.chooseProductItem;
		if (ProductItem.selectUpgradeItem == null)
		{
			return;
		}
		Weapon component = ProductItem.selectUpgradeItem.GetComponent<Weapon>();
		if (component == null)
		{
			return;
		}
		this.weaponNameLabel.text = this.productItem.titleName;
		int num = 0;
		int num2 = 0;
		// Stats are for the next grade: saved grade plus one, capped at the last index. With 4
		// grades and saved 3, it shows 3, not 4.
		int loadInt = ProtectedPrefs.LoadInt(ShopController.selectedProductItem.idItems + "Grade");
		int num3 = loadInt + 1;
		if (ShopController.VerificationBuyProductItem(ShopController.selectedProductItem, null))
		{
			// While the item still needs buying, grade 0 is shown.
			num3 = 0;
		}
		else if (num3 >= ShopController.selectedProductItem.baseStoredItem.gradeSettings.Length)
		{
			num3 = ShopController.selectedProductItem.baseStoredItem.gradeSettings.Length - 1;
		}
		// ArrowFire weapons carry their damage ability on the weapon itself; the others carry it
		// on the muzzle.
		if (component.ammoId == AmmoId.ArrowFire)
		{
			float valueKf = AbilityModification.GetValueKf(component.sourceAbility.arrConfigAbility[0], component.ammunitionConfig, num3);
			num = Mathf.RoundToInt((float)component.sourceAbility.arrConfigAbility[0].minValue * valueKf);
			num2 = Mathf.RoundToInt((float)component.sourceAbility.arrConfigAbility[0].maxValue * valueKf);
		}
		else
		{
			float valueKf2 = AbilityModification.GetValueKf(component.muzzle.sourceAbility.arrConfigAbility[0], component.ammunitionConfig, num3);
			num = Mathf.RoundToInt((float)component.muzzle.sourceAbility.arrConfigAbility[0].minValue * valueKf2);
			num2 = Mathf.RoundToInt((float)component.muzzle.sourceAbility.arrConfigAbility[0].maxValue * valueKf2);
		}
		this.damageLabel.text = "DAMAGE: " + num + "-" + num2;
		// Higher attackRate gives a lower number: 0.5 shows 40 and 2 shows 10.
		this.speedLabel.text = "SPEED: " + Mathf.RoundToInt(20f / component.attackRate).ToString();
		// bulletVelocity 3.2 shows 16.
		this.mobilityLabel.text = "MOBILITY: " + Mathf.RoundToInt(5f * component.bulletVelocity).ToString();
		this.distanceLabel.text = "DISTANCE: " + Mathf.RoundToInt(component.bulletDistance).ToString();
		if (checkButton)
		{
			this.CheckBuyButtonState();
		}
	}

	public void CheckBuyButtonState()
	{
		// Resets widget alpha to 1 and turns on the weapon platform each time the button state is
		// rebuilt.
		PlatformWeapon.current.gameObject.SetActive(true);
		base.GetComponent<UIWidget>().alpha = 1f;
		// playerLevel and maxPlayerGrade are cached here, and OnBtnBuyOrUpgrade reads them. This
		// method must run before a click.
		this.upgradeIndex = ProtectedPrefs.LoadInt(ShopController.selectedProductItem.idItems + "Grade");
		this.maxPlayerGrade = this.upgradeIndex + 1;
		if (this.maxPlayerGrade >= ShopController.selectedProductItem.baseStoredItem.gradeSettings.Length)
		{
			this.maxPlayerGrade = ShopController.selectedProductItem.baseStoredItem.gradeSettings.Length - 1;
		}
		this.playerLevel = GameUnitExp.GetLevelByExp(Settings.userInfo, ExpTableType.Player);
		if (ShopController.VerificationBuyProductItem(this.productItem, null))
		{
			this.buyOrUpgradeButton.gameObject.SetActive(true);
			this.buyOrUpgradeLabel.text = this.textBuy;
			this.priceLabel.text = this.productItem.price.ToString();
			this.coinPic.SetActive(this.productItem.typePrice == TypePrice.Coins);
			this.crystalPic.SetActive(this.productItem.typePrice == TypePrice.Crystal);
			if (this.playerLevel < ShopController.selectedProductItem.baseStoredItem.playerMinimumLevel)
			{
				// Gray is only a look and the button stays clickable, so OnBtnBuyOrUpgrade can
				// show the level notice.
				this.buyOrUpgradeButton.defaultColor = Settings.guiButtonPassivGray;
				this.buyOrUpgradeButton.hover = Settings.guiButtonPassivGray;
				this.buyOrUpgradeButton.pressed = Settings.guiButtonPassivGray;
			}
			else
			{
				this.buyOrUpgradeButton.defaultColor = Settings.guiButtonNormalColor;
				this.buyOrUpgradeButton.hover = Settings.guiButtonNormalColor;
				this.buyOrUpgradeButton.pressed = Settings.guiButtonNormalColor;
			}
		}
		else
		{
			this.buyOrUpgradeLabel.text = this.textUpgrade;
			// With 4 grades and saved grade 3, maxPlayerGrade caps at 3, equals upgradeIndex, and
			// the button hides. The check also hides it when an item has one grade.
			if (this.maxPlayerGrade > 0 && this.maxPlayerGrade > this.upgradeIndex)
			{
				this.priceLabel.text = ShopController.selectedProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].price.ToString();
				if (ShopController.selectedProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].typePrice == TypePrice.Coins)
				{
					this.coinPic.SetActive(true);
					this.crystalPic.SetActive(false);
				}
				else
				{
					this.coinPic.SetActive(false);
					this.crystalPic.SetActive(true);
				}
				this.buyOrUpgradeButton.gameObject.SetActive(true);
				if (ShopController.VerificationBuyProductItem(ShopController.selectedProductItem, null))
				{
					this.buyOrUpgradeButton.defaultColor = Settings.guiButtonPassivGray;
					this.buyOrUpgradeButton.hover = Settings.guiButtonPassivGray;
					this.buyOrUpgradeButton.pressed = Settings.guiButtonPassivGray;
				}
				else if (this.playerLevel < ShopController.selectedProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel)
				{
					this.buyOrUpgradeButton.defaultColor = Settings.guiButtonPassivGray;
					this.buyOrUpgradeButton.hover = Settings.guiButtonPassivGray;
					this.buyOrUpgradeButton.pressed = Settings.guiButtonPassivGray;
				}
				else
				{
					this.buyOrUpgradeButton.defaultColor = Settings.guiButtonNormalColor;
					this.buyOrUpgradeButton.hover = Settings.guiButtonNormalColor;
					this.buyOrUpgradeButton.pressed = Settings.guiButtonNormalColor;
				}
			}
			else
			{
				this.buyOrUpgradeButton.gameObject.SetActive(false);
				this.panelBlockUpgrade.alpha = 0f;
			}
		}
		// Passes false so stats refresh without re-entering this method.
		this.UpdateInfo(false);
	}

	public void OnBtnBuyOrUpgrade()
	{
		if (ShopController.VerificationBuyProductItem(ShopController.selectedProductItem, null))
		{
			// The buy needs the item's base minimum level; an upgrade needs the minimum level of
			// the next grade.
			if (this.playerLevel < ShopController.selectedProductItem.baseStoredItem.playerMinimumLevel)
			{
				this.labelBlockUpgrade.text = "Reach " + ShopController.selectedProductItem.baseStoredItem.playerMinimumLevel + " level to buy";
				// The notice shows at full alpha, and Update then fades it.
				this.panelBlockUpgrade.alpha = 1f;
				return;
			}
		}
		else if (this.playerLevel < ShopController.selectedProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel)
		{
			this.labelBlockUpgrade.text = "Reach " + ShopController.selectedProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel + " level to upgrade";
			this.panelBlockUpgrade.alpha = 1f;
			return;
		}
		if (ShopController.VerificationBuyProductItem(this.productItem, null))
		{
			ShopController.current.BuyChooseProductItem();
		}
		else
		{
			ShopController.current.UpgradeProductItemWithId(ShopController.selectedProductItem.idItems);
		}
		// Recompute prices and cached grades after the purchase has changed the saved grade.
		this.CheckBuyButtonState();
		WeaponWidget.current.UpdateInfo();
		ShopController.current.itemLoader.Refresh();
	}
}
