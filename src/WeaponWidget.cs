using UnityEngine;

/// <summary>
/// Shows stats of the weapon equipped in the current shop type's slot. It falls back to the shop's
/// chosen item when the slot is empty.
/// </summary>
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
		// Stats come from the Weapon under the player object, not from tempItem. Only its name and
		// grade come from tempItem.
		Weapon componentInChildren = MainMenuController.instance.ourPlayer.gameObject.GetComponentInChildren<Weapon>();
		if (componentInChildren == null || this.tempItem == null)
		{
			return;
		}
		this.weaponNameLabel.text = this.tempItem.titleName;
		int num = 0;
		int num2 = 0;
		int loadInt = ProtectedPrefs.LoadInt(this.tempItem.idItems + "Grade");
		// Unlike WeaponUpgradeWidget, this uses the saved grade itself, not the next one, capped
		// at the last index.
		int num3 = loadInt;
		if (ShopController.VerificationBuyProductItem(this.tempItem, null))
		{
			// An item that still needs buying shows grade 0.
			num3 = 0;
		}
		else if (num3 >= this.tempItem.baseStoredItem.gradeSettings.Length)
		{
			num3 = this.tempItem.baseStoredItem.gradeSettings.Length - 1;
		}
		if (componentInChildren.howUse != HowUseWeapon.SendProjectile)
		{
			float valueKf = AbilityModification.GetValueKf(componentInChildren.ability.arrConfigAbility[0], componentInChildren.indexAbilityLevel, num3);
			num = Mathf.RoundToInt((float)componentInChildren.ability.arrConfigAbility[0].minValue * valueKf);
			num2 = Mathf.RoundToInt((float)componentInChildren.ability.arrConfigAbility[0].maxValue * valueKf);
		}
		else
		{
			float valueKf2 = AbilityModification.GetValueKf(componentInChildren.weaponProjectilePref.ability.arrConfigAbility[0], componentInChildren.indexAbilityLevel, num3);
			num = Mathf.RoundToInt((float)componentInChildren.weaponProjectilePref.ability.arrConfigAbility[0].minValue * valueKf2);
			num2 = Mathf.RoundToInt((float)componentInChildren.weaponProjectilePref.ability.arrConfigAbility[0].maxValue * valueKf2);
		}
		this.damageLabel.text = "DAMAGE: " + num + "-" + num2;
		this.speedLabel.text = "SPEED: " + Mathf.RoundToInt(20f / componentInChildren.cooldown).ToString();
		this.mobilityLabel.text = "MOBILITY: " + Mathf.RoundToInt(5f * componentInChildren.speedProjectile).ToString();
		this.distanceLabel.text = "DISTANCE: " + Mathf.RoundToInt(componentInChildren.rangeProjectile).ToString();
		// Keeps the equip button in step with the slot just read.
		this.weaponSetButton.CheckSetButtonState();
	}
}
