using System.Collections;
using UnityEngine;

public partial class MonListLoader : MonoBehaviour
{
	public static MonListLoader _this;

	public PixelMonInfo PixelMonCard;

	public UIGrid Grid;

	private void OnEnable()
	{
		_this = this;
		// A card is built for each collected creature record. Registering _this first lets cards
		// call GridReposition.
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			CreateCard(LootController.inst.container.petIdItemCollectList[i].id_pet, LootController.inst.container.petIdItemCollectList[i].grade, LootController.inst.container.petIdItemCollectList[i].count);
		}
		Grid.Reposition();
	}

	public void GridReposition()
	{
		StartCoroutine(WaiteGrid());
	}

	private IEnumerator WaiteGrid()
	{
		// Waits until the frame ends so that a destroyed card is gone before the grid is laid out
		// again.
		yield return new WaitForEndOfFrame();
		Grid.Reposition();
	}
}
