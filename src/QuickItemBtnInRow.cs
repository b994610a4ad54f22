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
