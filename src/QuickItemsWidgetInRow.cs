/*
 * One frame after start, builds a fixed, centred row of quick-item buttons, one for each of the
 * first five ShopCatInfo entries, leaving out pve-only items outside PvE. Each button is
 * initialised with its stored count, its shop index and its grade icon from Resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickItemsWidgetInRow : MonoBehaviour {

    public GameObject QuickItemPrefab;
    private Vector2 size;
    private float gap;
    private List<QuickItem> quickItems = new List<QuickItem>();

    private class QuickItem 
	{
        public GameObject go;
        public UITexture texture;
        public UILabel label;
        public Vector3 pos;
    }
    
	
    IEnumerator Start ()
	{
		yield return null;

        size = QuickItemPrefab.GetComponent<UITexture>().localSize;
        // With gap at zero, the buttons sit edge to edge.
        gap = size.x*0;
        
        for (int i = 0; i < 5; i++)
		{
            int grade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[i] + "Grade");

			Debug.Log(GameController.instance.gameMode.ToString());
			if(GameController.instance.gameMode!=GameModes.PvE && ShopPreloader.pveOnlyItems.Contains(ShopPreloader.ShopCatInfo[i])){continue;}

			string resourcesPath = "UI/Shop/QuickItems/" + ShopPreloader.ShopCatInfo[i] + (grade + 1);
var tex = Resources.Load(resourcesPath) as Texture;
			int count = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[i] + "Count");

			QuickItem quickItem = new QuickItem();
            GameObject display = Instantiate(QuickItemPrefab) as GameObject;
            quickItem.go = display;
            display.transform.SetParent(transform);
            display.transform.localScale = new Vector3(1f, 1f, 1f);

            // i is the shop index, not the row position, because skipped entries leave gaps.
            display.GetComponent<QuickItemBtnInRow>().Init(count, i, tex);

            quickItems.Add (quickItem);
        }
		
		// This centres the row on x = 0: three buttons of width 100 are placed at -100, 0 and 100.
		float posX = - (quickItems. Count * 0.5f * size.x + (quickItems.Count - 1) * 0.5f * gap) + size.x * 0.5f;
		for (int i = 0; i < quickItems.Count; ++i) {
			quickItems[i].go.transform.localPosition = new Vector3(posX, 0 , 0);
			posX += size.x + gap;
		}

		yield return null;
    }

    void Update () {
    }
}
