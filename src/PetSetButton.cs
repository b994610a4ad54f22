/*
 * Sets up and handles the shop button that either buys the chosen pet or puts it on the current
 * pet slot. CheckSetButtonState picks one of two modes from
 * ShopController.VerificationBuyProductItem: when it returns true the button is a priced Buy
 * button, otherwise a Set or Equipped button. OnClick acts in the same mode. It then refreshes the
 * upgrade widget, this button and the shop item list, so all three match the new purchase or equip
 * state. The target slot comes from MainMenuController's pet platforms through GetCurrentPetSlot.
 */
#region

using UnityEngine;

#endregion

public class PetSetButton : MonoBehaviour
{
    public UIButton setButton;
    public UILabel labelText;
    public GameObject priceObject;

    public string textBuy;
    public string textSet;
    public string textEquipped;

    #region Public methods

    public void CheckSetButtonState()
    {
        int idPlatform = GetCurrentPetSlot();

        // A false result puts the button in equip mode; the item counts as worn if its id sits in
        // any slot of Settings.pets, not only the current one.
        if (!ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
        {
            bool isWearNow = false;
            for (int i = 0; i < Settings.pets.Length; i++)
            {
                if (Settings.pets[i] == ShopController.chooseProductItem.idItems)
                {
                    isWearNow = true;
                    break;
                }
            }

            setButton.defaultColor = Settings.greenBtnColor;
            setButton.pressed = Settings.greenBtnColor;
            setButton.disabledColor = Settings.grayBtnColor;
            // Disabled while the item's lock sign is showing or the pet is already worn, so an
            // equipped pet reads Equipped and cannot be set again.
            setButton.isEnabled = !(ShopController.chooseProductItem.lockSign.activeSelf || isWearNow);
            priceObject.SetActive(false);
            labelText.text = (isWearNow)?textEquipped:textSet;
            labelText.alignment = NGUIText.Alignment.Center;
        }
        else
        {
            setButton.defaultColor = Settings.enabledButtonColor;
            setButton.pressed = Settings.enabledButtonColor;
            setButton.disabledColor = Settings.disabledButtonColor;
            priceObject.SetActive(true);
            labelText.text = textBuy;
            labelText.alignment = NGUIText.Alignment.Left;
            // Buy mode shows the price object with left-aligned text and is disabled only by the
            // lock sign.
            setButton.isEnabled = !ShopController.chooseProductItem.lockSign.activeSelf;
        }
    }

    public void OnClick()
    {
        // Clicks do nothing unless the chosen item is a pet and the button is enabled, which
        // CheckSetButtonState decides.
        if (ShopController.chooseProductItem.shopItemType != ShopItemTypes.Pet || !setButton.isEnabled)
        {
            return;
        }

        if (!ShopController.VerificationBuyProductItem(ShopController.chooseProductItem))
        {
            int idPlatform = GetCurrentPetSlot();

            // Writes the pet id into the slot of the platform that is currently in front,
            // replacing whatever pet was there.
            Settings.pets[idPlatform] = ShopController.chooseProductItem.idItems;
            // Persists per slot under "PetSlotNumber" plus the slot index, matching
            // Settings.pets.
            ProtectedPrefs.SaveString("PetSlotNumber" + idPlatform, ShopController.chooseProductItem.idItems);

            // PetManager is re-initialised and its pet infos rebuilt after the slot change so they
            // reflect the new pet.
            PetManager.Instance.Awake();
            PetManager.Instance.UpdatePetInfos();
        }
        else
        {
            ShopController.instance.BuyChooseProductItem();
        }

        // Runs after either branch, so the stats, this button's mode and the shop list all redraw
        // after an equip or a purchase attempt.
        PetUpgradeWidget.instance.UpdateInfo();
        CheckSetButtonState();
        ShopController.instance.itemLoader.Refresh();
    }

    #endregion

    #region Other functions

    /// <summary>
    /// Returns the startIndex of the first platform whose index is 0; for platforms with index 2,
    /// 0, 1 it returns the second one's startIndex. If no platform has index 0 it falls back to
    /// slot 0.
    /// </summary>
    private int GetCurrentPetSlot()
    {
        for (int i = 0; i < MainMenuController.instance.petPlatforms.Length; i++)
        {
            if (MainMenuController.instance.petPlatforms[i].index == 0)
            {
                return MainMenuController.instance.petPlatforms[i].startIndex;
            }
        }

        return 0;
    }

    #endregion
}
