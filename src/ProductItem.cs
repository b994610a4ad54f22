/*
 * Shows one shop entry for a stored item: its icon, a lock below a minimum player level, and
 * equipped, owned or count marks. When the entry is selected, it spawns a 3D preview of the item
 * into the static instance slot that every entry shares. UpdateInfo waits one frame in a coroutine
 * hosted by ShopPreloader, then takes the shop path if ShopController.instance exists and the PvE
 * path if not. ActivateBut swaps the button states and starts ActivateItem, which reuses or
 * replaces the preview, places it on a platform and refreshes the widget for the item's type.
 */
using UnityEngine;
using System.Collections;
using System;

public partial class ProductItem : MonoBehaviour
{
	public string idItems;
	
	public string titleName = string.Empty;
	public string namePreview = string.Empty;
	public bool addToShop = true;
	
	public GameObject but;
	public GameObject butNoActiv;
	
	public whatDoAfterBuy deistvAfterBuy ;
	public TypePrice typePrice ;
	public int price ;
	
	private bool isActiv = true;
	
	public bool showByKey ;
	public bool showToMenu ;
	
	public bool showDialogBeforeBuy ;
	
	public int Grade ;
	
	public bool showButSet ;
	
	public bool showInfoGun ;
	public int procentDamage;
	public int procentFireRate;
	public int procentAmmo;
	public int procentMobility;
	
	public bool showInfoText ;
	public string infoText = string.Empty ;
	public int playerMinimumLevel = 0;
	
	public int Amount;
	
	/// <summary>
	/// Preview object shared by every entry; ActivateItem destroys and replaces it when a different
	/// prefab is selected, and QuickItemWidget destroys it when disabled.
	/// </summary>
	public static GameObject instance;
	public static GameObject previewObject;
	/// <summary>
	/// Assigned only while GameController.instance exists; in that case ActivateItem reads its
	/// Grade as the pet grade.
	/// </summary>
	public static ProductItem selectedProduct;
	
	public ShopItemTypes shopItemType;
	
	
	public GameObject equippedSign;
	public GameObject lockSign;
	public GameObject ownerObject;
	public UILabel lockLevel;
	public UITexture itemIcon;

	public BaseStoredItem baseStoredItem;
	

	

	// PvE labels
	public UILabel labelPVE;
	public UILabel labelOwnerCount;


	
	public void OnPoolActivate()
	{
		// The level is derived from stored player experience; with playerMinimumLevel 10 and level
		// 7, the lock shows with "10LVL".
		int level = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		if(level < playerMinimumLevel)
		{
			lockSign.SetActive(true);
			lockLevel.text = playerMinimumLevel + "LVL";
		}
		else
			lockSign.SetActive(false);

		ReloadIcon();
		
		UIPanel panel = GetComponent<UIPanel>();
		panel.alpha = 1f;
	}

	public void ReloadIcon()
	{
		LoadIcon();
	}

	/// <summary>
	/// Shows the icon of this item at its current grade: taken from the icons ShopPreloader has
	/// loaded, or from Resources when that path is not among them.
	/// </summary>
	private void LoadIcon()
	{
		if(baseStoredItem == null)
			return;

		string path = GetPathToIcon(idItems, shopItemType, baseStoredItem, Grade);
		Texture2D texture;

		// The preloaded dictionary is tried first; if ShopPreloader is missing or the path is not
		// a key, Resources.Load is used, and it returns null when no asset exists there, which
		// leaves the icon empty.
		if(ShopPreloader.instance == null || !ShopPreloader.instance.shopIcons.TryGetValue(path, out texture))
			texture = Resources.Load<Texture2D>(path);

		itemIcon.mainTexture = texture;
	}

