/*
 * Shows the selected shop weapon's stats at its next grade and drives a single button that either
 * buys the weapon or buys its next upgrade. UpdateInfo fills the stat labels and, when asked,
 * calls CheckBuyButtonState. That method sets the label, price, currency icon and button colour,
 * then calls UpdateInfo(false) to refresh the stats without looping. CheckBuyButtonState also
 * caches the player level and target grade that OnBtnBuyOrUpgrade reads, so it must run before a
 * click is handled. A blocked click raises a warning panel that Update fades out.
 */
using UnityEngine;

public class WeaponUpgradeWidget : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; WeaponSetButton calls through it after equipping a weapon.
	/// </summary>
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

	/// <summary>
	/// The grade last saved under the item id plus "Grade". maxPlayerGrade is that value plus one,
	/// capped at the last gradeSettings index.
	/// </summary>
	private int upgradeIndex;

	private int maxPlayerGrade;

	private void Awake()
	{
		WeaponUpgradeWidget.current = this;
	}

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
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}
		// Fades the warning by 0.25 alpha per second, so a full-strength warning from
		// OnBtnBuyOrUpgrade disappears in about four seconds.
		if (this.panelBlockUpgrade.alpha > 0f)
		{
			this.panelBlockUpgrade.alpha -= Time.deltaTime * 0.25f;
		}
	}

	public void UpdateInfo(bool checkButton = true)
	{
		if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
		{
			return;
		}
		this.productItem = WindowShopGun.instance.chooseProductItem;
		if (ProductItem.instance == null)
		{
			return;
		}
		Weapon weapon = ProductItem.instance.GetComponent<Weapon>();
		if (weapon == null)
		{
			return;
		}
		this.weaponNameLabel.text = this.productItem.titleName;
		int minDamage = 0;
		int maxDamage = 0;
		// Stats are shown for the next grade, not the saved one. With three grade settings and a
		// saved grade of 2, the next grade of 3 is clamped back to 2. Items that still have to be
		// bought show grade 0.
		int nextGrade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade") + 1;
		if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem, null))
		{
			nextGrade = 0;
		}
		else if (nextGrade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
		{
			nextGrade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;
		}
		// Projectile weapons take their damage from the projectile prefab's first ability config;
		// all other weapons take it from their own.
		if (weapon.howUse != HowUseWeapon.SendProjectile)
		{
			float valueKf = AbilityModification.GetValueKf(weapon.ability.arrConfigAbility[0], weapon.indexAbilityLevel, nextGrade);
			minDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].minValue * valueKf);
			maxDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].maxValue * valueKf);
		}
		else
		{
			float valueKf = AbilityModification.GetValueKf(weapon.weaponProjectilePref.ability.arrConfigAbility[0], weapon.indexAbilityLevel, nextGrade);
			minDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].minValue * valueKf);
			maxDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].maxValue * valueKf);
		}
		this.damageLabel.text = "DAMAGE: " + minDamage + "-" + maxDamage;
		// Derived display values: a cooldown of 0.5 shows speed 40, and a speedProjectile of 1.2
		// shows mobility 6.
		this.speedLabel.text = "SPEED: " + Mathf.RoundToInt(20f / weapon.cooldown).ToString();
		this.mobilityLabel.text = "MOBILITY: " + Mathf.RoundToInt(5f * weapon.speedProjectile).ToString();
		this.distanceLabel.text = "DISTANCE: " + Mathf.RoundToInt(weapon.rangeProjectile).ToString();
		// CheckBuyButtonState ends by calling UpdateInfo(false); passing true from there would
		// recurse without end.
		if (checkButton)
		{
			this.CheckBuyButtonState();
		}
	}

	public void CheckBuyButtonState()
	{
		PlatformWeapon.instance.gameObject.SetActive(true);
		base.GetComponent<UIWidget>().alpha = 1f;
		this.upgradeIndex = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");
		this.maxPlayerGrade = this.upgradeIndex + 1;
		if (this.maxPlayerGrade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
		{
			this.maxPlayerGrade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;
		}
		this.playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		if (ShopController.VerificationBuyProductItem(this.productItem, null))
		{
			this.buyOrUpgradeButton.gameObject.SetActive(true);
			this.buyOrUpgradeLabel.text = this.textBuy;
			this.priceLabel.text = this.productItem.price.ToString();
			this.coinPic.SetActive(this.productItem.typePrice == TypePrice.Coins);
			this.crystalPic.SetActive(this.productItem.typePrice == TypePrice.Crystal);
			// A level below the minimum only greys the button. The click still reaches
			// OnBtnBuyOrUpgrade, which shows the level warning instead of buying.
			if (this.playerLevel < ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel)
			{
				this.buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
				this.buyOrUpgradeButton.hover = Settings.disabledButtonColor;
				this.buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
			}
			else
			{
				this.buyOrUpgradeButton.defaultColor = Settings.enabledButtonColor;
				this.buyOrUpgradeButton.hover = Settings.enabledButtonColor;
				this.buyOrUpgradeButton.pressed = Settings.enabledButtonColor;
			}
		}
		else
		{
			this.buyOrUpgradeLabel.text = this.textUpgrade;
			// Upgrade is offered only while a higher grade exists. With three grade settings and a
			// saved grade of 2, maxPlayerGrade is also 2, so the button is hidden; with a single
			// grade setting, maxPlayerGrade is 0 and the button is hidden too.
			if (this.maxPlayerGrade > 0 && this.maxPlayerGrade > this.upgradeIndex)
			{
				this.priceLabel.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].price.ToString();
				if (ShopController.chooseProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].typePrice == TypePrice.Coins)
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
				if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem, null))
				{
					this.buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
					this.buyOrUpgradeButton.hover = Settings.disabledButtonColor;
					this.buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
				}
				else if (this.playerLevel < ShopController.chooseProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel)
				{
					this.buyOrUpgradeButton.defaultColor = Settings.disabledButtonColor;
					this.buyOrUpgradeButton.hover = Settings.disabledButtonColor;
					this.buyOrUpgradeButton.pressed = Settings.disabledButtonColor;
				}
				else
				{
					this.buyOrUpgradeButton.defaultColor = Settings.enabledButtonColor;
					this.buyOrUpgradeButton.hover = Settings.enabledButtonColor;
					this.buyOrUpgradeButton.pressed = Settings.enabledButtonColor;
				}
			}
			else
			{
				this.buyOrUpgradeButton.gameObject.SetActive(false);
				// Hiding the button also clears any warning that is still fading.
				this.panelBlockUpgrade.alpha = 0f;
			}
		}
		this.UpdateInfo(false);
	}

	public void OnBtnBuyOrUpgrade()
	{
		if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem, null))
		{
			// Level checks come first: a blocked buy or upgrade sets the warning text and full
			// alpha, which Update then fades.
			if (this.playerLevel < ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel)
			{
				this.labelBlockUpgrade.text = "Reach " + ShopController.chooseProductItem.baseStoredItem.playerMinimumLevel + " level to buy";
				this.panelBlockUpgrade.alpha = 1f;
				return;
			}
		}
		else if (this.playerLevel < ShopController.chooseProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel)
		{
			this.labelBlockUpgrade.text = "Reach " + ShopController.chooseProductItem.baseStoredItem.gradeSettings[this.maxPlayerGrade].playerMinimumLevel + " level to upgrade";
			this.panelBlockUpgrade.alpha = 1f;
			return;
		}
		// After the purchase or upgrade, the button state, the equipped-weapon widget and the item
		// list are refreshed so prices and grades reflect the newly saved grade.
		if (ShopController.VerificationBuyProductItem(this.productItem, null))
		{
			ShopController.instance.BuyChooseProductItem();
		}
		else
		{
			ShopController.instance.UpgradeProductItemWithId(ShopController.chooseProductItem.idItems);
		}
		this.CheckBuyButtonState();
		WeaponWidget.current.UpdateInfo();
		ShopController.instance.itemLoader.Refresh();
	}
}
