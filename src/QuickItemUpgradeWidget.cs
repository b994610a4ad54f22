/*
 * Shows the next upgrade of the selected quick item. Each frame it compares WindowShopGun's
 * selection with the cached one and rebuilds on a change. The labels are read from
 * ShopController.chooseProductItem, so both selections are expected to name the same item. At the
 * top grade it hides itself and the weapon platform. Otherwise it fills the name, description and
 * price, and spawns its own preview under PlatformWeapon's child, which it destroys on rebuild or
 * disable.
 */
using UnityEngine;

public class QuickItemUpgradeWidget : MonoBehaviour 
{
	public static QuickItemUpgradeWidget instance;
	
	public UILabel labelItemName;
	public UILabel labelDescription;
	public UILabel priceLabel;
	public GameObject coinObject;
	public GameObject crystalObject;
	
	
	public UILabel labelBlock;
	public UIPanel panelBlock;
	
	private ProductItem selectedItem;
	private UIWidget selfWidget;
	private GameObject itemInstance;
	
	
	
	void Awake()
	{
		instance = this;
		selfWidget = GetComponent<UIWidget>();
	}
	
	private void OnEnable()
	{
		// Update fades the block panel by 0.25 alpha per second, so a full panel fades out in 4
		// seconds.
		panelBlock.alpha = 0;
		UpdateInfo();
	}
	
	private void OnDisable()
	{
		labelItemName.text = string.Empty;
		labelDescription.text = string.Empty;
		
		if(itemInstance != null)
			Destroy(itemInstance);
		
		selectedItem = null;
	}
	

	
	void Update () 
	{
		if(WindowShopGun.instance == null)
			return;
		
		// Compared by reference; any new selection triggers a full rebuild, including a fresh
		// preview.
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
		
		if(selectedItem == null || selectedItem.shopItemType != ShopItemTypes.QuickItems)
		{
			labelItemName.text = string.Empty;
			labelDescription.text = string.Empty;
			return;
		}

		// Next grade is the saved grade plus one, e.g. saved 0 gives 1.
		int grade = ProtectedPrefs.LoadInt(ShopController.chooseProductItem.idItems + "Grade") + 1;
		
		// Past the last entry there is nothing to offer: with 3 gradeSettings and saved grade 2,
		// grade 3 hides the widget.
		if(grade >= ShopController.chooseProductItem.baseStoredItem.gradeSettings.Length)
		{
			selfWidget.alpha = 0;
			PlatformWeapon.instance.gameObject.SetActive(false);
			return;
		}
		
		selfWidget.alpha = 1;
		PlatformWeapon.instance.gameObject.SetActive(true);
		
		
		// The label shows one past the index, so grade 1 reads "LVL2".
		labelItemName.text = ShopController.chooseProductItem.baseStoredItem.titleName + " LVL" + (grade + 1);

		// grade is 0 only when the saved value is -1; then the base item's text and price apply.
		if(grade == 0)
		{
			labelDescription.text = ShopController.chooseProductItem.baseStoredItem.infoText;
			
			priceLabel.text = ShopController.chooseProductItem.baseStoredItem.price.ToString();
			coinObject.SetActive(ShopController.chooseProductItem.baseStoredItem.typePrice == TypePrice.Coins);
			crystalObject.SetActive(ShopController.chooseProductItem.baseStoredItem.typePrice == TypePrice.Crystal);
		}
		else
		{
			labelDescription.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade].infoText;
			
			priceLabel.text = ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade].price.ToString();
			coinObject.SetActive(ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade].typePrice == TypePrice.Coins);
			crystalObject.SetActive(ShopController.chooseProductItem.baseStoredItem.gradeSettings[grade].typePrice == TypePrice.Crystal);
		}

		if(ShopController.chooseProductItem.baseStoredItem.isPvEOnly)
			labelDescription.text += "\n[F59595]PVE ONLY[-]";

		if(itemInstance != null)
			Destroy(itemInstance);
		itemInstance = GameObject.Instantiate(ShopController.chooseProductItem.baseStoredItem.instance) as GameObject;
		itemInstance.transform.localScale = ShopController.chooseProductItem.baseStoredItem.shopLocalScale;
		itemInstance.transform.parent = PlatformWeapon.instance.child.transform;
		itemInstance.transform.localPosition = ShopController.chooseProductItem.baseStoredItem.shopLocalPosition;
		itemInstance.transform.localEulerAngles = new UnityEngine.Vector3(ShopController.chooseProductItem.baseStoredItem.shopLocalRotation.x , -ShopController.chooseProductItem.baseStoredItem.shopLocalRotation.y, ShopController.chooseProductItem.baseStoredItem.shopLocalRotation.z);
		
		Bonus bonus = itemInstance.GetComponent<Bonus>();
		
		if(bonus != null)
		{
			bonus.quickItemType = (QuickItemTypes)ShopController.chooseProductItem.baseStoredItem.orderNumber;
			// The preview's Bonus gets the next grade, unlike ProductItem, which passes the saved
			// one.
			bonus.Init(grade);
		}
		
		RotateObject ro = itemInstance.GetComponentInChildren<RotateObject>();
		
		if(ro != null)
			ro.rotateAngles = Vector3.zero;
	}
	
	public void BtnUpgradeClick()
	{
		ShopController.instance.UpgradeProductItemWithId(ShopController.chooseProductItem.idItems);
		
		// Both widgets re-read the saved grade after the upgrade.
		UpdateInfo();
		
		QuickItemWidget.instance.UpdateInfo();
	}
}
