using UnityEngine;

public class QuickItemBtnInRow : MonoBehaviour {

	int count;
	int klass;
	public UILabel countLabel;
	
	void Start () {
	
	}

	
	void Update () {
	
	}
	
	/// <summary>
	/// Called by the row that creates the button: the stored count, the item's index in
	/// ShopPreloader.ShopCatInfo (QuickItemTypes order) and its icon.
	/// </summary>
	public void Init(int count, int klass, Texture tex){
		this.count = count;
		this.klass = klass;
		GetComponent<UITexture>().mainTexture = tex;
		countLabel.text = count.ToString();
	}
	
	/// <summary>
	/// Uses the item, then rereads its stored count to refresh the label.
	/// </summary>
	public void OnBtnClick(){
		QuickItemsController.UseItem((QuickItemTypes)klass,true);
		int thenewcount = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[klass]+"Count");
		if(count>0){
			countLabel.text = thenewcount.ToString();
		}
		if(QuickItemsAnimated.Ref != null){
			QuickItemsAnimated.Ref.OnItemButtonClick();
		}
	}
}