	/// <summary>
	/// Builds "UI/&lt;category prefab path&gt;/&lt;name&gt;". For pets the last character of
	/// prefabName is replaced by grade+1, so prefabName "Wolf1" at grade 2 gives "Icon_Wolf3".
	/// Quick items append grade+1 to the id, and other types use the id alone.
	/// </summary>
	public static string GetPathToIcon(string id, ShopItemTypes typeShopItem, BaseStoredItem item, int petGrade = 0)
	{
		string textureName;

		if(typeShopItem == ShopItemTypes.Pet)
		{
			int grade;

			// In the shop the grade is read from saved prefs under id+"Grade"; elsewhere the
			// petGrade argument is used.
			if(ShopController.instance != null)
				grade = ProtectedPrefs.LoadInt(id + "Grade");
			else
				grade = petGrade;


			// prefabName must be non-empty, because Substring with a length of -1 throws.
			string name = item.prefabName.Substring(0, item.prefabName.Length - 1) + (grade+1);
			textureName = "Icon_" + name;
		}
		else if(typeShopItem == ShopItemTypes.QuickItems)
		{
			int grade = ProtectedPrefs.LoadInt(id + "Grade");
			textureName = id + (grade + 1);
		}
		else
		{
			textureName = id;
		}
		
		return "UI/" + BaseStoredItem.GetShopCategorySettings(typeShopItem).shopCategoryPrefabFullPath + "/" + textureName;
	}
	

	public void UpdateInfo()
	{
		// The coroutine runs on ShopPreloader, so it depends on that object being active rather
		// than this entry. ShopPreloader.instance must exist.
		ShopPreloader.instance.StartCoroutine(UpdateInfoWithDelay());
	}

	private IEnumerator UpdateInfoWithDelay()
	{
		yield return null;

		// baseStoredItem is checked only after the one-frame wait, so a value assigned in the same
		// frame as the call is still seen.
		if(baseStoredItem == null)
			yield break;
		
		
		
		if(ShopController.instance != null)
			UpdateInfoForShop();
		else
			UpdateInfoForPvE();
	}

	private void UpdateInfoForPvE()
	{
		// In PvE only pets are refreshed: the three marks are hidden and Amount is shown as the
		// owned count.
		if(shopItemType != ShopItemTypes.Pet)
			return;

		lockSign.SetActive(false);
		equippedSign.SetActive(false);
		ownerObject.SetActive(false);

		labelOwnerCount.gameObject.SetActive(true);
		labelOwnerCount.text = "OWNED: " + Amount;


		labelPVE.gameObject.SetActive(baseStoredItem.isPvEOnly);
	}


	private void UpdateInfoForShop()
	{
		// Non-incremental items are owned once and can be equipped; incremental items are stacked,
		// and their count is stored under idItems+"Count".
		if(!baseStoredItem.isIncremental)
		{
			if(shopItemType != ShopItemTypes.Pet)
			{
				// The equipped id is stored per item type, indexed by the enum value, so
				// ShopItemTypes order must match Settings.equippedItems.
				equippedSign.SetActive(Settings.equippedItems[(int)shopItemType] == idItems);
			}
			else
			{
				bool isEquipped = false;

				// A pet counts as equipped if its id appears in any slot of Settings.pets.
				for(int i = 0; i < Settings.pets.Length; i++)
				{
					if(Settings.pets[i] == idItems)
					{
						isEquipped = true;
						break;
					}
				}

				equippedSign.SetActive(isEquipped);
			}


			// The owner mark needs the item unlocked, the bool saved under idItems set, and the
			// item not equipped, so the owner and equipped marks never show together. lockSign is
			// the state OnPoolActivate left.
			ownerObject.SetActive(!lockSign.activeSelf && ProtectedPrefs.LoadBool(idItems) && !equippedSign.activeSelf);
			
			labelOwnerCount.gameObject.SetActive(false);

			isActiv = equippedSign.activeSelf;
		}
		else // prefab is incremental
		{
			ownerObject.SetActive(false);
			equippedSign.SetActive(false);

			labelOwnerCount.gameObject.SetActive(true);
			labelOwnerCount.text = "OWNED:" + ProtectedPrefs.LoadInt(idItems + "Count");
		}

		
		labelPVE.gameObject.SetActive(baseStoredItem.isPvEOnly);
	}

