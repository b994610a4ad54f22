using UnityEngine;

public class QuickItemBtnInRow : MonoBehaviour {

	int count;
	int itemIndex;
	public UILabel countLabel;
	
	void Start () {
	
	}

	
	void Update () {
	
	}
	
	/// <summary>
	/// Called by the row that creates the button: the stored count, the item's index in
	/// ShopPreloader.ShopCatInfo (QuickItemTypes order) and its icon.
	/// </summary>
	public void Init(int count, int itemIndex, Texture tex){
		this.count = count;
		this.itemIndex = itemIndex;
		GetComponent<UITexture>().mainTexture = tex;
		countLabel.text = count.ToString();
	}
	
	/// <summary>
	/// Uses the item, then rereads its stored count to refresh the label.
	/// </summary>
	public void OnBtnClick(){
		QuickItemsController.UseItem((QuickItemTypes)itemIndex,true);
		int newCount = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[itemIndex]+"Count");
		if(count>0){
			countLabel.text = newCount.ToString();
		}
		if(QuickItemsAnimated.Ref != null){
			QuickItemsAnimated.Ref.OnItemButtonClick();
		}
	}
}
