/*
 * Singleton panel that prints the loot container's coins, experience and collected pets, and shows
 * a capture result message that hides itself after four seconds.
 */
using System.Collections;
using UnityEngine;

public class LootWidget : MonoBehaviour
{
	public static LootWidget inst;

	public UILabel labelCoins;

	public UILabel labelExp;

	public UILabel labelPets;

	public UILabel PixelCubeAppliedState;

	private void Awake()
	{
		inst = this;
	}

	public void UpdateInfo()
	{
		labelCoins.text = "COINS: " + LootController.inst.container.coins;
		labelExp.text = "EXP: " + LootController.inst.container.exp;
		labelPets.text = "PETS: ";
		for (int i = 0; i < LootController.inst.container.petIdItemCollectList.Count; i++)
		{
			// Each record is appended as [id c=count g=grade].
			labelPets.text = labelPets.text + "[" + LootController.inst.container.petIdItemCollectList[i].petId + " c=" + LootController.inst.container.petIdItemCollectList[i].count + " g=" + LootController.inst.container.petIdItemCollectList[i].grade + "]";
		}
	}

	public void SetPixelCubeState(bool state, string petName)
	{
		// Stopping the pending hide first gives a new message its full four seconds; stopping by
		// name works because the coroutine is started by name.
		StopCoroutine("HidePixelCubeState");
		PixelCubeAppliedState.alpha = 1f;
		if (state)
		{
			PixelCubeAppliedState.text = "[00FF33]Nice catch! You've got " + petName + "![-]";
		}
		else
		{
			PixelCubeAppliedState.text = "[FF0000]Fail! Try again![-]";
		}
		StartCoroutine("HidePixelCubeState");
	}

	private IEnumerator HidePixelCubeState()
	{
		yield return new WaitForSeconds(4f);
		PixelCubeAppliedState.alpha = 0f;
	}

	private void OnDisable()
	{
		StopAllCoroutines();
		// Coroutines are stopped here, so the label is hidden directly.
		PixelCubeAppliedState.alpha = 0f;
	}
}