	private void CheckForQuickItems()
	{
		if(shopItemType == ShopItemTypes.QuickItems)
		{
			Bonus bonus = instance.GetComponent<Bonus>();
			
			if(bonus != null)
			{
				// orderNumber is cast directly to QuickItemTypes, and the Bonus is initialized
				// with the saved grade.
				bonus.quickItemType = (QuickItemTypes)baseStoredItem.orderNumber;
				int grade = ProtectedPrefs.LoadInt(baseStoredItem.idItem + "Grade");
				bonus.Init(grade);
			}
			
			RotateObject ro = instance.GetComponentInChildren<RotateObject>();
			
			if(ro != null)
				ro.rotateAngles = Vector3.zero;
		}
	}

	private void CheckForSkin()
	{
		if(shopItemType == ShopItemTypes.Skin)
		{
			CharacterAnimation characterAnimation = instance.GetComponent<CharacterAnimation>();
			
			if(characterAnimation != null)
				characterAnimation.SetSkin(idItems);
			
			MainMenuController.PreparePlayer(instance, false);
		}
	}



	/// <summary>
	/// Sets the layer on obj and then recursively on every descendant.
	/// </summary>
	static public void ChangeLayer(GameObject obj, int layer)
	{
		obj.layer = layer;
		
		for(int i = 0; i < obj.transform.childCount; i++)
			ChangeLayer(obj.transform.GetChild(i).gameObject,layer);
	}
	
