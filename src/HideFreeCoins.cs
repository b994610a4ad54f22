using UnityEngine;

/// <summary>
/// Shows the free-coins object while the interstitial index is below 5 or reward days remain.
/// </summary>
public class HideFreeCoins : MonoBehaviour
{
	public GameObject showObject;
	private int minInterstatialValue = 5;

	/// <summary>
	/// Checked only on enable, not while the object stays active.
	/// </summary>
	private void OnEnable()
	{
		var RewardsTotalDays = ProtectedPrefs.LoadInt("RewardsTotalDays");
		var DailyRewardSystemSettingsTotalDays = DailyCoinsController.DayInstall;
		var RewardsInterstatialIndex = ProtectedPrefs.LoadInt("RewardsInterstatialIndex");

		if (RewardsInterstatialIndex < minInterstatialValue || (DailyRewardSystemSettingsTotalDays - RewardsTotalDays > 0))
			showObject.SetActive(true);
		else
			showObject.SetActive(false);
	}
}
