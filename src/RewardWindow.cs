using UnityEngine;

/// <summary>
/// The window that shows the reward at the end of a won (or drawn) match and grants it: the coins are added to the
/// player's saved coins and the exp goes through GameUnitInfo.AddExp, which opens the LevelUpWindow on a new level.
/// </summary>
public class RewardWindow : BaseWindow
{
	public int rewardCoins = 50;
	public int rewardExp = 100;
	public UILabel coinsLabel;
	public UILabel expLabel;

	public override void OnShow(object data)
	{
		coinsLabel.text = "+" + rewardCoins;
		expLabel.text = "+" + rewardExp;
		Settings.CoinsCount += rewardCoins;
		GameUnitInfo.AddExp(rewardExp, ExpTableType.Player);
	}
}
