/*
 * Shows the chosen pet's stats at its current grade, for either the shop selection or the pet
 * picked in the PvE pause window. When WindowShopGun exists its chooseProductItem is shown.
 * Otherwise ProductItem.selectedProduct is shown, but only while the pause window is active.
 * Update polls whichever source applies and calls UpdateInfo when the item changes. UpdateInfo
 * also drives the linked PetSetButton and the ability icons.
 */
#region

using UnityEngine;

#endregion

public partial class PetWidget : MonoBehaviour
{
    #region Public properties

    public static PetWidget instance;

    /// <summary>
    /// Optional. When set it also controls price display, and in the shop its CheckSetButtonState
    /// is called after each redraw.
    /// </summary>
    public PetSetButton petSetButton;

    public UILabel    labelPetName;
    public UILabel	  labelType;
    public UILabel	  labelHealth;
    public UILabel	  labelDamage;
    public UILabel labelMobility;
    public UILabel    labelAbility;
    public UILabel	  priceLabel;

    public GameObject coinObject;
    public GameObject crystalObject;

    public GameObject background;

	ProductItem currentItem;

    public UITexture AbilityTaexture1;
    public UITexture AbilityTexture2;
    public GameObject abilityWidget;

    #endregion

    #region Public methods

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        UpdateInfo();
    }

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
		if (WindowShopGun.instance == null)
		{
            // Outside the shop, redraws are driven by the pause window instead.
            UpdatePausePvE();
			return;
		}

		if (WindowShopGun.instance.chooseProductItem != currentItem)
		{
			UpdateInfo();
		}
    }

    #endregion

    #region Other functions

    void UpdatePausePvE()
    {
        // Does nothing while the pause window is missing or inactive.
        if (PausePvEWindow.instance == null || !PausePvEWindow.instance.gameObject.activeSelf)
        {
            return;
        }

        if (ProductItem.selectedProduct != currentItem)
        {
            UpdateInfo();
        }
    }

	/// <summary>
	/// Shows current-grade stats for the shop selection, or for ProductItem.selectedProduct when only
	/// the pause window is open.
	/// </summary>
	public void UpdateInfo()
	{
        // Returns early when neither the shop nor an active pause window is present, leaving the
        // last shown values.
        if (WindowShopGun.instance == null)
        {
            if (PausePvEWindow.instance == null || !PausePvEWindow.instance.gameObject.activeSelf)
            {
                return;
            }
        }
      
        if(WindowShopGun.instance != null)
        {
            currentItem = WindowShopGun.instance.chooseProductItem;
        }
        else
        {
            currentItem = ProductItem.selectedProduct;
        }

        // With nothing chosen, all stat texts are blanked and the set button and background are
        // hidden.
        if (currentItem == null)
        {
            labelDamage.text = string.Empty;
            labelHealth.text = string.Empty;
            labelType.text = string.Empty;
            labelPetName.text = string.Empty;
            labelMobility.text = string.Empty;
            labelAbility.text = string.Empty;

            if (petSetButton != null)
            {
                petSetButton.gameObject.SetActive(false);
            }

            background.SetActive(false);
            return;
        }

        if (petSetButton != null)
        {
            petSetButton.gameObject.SetActive(true);

            // The coin and crystal icons are chosen by price type. A type that is neither coins
            // nor crystals hides both.
            coinObject.SetActive(currentItem.typePrice == TypePrice.Coins);
            crystalObject.SetActive(currentItem.typePrice == TypePrice.Crystal);

            priceLabel.text = currentItem.price.ToString();
        }

        background.SetActive(true);


		if (ProductItem.instance == null)
		{
			return;
		}

        BaseMOBMotor motor = ProductItem.instance.GetComponent<BaseMOBMotor>();

		if (motor == null)
		{
			return;
		}

		Weapon weapon = ((GameObject)GameObject.Instantiate(motor.weapons[0].weaponPref.gameObject)).GetComponent<Weapon>();

		if (weapon == null)
		{
			return;
		}

		int minDamage = 0;
		int maxDamage = 0;
        int now_grade = 0;

        // In the shop the grade is read from ProtectedPrefs: 0 for an item
        // VerificationBuyProductItem still reports as buyable, otherwise held to the last
        // gradeSettings index. Without ShopController the item's own Grade is used.
        if (ShopController.instance != null)
        {
            now_grade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");

            if (ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
            {
                now_grade = 0;
            }

            else
            {
                if (now_grade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
                {
                    now_grade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;
                }
            }
        }
        else
        {
            now_grade = currentItem.Grade;
        }
        

        // Grade 0 or an out-of-range grade shows the base title; grades 1 and up use that grade's
        // configured name.
        if (now_grade < 1)
        {
            labelPetName.text = currentItem.titleName;
        }
        else if(now_grade >= 1 && now_grade < currentItem.baseStoredItem.gradeSettings.Length)
        {
            labelPetName.text = currentItem.baseStoredItem.gradeSettings[now_grade].name;
        }
        else
        {
            labelPetName.text = currentItem.titleName;
        }

        PetInfo petInfo = PetManager.Instance.GetPetInfoByName(ProductItem.instance.name);
        // Health and mobility are shown unscaled here; only PetUpgradeWidget applies gradeKf for
        // its next-grade preview.
        int health = petInfo.maxHitPoints;

		if (weapon.howUse != HowUseWeapon.SendProjectile)
		{
            float expKf = AbilityModification.GetValueKf(weapon.ability.arrConfigAbility[0], weapon.indexAbilityLevel, now_grade);
            minDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].minValue * expKf);
			maxDamage = Mathf.RoundToInt(weapon.ability.arrConfigAbility[0].maxValue * expKf);
		}
		else
		{
            float expKf = AbilityModification.GetValueKf(weapon.weaponProjectilePref.ability.arrConfigAbility[0], weapon.indexAbilityLevel, now_grade);
            minDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].minValue * expKf);
            maxDamage = Mathf.RoundToInt(weapon.weaponProjectilePref.ability.arrConfigAbility[0].maxValue * expKf);
		}

		labelDamage.text = "DAMAGE: " + minDamage + "-" + maxDamage;
		labelHealth.text = "HEALTH: " + health;
		labelType.text = "TYPE: " + BaseStoredItem.REALLY_DAMAGE_TYPE_STRINGS[(int)motor.typeMON];
        labelAbility.text = "ABILITY: " + currentItem.baseStoredItem.abilityName;
        int mobility = Mathf.RoundToInt(petInfo.mobility);
        labelMobility.text = "MOBILITY: " + mobility.ToString();

        // The set button's mode depends on the shop selection, so it is refreshed only when the
        // shop exists.
        if (WindowShopGun.instance != null)
        {
            petSetButton.CheckSetButtonState();
        }
        instance.UpdateAbilityIcons();

		Destroy(weapon.gameObject);
	}

    /// <summary>
    /// Both ability textures show the icon of the current pet's ability, loaded from
    /// "UI/Abilities/" + abilityTextureName.
    /// </summary>
    public void UpdateAbilityIcons()
    {
        // Leaves the textures unchanged when there is no item or no stored item data.
        if (currentItem == null || currentItem.baseStoredItem == null)
        {
            return;
        }

        // If no resource exists at that path, the load yields null and both textures are cleared.
        Texture icon = Resources.Load("UI/Abilities/" + currentItem.baseStoredItem.abilityTextureName) as Texture;
        AbilityTaexture1.mainTexture = icon;
        AbilityTexture2.mainTexture = icon;
    }

    public void OnAbilityInfoButtonClick()
    {
        // The ability widget object is activated before its data is set from the current item.
        abilityWidget.SetActive(true);
        AbilityWidget.instance.SetData(currentItem);
        print("OnAbilityInfoButtonClick");
    }

    #endregion
}
