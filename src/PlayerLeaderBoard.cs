using UnityEngine;

/// <summary>
/// One row of the leaderboard: the player's name, wins and background.
/// </summary>
public class PlayerLeaderBoard : MonoBehaviour
{
	public UILabel PlayerName;

	public UILabel PlayerWins;

	public UIWidget PlayerBg;
}
