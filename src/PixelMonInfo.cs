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
		// Pays for the whole Count, although only one record entry is decremented below.
		LootController.inst.container.coins += Sell * Count;
		PVEWindow.Instance.UpdateInfo();
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			PetLootRecord petLootRecord = LootController.inst.container.petIdItemCollectList[i];
			if (petLootRecord.petId == IdItems && petLootRecord.itemPickupId == Grade)
			{
				// A record is removed only when its last unit is sold. Otherwise its count drops
				// by one.
				if (LootController.inst.container.petIdItemCollectList[i].remainingTicks > 1)
				{
					LootController.inst.container.petIdItemCollectList[i].remainingTicks--;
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