	private IEnumerator ActivateItem ()
	{
		yield return null;

		bool isActive = true;
		// An existing preview is kept only if its name equals the prefab name plus "(Clone)", the
		// name Unity gives Instantiate copies. Otherwise it is destroyed and a new one is created,
		// and isActive false marks that it still needs placing.
		if(ProductItem.instance  == null  ||   ProductItem.instance.name != baseStoredItem.instance.name + "(Clone)")
		{
			if(instance != null)
				UnityEngine.Object.Destroy(instance);

			isActive = false;
			instance = GameObject.Instantiate(baseStoredItem.instance) as GameObject;
		}

		if(GameController.instance != null )
		{
			// In game the previously selected entry's button is turned off, so only one entry
			// shows the active button.
			if(selectedProduct != null)
				selectedProduct.DeactivateBut();

			selectedProduct = this;
		}


		if(shopItemType != ShopItemTypes.Pet)
		{
			if(!isActive)
			{
				// Skins and quick items take their shop scale before parenting; quick items attach
				// to the player platform's first child, and skins to the weapon platform's child.
				if(	shopItemType == ShopItemTypes.Skin || shopItemType == ShopItemTypes.QuickItems)
				{
					instance.transform.localScale = baseStoredItem.shopLocalScale;
					
					if(shopItemType == ShopItemTypes.QuickItems)
						instance.transform.parent = MainMenuController.instance.playerPlatform.transform.GetChild(0).transform;
					else
						instance.transform.parent = PlatformWeapon.instance.child.transform;
				}
				else
				{
					instance.transform.parent = PlatformWeapon.instance.child.transform;
					instance.transform.localScale = baseStoredItem.shopLocalScale;
				}

				instance.transform.localPosition = baseStoredItem.shopLocalPosition;
				// The stored Y rotation is applied negated.
				instance.transform.localEulerAngles = new UnityEngine.Vector3(baseStoredItem.shopLocalRotation.x , -baseStoredItem.shopLocalRotation.y, baseStoredItem.shopLocalRotation.z);
			}
			
			CheckForQuickItems();
			CheckForSkin();
		}
		else
		{
			if(!isActive)
			{
				instance.transform.parent = PlatformWeapon.instance.child.transform;
				instance.transform.localScale = baseStoredItem.shopLocalScale;
				// For pets, shopLocalPosition moves the animator's object, not the root.
				instance.GetComponent<BaseMOBAnimation>().animator.gameObject.transform.localPosition = baseStoredItem.shopLocalPosition;
				instance.transform.localEulerAngles = new UnityEngine.Vector3(baseStoredItem.shopLocalRotation.x , -baseStoredItem.shopLocalRotation.y, baseStoredItem.shopLocalRotation.z);
				if(GameController.instance != null )
				{
					// In game the pet preview moves to the pause-preview layer and turns 180
					// degrees. Its motor, AI, NavMeshAgent and GameUnitInfo are disabled, and it
					// sits at the platform origin scaled by 1.2.
					ChangeLayer(instance,GameLayer.PausePreview_Layer);
					instance.transform.localEulerAngles += new Vector3 (0,180,0);
					instance.GetComponent<BaseMOBMotor>().enabled = false;
					instance.GetComponent<BaseMOBAI>().enabled = false;
					instance.GetComponent<NavMeshAgent>().enabled = false;
					instance.GetComponent<GameUnitInfo>().enabled = false;
					instance.transform.localPosition = Vector3.zero;
					instance.transform.localScale *= 1.2f;
				}
			}
		
		}


		
		if(shopItemType != ShopItemTypes.Pet)
		{
			if(shopItemType == ShopItemTypes.WeaponMelee || shopItemType == ShopItemTypes.WeaponRange || shopItemType == ShopItemTypes.WeaponPremium)
			{
				WeaponWidget.current.weaponSetButton.CheckSetButtonState();
				WeaponUpgradeWidget.current.UpdateInfo(true);
				WeaponWidget.current.UpdateInfo();
			}
			
			if(shopItemType == ShopItemTypes.Armor)
			{
			
					ArmorWidget.instance.UpdateInfo();
					ArmorWidget.instance.CheckSetButtonState();
					ArmorUpgradeWidget.instance.UpdateInfo(true);
					
			}
			
			
			if(shopItemType == ShopItemTypes.Skin && SkinWidget.instance != null)
				SkinWidget.instance.UpdateInfo();
		}
		else
		{
			// In the shop the grade comes from saved prefs for ShopController.chooseProductItem;
			// otherwise from selectedProduct, which the block above sets only in game.
			int grade = ShopController.instance != null ? ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade") : selectedProduct.Grade;

			int petUpgradeGrade;

			if(GameController.instance == null)
			{
				// Outside the game the preview shows the next grade: saved grade+1, or 1 when
				// VerificationBuyProductItem returns true, clamped to the last gradeSettings
				// index. With 5 entries and saved grade 4, 5 is clamped to 4.
				petUpgradeGrade = grade + 1;

				if(ShopController.VerificationBuyProductItem(ShopController.chooseProductItem, null))
					petUpgradeGrade = 1;
				else if(petUpgradeGrade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
					petUpgradeGrade = ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length - 1;

				instance.GetComponent<BaseMOBMotor>().gradeLevel = petUpgradeGrade;
			}
			else
			{
				instance.GetComponent<BaseMOBMotor>().gradeLevel = grade;
			}

			instance.GetComponent<BaseMOBMotor>().flyingBody = null;

			PetWidget.instance.UpdateInfo();
			if(PetUpgradeWidget.instance != null)
				PetUpgradeWidget.instance.UpdateInfo();
		}
	}
	

	public void ActivateBut()
	{
		if(but != null)
			but.SetActive(true);
		if(butNoActiv != null)
			butNoActiv.SetActive(false);
        // The coroutine runs on this entry, so its GameObject must be active.
        StartCoroutine(ActivateItem());
	}
	
	public void DeactivateBut()
	{
		if(but != null)
			but.SetActive(false);
		if(butNoActiv != null)
			butNoActiv.SetActive(true);
	}

}
