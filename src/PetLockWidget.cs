/*
 * Drives the unlock panel for the pet platform selected in the main menu controller. It shows the
 * gem cost and whether the player's level allows unlocking. On unlock it checks level and
 * crystals, lowers Settings.CrystalCount by the cost, saves the slot as unlocked, and refreshes
 * the shop view and the platform. A short message fades out in Update.
 */
using UnityEngine;

public class PetLockWidget : MonoBehaviour {
	public static PetLockWidget Instance;
	public UILabel labelCost;
	public UILabel labelText;
	public UIPanel messagePanel;
	public UILabel messageLabel;
	public UIButton buyButton;
	public PetLockWidget()
	{
		
	}
	void Awake () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A shown message starts at alpha 1 and fades by 0.25 per second, so it is gone after four
		// seconds.
		if(messagePanel.alpha > 0)
		{
			messagePanel.alpha -= Time.deltaTime * 0.25f;
		}
	}

	public void UpdateInfo()
	{
		
		labelCost.text = Settings.Gems[MainMenuController.instance.petPlatformIndex].ToString();
		int playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		if(playerLevel < Settings.AvailableLevel[MainMenuController.instance.petPlatformIndex])
		{
			buyButton.defaultColor = Settings.disabledButtonColor;
			buyButton.hover = Settings.disabledButtonColor;
			buyButton.pressed = Settings.disabledButtonColor;
			labelText.text = "Reach " +  Settings.AvailableLevel[MainMenuController.instance.petPlatformIndex].ToString() + " level to unlock this platform";
		}else
		{
			buyButton.defaultColor = Settings.enabledButtonColor;
			buyButton.hover = Settings.enabledButtonColor;
			buyButton.pressed = Settings.enabledButtonColor;
			labelText.text = "Now you can unlock this platform";
		}
	}
	public void Unlock()
	{
		int playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		if(playerLevel < Settings.AvailableLevel[MainMenuController.instance.petPlatformIndex])
		{
			messageLabel.text = "Reach " +  Settings.AvailableLevel[MainMenuController.instance.petPlatformIndex].ToString() + " level";
			messagePanel.alpha = 1f;
		}
		else
		{
			// With 30 saved crystals and a cost of 40 the result is -10, so the bank prompt opens
			// and nothing is spent.
			if(ProtectedPrefs.LoadInt("CrystalCount_") - Mathf.Abs(Settings.Gems[MainMenuController.instance.petPlatformIndex]) < 0)
			{
				BankController.bank.ShowGoToBank();
				return;
			}
			Settings.CrystalCount = ProtectedPrefs.LoadInt("CrystalCount_") - Mathf.Abs(Settings.Gems[MainMenuController.instance.petPlatformIndex]);
			Settings.IsEnablePetPlatform[MainMenuController.instance.petPlatformIndex] = true;
			// The key is the prefix plus the platform index; for example, index 2 saves
			// PetSlotUnlock2.
			ProtectedPrefs.SaveBool("PetSlotUnlock" + MainMenuController.instance.petPlatformIndex, true);
			IndicatorsMoneyWindow.Instance.UpdateLabelCoinsAndCrystal();
			WindowShopGun.instance.ShowInfoProductItem(WindowShopGun.instance.chooseProductItem, MainMenuController.instance.petPlatformIndex,false, false);
			WindowShopGun.instance.ShowPetWidgets(true);
			Transform[] children = MainMenuController.instance.petPlatforms[MainMenuController.instance.petPlatformIndex].gameObject.GetComponentsInChildren<Transform>();
			// Deactivates each transform under the platform, at any depth, whose name is
			// locker(Clone).
			foreach(Transform child in children)
			{
				if(child.name == "locker(Clone)")
				{
					child.gameObject.SetActive(false);
				}
			}
		}
	}

}
