using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match table: every player's (and bot's) kill count, sorted best first, with the index of
/// our own player in it. The windows read playersInfo after StatisticsUpdate or FinalStatistics.
/// </summary>
public class StatisticsPlayers
{
	public class MyTypeInfo
	{
		public string pName;
		public int pPoint;
	}

	public static StatisticsPlayers Instance = new StatisticsPlayers();

	public static List<MyTypeInfo> playersInfo = new List<MyTypeInfo>();

	// Index of our player in playersInfo, null while our player is not in the match.
	public static int? activePlayerNumberInSortList;

	// True while a pause window shows the table.
	public static bool ShowInputRecord;

	/// <summary>
	/// Opening a pause window: the table is rebuilt and shown.
	/// </summary>
	public void Init()
	{
		ShowInputRecord = true;
		StatisticsUpdate();
	}

	/// <summary>
	/// Rebuilds the table from our player and the other players' units.
	/// </summary>
	public void StatisticsUpdate()
	{
		List<MyTypeInfo> list = new List<MyTypeInfo>();
		MyTypeInfo ourInfo = null;
		GameUnit ourUnit = GameController.ourGameUnitPlayer;
		if (ourUnit != null && ourUnit.gameObject != null)
		{
			ourInfo = CreateInfo(ourUnit, PhotonNetwork.offlineMode ? Settings.PlayerName : PhotonNetwork.player.name);
			list.Add(ourInfo);
		}
		if (GameController.enemyGameUnitPlayerList != null)
		{
			foreach (GameUnit unit in GameController.enemyGameUnitPlayerList)
			{
				if (unit == null || unit.gameObject == null || unit == ourUnit)
				{
					continue;
				}
				string name = PhotonNetwork.offlineMode || unit.photonView.owner == null ? unit.offlineName : unit.photonView.owner.name;
				list.Add(CreateInfo(unit, name));
			}
		}
		// Best first; equal points keep their order (our player first).
		List<MyTypeInfo> sorted = new List<MyTypeInfo>();
		for (int i = 0; i < list.Count; i++)
		{
			int at = sorted.Count;
			while (at > 0 && sorted[at - 1].pPoint < list[i].pPoint)
			{
				at--;
			}
			sorted.Insert(at, list[i]);
		}
		playersInfo = sorted;
		activePlayerNumberInSortList = ourInfo == null ? (int?)null : sorted.IndexOf(ourInfo);
	}

	/// <summary>
	/// The last seconds of a round: the table is taken once more as it stands.
	/// </summary>
	public void FinalStatistics()
	{
		StatisticsUpdate();
	}

	MyTypeInfo CreateInfo(GameUnit unit, string name)
	{
		MyTypeInfo info = new MyTypeInfo();
		info.pName = name;
		info.pPoint = unit.gameUnitInfo != null ? unit.gameUnitInfo.killCount : 0;
		return info;
	}
}
