/*
 * Shows a preview of the chosen pet at its next upgrade grade and handles the upgrade button.
 * UpdateInfo works out the next grade from the grade stored in ProtectedPrefs and fills the name,
 * health, mobility, damage, price and currency labels. It caches grade_next and player_now_level
 * for OnBtnUpgrade. Update redraws whenever the shop selection changes and fades the block-message
 * panel. After a successful upgrade, OnBtnUpgrade refreshes PetManager, this widget and PetWidget
 * in that order.
 */
using UnityEngine;

public class PetUpgradeWidget : MonoBehaviour
{
    public static PetUpgradeWidget instance;

    public UILabel labelPetName;
    public UILabel labelType;
    public UILabel labelHealth;
    public UILabel labelDamage;
    public UILabel labelMobility;
    public UILabel labelAbility;
    public UILabel labelUpgradePrice;
    public GameObject coinObject;
    public GameObject crystalObject;
    public UIButton buttonUpgrade;
	ProductItem currentItem;
    public UILabel labelBlockUpgrade;
    public UIPanel panelBlockUpgrade;
    /// <summary>
    /// now_grade, grade_next and player_now_level are written by UpdateInfo and read by
    /// OnBtnUpgrade, so a click uses the values from the last redraw.
    /// </summary>
    int now_grade;
    int grade_next;
    int player_now_level;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UpdateInfo();
    }

    /// <summary>
    /// Clears the stat texts while hidden; the price label and upgrade button keep their last
    /// state.
    /// </summary>
    void OnDisable()
    {
        labelPetName.text = string.Empty;
        labelType.text = string.Empty;
        labelHealth.text = string.Empty;
        labelDamage.text = string.Empty;
        labelMobility.text = string.Empty;
        labelAbility.text = string.Empty;
    }

    void Update()
    {
        if(WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
        {
            return;
        }

        // Polls for a change of selection every frame instead of being told about it.
        if (WindowShopGun.instance.chooseProductItem != currentItem)
        {
            UpdateInfo();
        }

        if (panelBlockUpgrade.alpha > 0)
        {
            // Fades the block message by 0.25 alpha per second, so a message shown at alpha 1
            // disappears after about four seconds.
            panelBlockUpgrade.alpha -= Time.deltaTime*0.25f;
        }
    }

	public void UpdateInfo()
	{
        if (WindowShopGun.instance == null || WindowShopGun.instance.chooseProductItem == null)
        {
            return;
        }

		currentItem = WindowShopGun.instance.chooseProductItem;

		if (currentItem == null || ProductItem.instance == null)
		{
			return;
		}

		BaseMOBMotor motor = ProductItem.instance.GetComponent<BaseMOBMotor>();

		if (motor == null)
		{
			return;
		}

		// A copy of the pet's first weapon prefab is created only to read its ability config. It
		// is destroyed at the end of this method.
		Weapon weapon = ((GameObject)GameObject.Instantiate(motor.weapons[0].weaponPref.gameObject)).GetComponent<Weapon>();

		if (weapon == null)
		{
			return;
		}

		int minDamage = 0;
		int maxDamage = 0;
        now_grade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");
        // The preview grade is one past the stored grade. An unbought item previews grade 1, and
        // an owned item is held to the last index of gradeSettings.
        grade_next = now_grade + 1;

        if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
        {
            grade_next = 1;
        }

        else
        {
            // Example: with 4 grade settings and stored grade 3, grade_next becomes 4 and is held
            // to 3. That equals now_grade, so no upgrade offer is shown below.
            if (grade_next >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
            {
                grade_next = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length -1;
            }
        }

        if (grade_next < 1)
        {
            labelPetName.text = currentItem.titleName;
        }
        else if (grade_next >= 1 && grade_next < ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
        {
            labelPetName.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].name;
        }
        else
        {
            labelPetName.text = currentItem.titleName;
        }

        PetInfo petInfo = PetManager.Instance.GetPetInfoByName(ProductItem.instance.name);
        int health = petInfo.maxHitPoints;
        int mobility = Mathf.RoundToInt(petInfo.mobility);

        // At the last grade there is nothing left to upgrade, so the platform weapon is hidden and
        // this widget's alpha drops to 0.
        PlatformWeapon.instance.gameObject.SetActive(!(now_grade == ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1));
        GetComponent<UIWidget>().alpha = PlatformWeapon.instance.gameObject.activeSelf?1:0;


        // The upgrade offer appears only for a real step up inside the gradeSettings range.
        if (grade_next > 0 && grade_next < ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length && grade_next > now_grade)
        {
            labelUpgradePrice.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].price.ToString();

            if (ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].typePrice == TypePrice.Coins)
            {
                coinObject.SetActive(true);
                crystalObject.SetActive(false);
            }
            else
            {
                coinObject.SetActive(false);
                crystalObject.SetActive(true);
            }

            // The player's level is worked out from Settings.playerExp with the player experience
            // table and is cached for OnBtnUpgrade.
            player_now_level = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);

            buttonUpgrade.gameObject.SetActive(true);
            // The button stays active in the blocked cases and only takes the disabled colours, so
            // clicks still reach OnBtnUpgrade and can show why the upgrade is blocked.
            if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
            {
                buttonUpgrade.defaultColor = Settings.disabledButtonColor;
                buttonUpgrade.pressed = Settings.disabledButtonColor;
                buttonUpgrade.disabledColor = Settings.disabledButtonColor;
            }

            else if (player_now_level < ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].playerMinimumLevel)
            {
                buttonUpgrade.defaultColor = Settings.disabledButtonColor;
                buttonUpgrade.pressed = Settings.disabledButtonColor;
                buttonUpgrade.disabledColor = Settings.disabledButtonColor;
            }

            else
            {
                buttonUpgrade.defaultColor = Settings.enabledButtonColor;
                buttonUpgrade.pressed = Settings.enabledButtonColor;
                buttonUpgrade.disabledColor = Settings.enabledButtonColor;
            }

            // Only the preview scales health and mobility by gradeKf: 100 hit points with gradeKf
            // 1.2 shows 120. With no upgrade offer the base values are shown.
            health = Mathf.RoundToInt(health * petInfo.gradeKf);
            mobility = Mathf.RoundToInt(petInfo.mobility * petInfo.gradeKf);
        }

        else
        {
            // Without an upgrade offer, any block message still showing is hidden at once rather
            // than faded.
            buttonUpgrade.gameObject.SetActive(false);
            panelBlockUpgrade.alpha = 0;
        }

        // Projectile weapons carry their damage ability on the projectile prefab, so the first
        // ability config is read from there instead.
        if (weapon.howUse != HowUseWeapon.SendProjectile)
		{
            float expKf = AbilityModification.GetValueKf(weapon.ability.arrConfigAbility[0], weapon.indexAbilityLevel, grade_next);
            // Damage range is the config's min and max scaled by the grade factor and rounded: min
            // 10 with factor 1.5 shows 15.
            minDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].minValue * expKf);
			maxDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].maxValue * expKf);
		}
		else
		{
            float expKf = AbilityModification.GetValueKf(weapon.weaponProjectilePref.ability.arrConfigAbility[0], weapon.indexAbilityLevel, grade_next);
            minDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].minValue * expKf);
            maxDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].maxValue * expKf);
		}

		labelDamage.text = "DAMAGE: " + minDamage + "-" + maxDamage;
		labelHealth.text = "HEALTH: " + health;
		// The pet's monster type enum value is used directly as an index into the damage type
		// strings.
		labelType.text = "TYPE: " + BaseStoredItem.REALLY_DAMAGE_TYPE_STRINGS[(int)motor.typeMON];
        labelAbility.text = "ABILITY: " + currentItem.baseStoredItem.abilityName;
		labelMobility.text = "MOBILITY: " + mobility.ToString();

		Destroy(weapon.gameObject);
	}

    public void OnBtnUpgrade()
    {
        // Blocks the upgrade until the item is bought, showing the message at full alpha so that
        // Update can fade it.
        if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
        {
            labelBlockUpgrade.text = "Buy " + currentItem.titleName + " first";
            panelBlockUpgrade.alpha = 1;
            return;
        }

        // Compares the cached level with the minimum level for the cached next grade.
        if (player_now_level < ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].playerMinimumLevel)
        {
            labelBlockUpgrade.text = "Reach " + ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade_next].playerMinimumLevel + " level to upgrade";
            panelBlockUpgrade.alpha = 1;
            return;
        }

        // After the upgrade the pet infos are rebuilt before both widgets redraw, so they read the
        // new grade's stats.
        ShopController.instance.UpgradeProductItemWithId(ShopController.chooseProductItem.idItems);
        PetManager.Instance.Awake();
        PetManager.Instance.UpdatePetInfos();
        UpdateInfo();
        PetWidget.instance.UpdateInfo();
    }
}
