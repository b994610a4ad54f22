using UnityEngine;

/// <summary>
/// The shop window of one category: the items of ShopController.instance.currentShopItemType in
/// ShopController's item list, the chosen item and the widgets that show it.
/// </summary>
public class WindowShopGun : BaseWindow
{
	public static WindowShopGun instance;

	// The item the window shows now; ShopController.chooseProductItem holds the same.
	public ProductItem chooseProductItem;

	// The pet platform the shown pet belongs to.
	public int petPlatformIndex;

	// The widgets of each category, indexed by ShopItemTypes.
	public GameObject[] categoryWidgets;

	public GameObject petWidgets;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// The money bar stays up under this window.
	public override void OnPreShow(object data = null)
	{
		WindowManager.Instance.ShowWindow(typeof(IndicatorsMoneyWindow), null);
	}

	/// <summary>
	/// Chooses the item (null for an empty pet platform) and shows its widgets. With activateItem the
	/// item's button is switched on and its preview built; hideWidgets hides the category's widgets.
	/// </summary>
	public void ShowInfoProductItem(ProductItem item, int petPlatformIndex, bool activateItem, bool hideWidgets)
	{
		if (chooseProductItem != null && chooseProductItem != item)
		{
			chooseProductItem.DeactivateBut();
		}
		chooseProductItem = item;
		ShopController.chooseProductItem = item;
		this.petPlatformIndex = petPlatformIndex;

		ShopItemTypes type = item != null ? item.shopItemType : ShopItemTypes.Pet;
		// The weapon categories share one panel, so the others are hidden before the chosen one is shown.
		GameObject shown = !hideWidgets && categoryWidgets != null && (int)type < categoryWidgets.Length ? categoryWidgets[(int)type] : null;
		for (int i = 0; categoryWidgets != null && i < categoryWidgets.Length; i++)
		{
			if (categoryWidgets[i] != null && categoryWidgets[i] != shown)
			{
				categoryWidgets[i].SetActive(false);
			}
		}
		if (shown != null)
		{
			shown.SetActive(true);
		}
		if (type == ShopItemTypes.Pet)
		{
			ShowPetWidgets(!hideWidgets && item != null);
		}
		if (item != null && activateItem)
		{
			item.ActivateBut();
		}
	}

	public void ShowPetWidgets(bool show)
	{
		if (petWidgets != null)
		{
			petWidgets.SetActive(show);
		}
	}

	/// <summary>
	/// Puts the pet's model on the pet platform of that slot, in place of the one there; an empty id
	/// leaves the platform empty. The model stands still: its motor, AI and navigation are off.
	/// </summary>
	public static void CreatePetOnPlatform(string idPet, int platformIndex, bool showNextGrade)
	{
		if (MainMenuController.instance == null)
		{
			return;
		}
		PetPlatformController platform = null;
		for (int i = 0; i < MainMenuController.instance.petPlatforms.Length; i++)
		{
			if (MainMenuController.instance.petPlatforms[i].startIndex == platformIndex)
			{
				platform = MainMenuController.instance.petPlatforms[i];
			}
		}
		if (platform == null)
		{
			return;
		}
		if (platform.instancePet != null)
		{
			Destroy(platform.instancePet);
			platform.instancePet = null;
		}
		if (string.IsNullOrEmpty(idPet))
		{
			return;
		}
		BaseStoredItem item = ShopPreloader.GetItemsWithIdItem(ShopItemTypes.Pet, idPet);
		if (item == null || item.instance == null)
		{
			return;
		}
		GameObject pet = Instantiate(item.instance) as GameObject;
		pet.transform.parent = platform.childObject;
		pet.transform.localPosition = Vector3.zero;
		pet.transform.localScale = item.shopLocalScale;
		int grade = ProtectedPrefs.LoadInt(idPet + "Grade") + (showNextGrade ? 1 : 0);
		BaseMOBMotor motor = pet.GetComponent<BaseMOBMotor>();
		if (motor != null)
		{
			motor.gradeLevel = Mathf.Min(grade, item.gradeSettings.Length - 1);
			motor.enabled = false;
		}
		BaseMOBAI ai = pet.GetComponent<BaseMOBAI>();
		if (ai != null)
		{
			ai.enabled = false;
		}
		NavMeshAgent agent = pet.GetComponent<NavMeshAgent>();
		if (agent != null)
		{
			agent.enabled = false;
		}
		platform.instancePet = pet;
	}

	/// <summary>
	/// Leaves the shop for the lobby.
	/// </summary>
	public void BackToMenu()
	{
		if (chooseProductItem != null)
		{
			chooseProductItem.DeactivateBut();
		}
		chooseProductItem = null;
		ShopController.chooseProductItem = null;
		if (ShopController.instance != null && ShopController.instance.itemLoader != null)
		{
			ShopController.instance.itemLoader.Unload();
		}
		if (MainMenuController.instance != null)
		{
			MainMenuController.instance.SetPetsForShop(false);
			MainMenuController.instance.ShowLobby3D();
		}
		WindowManager.Instance.ShowWindow(typeof(StartGameWindow), true);
		// The menu guide's steps that leave the shop (4, 9).
		if (TutorialMenu.NumberCurentStep == 4 || TutorialMenu.NumberCurentStep == 9)
		{
			TutorialMenu.NumberCurentStep++;
		}
	}
}
