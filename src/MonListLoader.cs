/*
 * Builds one collected-creature card per loot record when the panel is enabled and lays the cards
 * out in a grid. After a sale, cards call GridReposition through the static _this, and the layout
 * is redone at the end of the frame.
 */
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
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			CreateCard(LootController.inst.container.petIdItemCollectList[i].petId, LootController.inst.container.petIdItemCollectList[i].grade, LootController.inst.container.petIdItemCollectList[i].count);
		}
		Grid.Reposition();
	}

	/// <summary>
	/// Adds a card under the grid for one collected creature: its id, grade and count, the coins
	/// one sells for (PVEWindow.PetItemCoins), and its name and icon from the pet catalogue.
	/// </summary>
	private void CreateCard(string idPet, int grade, int count)
	{
		GameObject cardObject = Instantiate(PixelMonCard.gameObject) as GameObject;
		// After reparenting, position and scale are reset so that the grid controls the layout.
		cardObject.transform.parent = Grid.transform;
		cardObject.transform.localPosition = Vector3.zero;
		cardObject.transform.localScale = Vector3.one;
		cardObject.SetActive(true);
		PixelMonInfo card = cardObject.GetComponent<PixelMonInfo>();
		card.IdItems = idPet;
		card.Grade = grade;
		card.Count = count;
		// The sell price is 0 when no PVEWindow exists.
		card.Sell = PVEWindow.Instance != null ? PVEWindow.Instance.PetItemCoins : 0;
		BaseStoredItem item = ItemLoader.FindByItemId(idPet, ShopItemTypes.Pet);
		if (item != null)
		{
			if (card.MonName != null)
			{
				card.MonName.text = item.titleName;
			}
			if (card.IconTexture != null)
			{
				card.IconTexture.mainTexture = Resources.Load<Texture2D>(ProductItem.GetPathToIcon(idPet, ShopItemTypes.Pet, item, grade));
			}
		}
	}

	public void GridReposition()
	{
		StartCoroutine(RepositionAtEndOfFrame());
	}

	private IEnumerator RepositionAtEndOfFrame()
	{
		// Destroy takes effect only after the current frame's updates, so waiting keeps the sold
		// card out of the new layout.
		yield return new WaitForEndOfFrame();
		Grid.Reposition();
	}
}
