using UnityEngine;

public class PixelMonInfo : MonoBehaviour
{
	public UITexture IconTexture;

	public UILabel MonName;

	public int Sell;

	public int Count;

	public string IdItems;

	public int Grade;

	public void SellClick()
	{
		// Pays for the whole Count, and the record gives up as many.
		LootController.inst.container.coins += Sell * Count;
		PVEWindow.Instance.UpdateInfo();
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			PetLootRecord petLootRecord = LootController.inst.container.petIdItemCollectList[i];
			if (petLootRecord.petId == IdItems && petLootRecord.grade == Grade)
			{
				// A record is removed once all its units are sold. Otherwise its count drops by the
				// card's Count.
				if (LootController.inst.container.petIdItemCollectList[i].count > Count)
				{
					LootController.inst.container.petIdItemCollectList[i].count -= Count;
				}
				else
				{
					LootController.inst.container.petIdItemCollectList.RemoveAt(i);
				}
				break;
			}
		}
		MonListLoader._this.GridReposition();
		Object.Destroy(base.gameObject);
	}
}
