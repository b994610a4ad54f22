using UnityEngine;

/// <summary>
/// The shop's first window: the category buttons (CategoryButton), each opening WindowShopGun.
/// </summary>
public class WindowShopCategory : BaseWindow
{
	public static WindowShopCategory sharedInstance;

	void Awake()
	{
		sharedInstance = this;
	}

	void OnDestroy()
	{
		if (sharedInstance == this)
		{
			sharedInstance = null;
		}
	}

	/// <summary>
	/// Opens WindowShopGun with the items of one category.
	/// </summary>
	public void ShowCategory(ShopItemTypes type)
	{
		WindowManager.Instance.ShowWindow(typeof(WindowShopGun), true);
		ShopController.instance.currentShopItemType = type;
		MainMenuController.instance.SetPetsForShop(type == ShopItemTypes.Pet);
		ShopController.instance.StartCoroutine(ShopController.instance.itemLoader.Load(type));
		// The menu guide's steps that open the shop: its pets (1), the shop (5), its melee weapons (6).
		if (TutorialMenu.NumberCurentStep == 1 || TutorialMenu.NumberCurentStep == 5 || TutorialMenu.NumberCurentStep == 6)
		{
			TutorialMenu.NumberCurentStep++;
		}
	}

	/// <summary>
	/// Leaves the shop for the lobby.
	/// </summary>
	public void BackToMenu()
	{
		if (MainMenuController.instance != null)
		{
			MainMenuController.instance.ShowLobby3D();
		}
		WindowManager.Instance.ShowWindow(typeof(StartGameWindow), true);
	}
}
