/*
 * Shows the buy panel for the selected shop item and hides the player model while enabled. On
 * disable it restores the player and destroys ProductItem's shared preview. Like the upgrade
 * widget, it rebuilds when WindowShopGun's selection changes. Name, owned count, price, currency
 * and description come from ShopController.chooseProductItem, and the description follows the
 * saved grade.
 */
using UnityEngine;

public class QuickItemWidget : MonoBehaviour 
{
	public static QuickItemWidget instance;
	
	public UILabel labelItemName;
	public UILabel labelItemOwned;
	public UILabel labelDescription;
	public UILabel priceLabel;
	public GameObject coinObject;
	public GameObject crystalObject;
	
	
	public UILabel labelBlock;
	public UIPanel panelBlock;
	
	private ProductItem selectedItem;
	
	void Awake()
	{
		instance = this;
	}
	
	private void OnEnable()
	{
		panelBlock.alpha = 0;
		MainMenuController.instance.ourPlayer.SetActive(false);
		UpdateInfo();
	}
	
	private void OnDisable()
	{
		labelItemName.text = string.Empty;
		labelDescription.text = string.Empty;
		
		MainMenuController.instance.ourPlayer.SetActive(true);
		
		if(ProductItem.instance != null)
			Destroy(ProductItem.instance);
	}
	

	
	void Update () 
	{
		if(WindowShopGun.instance == null)
			return;
		
		if(WindowShopGun.instance.chooseProductItem != selectedItem)
			UpdateInfo();
		
		if(panelBlock.alpha > 0f)
			panelBlock.alpha -= Time.deltaTime * 0.25f;
	}
	
	public void UpdateInfo()
	{
		if(WindowShopGun.instance == null)
			return;
		
		
		selectedItem = WindowShopGun.instance.chooseProductItem;
		
		if(selectedItem == null)
		{
			labelItemName.text = string.Empty;
			labelDescription.text = string.Empty;
			return;
		}

		// The count is read from the integer saved under idItems+"Count".
		UpdateCount();
		
		int grade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade");
		
		// Price and currency come from ShopController helpers rather than from gradeSettings
		// directly.
		int price = ShopController.GetPrice(ShopController.chooseProductItem.baseStoredItem);
		
		TypePrice typePrice = ShopController.GetPriceType(ShopController.chooseProductItem.baseStoredItem);
		
		
		labelItemName.text = ShopController.chooseProductItem.baseStoredItem.titleName;

		priceLabel.text = price.ToString();
		coinObject.SetActive(typePrice == TypePrice.Coins);
		crystalObject.SetActive(typePrice == TypePrice.Crystal);

		if(grade == 0)
		{
			labelDescription.text = ShopController.chooseProductItem.baseStoredItem.infoText;
		}
		else
		{
			// The saved grade indexes gradeSettings directly, so it must be below its Length.
			labelDescription.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade].infoText;
		}
		
		if(ShopController.chooseProductItem.baseStoredItem.isPvEOnly)
			labelDescription.text += "\n[F59595]PVE ONLY[-]";



	}
	
	void UpdateCount()
	{

		int count = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Count");
		
		labelItemOwned.text = "OWNED: " + count;
	}
	

	public void BtnBuyClick()
	{
		ShopController.instance.BuyChooseProductItem();
		
		UpdateCount();
		// The entry's own refresh runs one frame later, through ProductItem.UpdateInfo.
		selectedItem.UpdateInfo();
	}


}
