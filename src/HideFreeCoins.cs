/*
 * Shows showObject on enable when the stored interstitial index is below 5 or
 * DailyCoinsController.DayInstall is past the stored RewardsTotalDays; otherwise it is hidden.
 */
using UnityEngine;

public class HideFreeCoins : MonoBehaviour
{
	public GameObject showObject;
	private int minInterstitialValue = 5;

	private void OnEnable()
	{
		var rewardsTotalDays = ProtectedPrefs.LoadInt("RewardsTotalDays");
		var today = DailyCoinsController.DayInstall;
		var interstitialIndex = ProtectedPrefs.LoadInt("RewardsInterstatialIndex");

		if (interstitialIndex < minInterstitialValue || (today - rewardsTotalDays > 0))
			showObject.SetActive(true);
		else
			showObject.SetActive(false);
	}
}
