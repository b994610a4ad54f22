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
