/*
 * Runs a fold-out row of quick-item buttons. Start builds hidden buttons stacked at x = 0.
 * OnClickContainer slides them out to the left with staggered delays, fades the preview icon and
 * sets a 3-second timer. Update folds the row back when the timer runs out. OnItemButtonClick,
 * reached through the static Ref, folds it back at once. Folding runs in reverse stagger, and each
 * button is hidden when it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickItemsAnimated : MonoBehaviour {

	private Vector2 size;
	private class QuickItem {
		public GameObject go;
		public UITexture texture;
		public UILabel label;
		public Vector3 pos;
	}

	public static QuickItemsAnimated Ref;

	public GameObject QuickItemPrefab;
	public UITexture previewIcon;
	private float gap;
	private float timestamp;
	private List<QuickItem> quickItems = new List<QuickItem>();
	private void Awake()
	{
		Ref = this;
	}
	IEnumerator Start () {
		yield return null;
		size = QuickItemPrefab.GetComponent<UITexture>().localSize;
		gap = size.x * 0.15f;
		int defaultDepth = QuickItemPrefab.GetComponent<UITexture>().depth;
		// There are up to five buttons, one for each leading ShopCatInfo entry. Outside PvE,
		// pve-only items are skipped, so a button's list position can differ from its shop index
		// i, which is what Init receives.
		for (int i = 0; i < 5; i++) {
			int grade = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[i] + "Grade");

			if(GameController.instance.gameMode!=GameModes.PvE && ShopPreloader.pveOnlyItems.Contains(ShopPreloader.ShopCatInfo[i])){continue;}

			string resourcesPath = "UI/Shop/QuickItems/" + ShopPreloader.ShopCatInfo[i] + (grade + 1);

			Texture tex = Resources.Load(resourcesPath) as Texture;
			int count = ProtectedPrefs.LoadInt(ShopPreloader.ShopCatInfo[i] + "Count");

			QuickItem quickItem = new QuickItem();
			GameObject display = Instantiate(QuickItemPrefab) as GameObject;
			// Depth falls as i rises, so earlier buttons draw above later ones while they are
			// stacked.
			display.GetComponent<UITexture>().depth = defaultDepth - i;
			quickItem.go = display;
			display.transform.SetParent(transform);
			display.transform.localScale = new Vector3(1f, 1f, 1f);
			display.transform.localPosition = Vector3.zero;
			display.GetComponent<QuickItemBtnInRow>().Init(count, i, tex);
			quickItem.go.SetActive(false);
			quickItems.Add (quickItem);
		}
	}

	void Update () {
		if (timestamp > 0) {
			timestamp -= Time.deltaTime;
			if (timestamp < 0) {
				for (int i = quickItems.Count - 1; i >= 0; --i) {
					// Reverse stagger: with 4 buttons, button 3 moves at once and button 0 moves
					// after 0.3 seconds.
					StartCoroutine(AnimateButtons(-1, i, -i * size.x, 0f, i * 0.1f, (quickItems.Count - 1 - i) * 0.1f));
				}
				timestamp = 0;
			}
		}
	}

	public void OnClickContainer(){
		timestamp = 3;
		for (int i = 0; i < quickItems.Count; ++i) {
			StartCoroutine(AnimateButtons(1, i, 0, -i * size.x, i * 0.1f, 0));
		}
		StartCoroutine(ChangePreviewButton(true));
	}

	public void OnItemButtonClick() {
		// A nonzero timestamp means the row is open. Resetting it to 0 keeps Update from folding
		// the row a second time.
		if (timestamp != 0) {
			for (int i = quickItems.Count - 1; i >= 0; --i) {
				StartCoroutine(AnimateButtons(-1, i, -i * size.x, 0, i * 0.1f, (quickItems.Count - 1 - i) * 0.1f));
			}
			timestamp = 0;
		}
	}

	IEnumerator ChangePreviewButton(bool state) {

		// With true, the icon fades from 1 to 0 while it swells to 1.2. With false, it fades back
		// in. Either way the scale ends at 1.
		previewIcon.alpha = state ? 1 : 0;
		float duration = 0.25f;
		float time = 0;
		
		while (time < duration)
		{
			float scale = 1 + (time / duration) * 0.2f;
			previewIcon.transform.localScale = new Vector3(scale, scale, scale);
			previewIcon.alpha = state ? 1 - time / duration : time / duration;
			yield return null;
			time += Time.deltaTime;
		}
		
		previewIcon.transform.localScale = new Vector3(1, 1, 1);
		previewIcon.alpha = state ? 0 : 1;
	}


	/// <summary>
	/// Slides one button from startX to finalX over 0.2s after startTime (closeTime when folding
	/// back); when folding back it is hidden at the end.
	/// </summary>
	IEnumerator AnimateButtons(int direction, int i, float startX, float finalX, float startTime, float closeTime) {
		yield return new WaitForSeconds(direction < 0 ? closeTime : startTime);
		quickItems[i].go.SetActive(true);
		float duration = 0.2f;
		float time = 0;
		
		while (time < duration)
		{
			quickItems[i].go.transform.localPosition = new Vector3(Mathf.Lerp(startX, finalX, time/duration), quickItems[i].go.transform.localPosition.y, 0);
			// The preview icon fades back in from button 1's fold, restarted on each frame of that
			// slide. With a single button, nothing here brings it back.
			if (direction < 0 && i == 1) { StartCoroutine(ChangePreviewButton(false)); }
			yield return null;
			time += Time.deltaTime;
		}
		
		quickItems[i].go.transform.localPosition = new Vector3(finalX, quickItems[i].go.transform.localPosition.y, 0);
		if (direction < 0) {

			quickItems[i].go.SetActive(false);
		}
	}
}
