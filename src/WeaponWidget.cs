/*
 * Shows the stats of the weapon equipped in the current shop category, falling back to the shop's
 * selected item when that slot is empty, and then updates the equip button. Unlike
 * WeaponUpgradeWidget, it uses the saved grade itself rather than the next one. It also takes the
 * weapon component from the player's children.
 */
using UnityEngine;

public class WeaponWidget : MonoBehaviour
{
	public static WeaponWidget current;

	public UILabel weaponNameLabel;

	public UILabel damageLabel;

	public UILabel speedLabel;

	public UILabel mobilityLabel;

	public UILabel distanceLabel;

	public WeaponSetButton weaponSetButton;

	private ProductItem tempItem;

	private void Start()
	{
		// Assigned in Start, so WeaponWidget.current stays null until this component has started.
		WeaponWidget.current = this;
	}

	private void OnEnable()
	{
		this.UpdateInfo();
	}

	private void OnDisable()
	{
		this.weaponNameLabel.text = string.Empty;
		this.damageLabel.text = string.Empty;
		this.speedLabel.text = string.Empty;
		this.mobilityLabel.text = string.Empty;
		this.distanceLabel.text = string.Empty;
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
			// A linear search of the loaded items by id uses the first match. If nothing matches,
			// tempItem keeps whatever it held from an earlier call.
			for (int i = 0; i < ShopController.instance.itemLoader.productItemlist.Count; i++)
			{
				if (ShopController.instance.itemLoader.productItemlist[i].idItems == Settings.equippedItems[(int)ShopController.instance.currentShopItemType])
				{
					this.tempItem = ShopController.instance.itemLoader.productItemlist[i];
					break;
				}
			}
		}
		else
		{
			this.tempItem = WindowShopGun.instance.chooseProductItem;
		}
		Weapon weapon = MainMenuController.instance.ourPlayer.gameObject.GetComponentInChildren<Weapon>();
		if (weapon == null || this.tempItem == null)
		{
			return;
		}
		this.weaponNameLabel.text = this.tempItem.titleName;
		int minDamage = 0;
		int maxDamage = 0;
		// The saved grade is clamped to the last gradeSettings index; items that still have to be
		// bought show grade 0, as in WeaponUpgradeWidget's buy case.
		int grade = ProtectedPrefs.LoadInt(this.tempItem.idItems + "Grade");
		if (ShopController.VerificationBuyProductItem(this.tempItem, null))
		{
			grade = 0;
		}
		else if (grade >= this.tempItem.baseStoredItem.gradeSettings.Length)
		{
			grade = this.tempItem.baseStoredItem.gradeSettings.Length - 1;
		}
		if (weapon.howUse != HowUseWeapon.SendProjectile)
		{
			float valueKf = AbilityModification.GetValueKf(weapon.ability.arrConfigAbility[0], weapon.indexAbilityLevel, grade);
			minDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].minValue * valueKf);
			maxDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].maxValue * valueKf);
		}
		else
		{
			float valueKf = AbilityModification.GetValueKf(weapon.weaponProjectilePref.ability.arrConfigAbility[0], weapon.indexAbilityLevel, grade);
			minDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].minValue * valueKf);
			maxDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].maxValue * valueKf);
		}
		this.damageLabel.text = "DAMAGE: " + minDamage + "-" + maxDamage;
		this.speedLabel.text = "SPEED: " + Mathf.RoundToInt(20f / weapon.cooldown).ToString();
		this.mobilityLabel.text = "MOBILITY: " + Mathf.RoundToInt(5f * weapon.speedProjectile).ToString();
		this.distanceLabel.text = "DISTANCE: " + Mathf.RoundToInt(weapon.rangeProjectile).ToString();
		// The equip button is refreshed last, after the labels, so it reflects the current
		// equipped slot.
		this.weaponSetButton.CheckSetButtonState();
	}
}
