/*
 * Fetches a ranking of win counts from a web server with form POSTs and shows it as a leaderboard
 * window. Start calls ChangeLeaderBoard. With a stored player id it requests the board; otherwise
 * CreateNewPlayerName and CreatePlayer register the name, store the returned id and then request
 * the board. The reply passes through JsonParse into playersBoardInfo, and Sorting orders it by
 * wins. UpdatePlayerInfo and CreateInfoPlayer then fill three fixed top rows and add cloned rows
 * to a grid. MyInfo is a separate row for the local player, shown only when the player's wins are
 * below the last listed entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class LeaderBoardWindow : BaseWindow
{
	/// <summary>
	/// Holds one parsed ranking row. PlaceInTop is 0 after parsing and is set to the 1-based rank
	/// in UpdatePlayerInfo.
	/// </summary>
	public class LeaderPlayersType
	{
		private string playerName;

		private int playerWinCount;

		private int placeInTop;

		public string PlayerName
		{
			get
			{
				return playerName;
			}
			set
			{
				playerName = value;
			}
		}

		public int PlayerWinCount
		{
			get
			{
				return playerWinCount;
			}
			set
			{
				playerWinCount = value;
			}
		}

		public int PlaceInTop
		{
			get
			{
				return placeInTop;
			}
			set
			{
				placeInTop = value;
			}
		}
	}

	/// <summary>
	/// Set in Awake and again in Start, and cleared in OnDestroy.
	/// </summary>
	public static LeaderBoardWindow Instance = null;

	public static string serverUrl = "http://leaderboard-server.example/game/action.php";

	public static string actualVersion = "0:1.0.1";

	/// <summary>
	/// First, Second and Third are fixed rows for ranks 1 to 3. PlayerInfo is the template that is
	/// cloned for rank 4 and below.
	/// </summary>
	public PlayerLeaderBoard First;

	public PlayerLeaderBoard Second;

	public PlayerLeaderBoard Third;

	public PlayerLeaderBoard PlayerInfo;

	public PlayerLeaderBoard MyInfo;

	public UIGrid Grid;

	private static Vector3 NameTopPos = new Vector3(0f, 150f, 0f);

	/// <summary>
	/// Each counter goes up on a network error for its kind of request and allows a retry only
	/// while it is below 3, so each kind gets at most three attempts. None of them is reset in this
	/// class.
	/// </summary>
	private int errorLoadCount;

	private int errorChangeNameCount;

	private int errorCreateCount;

	/// <summary>
	/// The local player's wins, read from the reply entry that has no name field. They are compared
	/// with the rows to highlight the player and to decide whether MyInfo is shown.
	/// </summary>
	private int actualPlayerWins;

	public List<PlayerLeaderBoard> playerBoardInfoWindow = new List<PlayerLeaderBoard>();

	public List<LeaderPlayersType> playersBoardInfo = new List<LeaderPlayersType>();

	private void Start()
	{
		Instance = this;
		ChangeLeaderBoard();
	}

	public override void OnShow(object data)
	{
	}

	private void UpdatePlayerInfo()
	{
		// Every recursive Sorting call ends here, so one load rebuilds the rows several times.
		// Destroying the earlier clones first leaves only the last build in the grid.
		if (playerBoardInfoWindow.Count > 0)
		{
			for (int i = 0; i < playerBoardInfoWindow.Count; i++)
			{
				UnityEngine.Object.Destroy(playerBoardInfoWindow[i].gameObject);
			}
			playerBoardInfoWindow.Clear();
		}
		// The list is sorted most wins first, so the last entry holds the lowest listed score. If
		// even that beats the player, the player is not on the board and gets the separate MyInfo
		// row.
		if (playersBoardInfo[playersBoardInfo.Count - 1].PlayerWinCount > actualPlayerWins)
		{
			MyInfo.gameObject.SetActive(true);
			MyInfo.PlayerWins.text = actualPlayerWins.ToString();
		}
		else
		{
			MyInfo.gameObject.SetActive(false);
		}
		UpdateMyInfo();
		for (int j = 0; j < playersBoardInfo.Count; j++)
		{
			playersBoardInfo[j].PlaceInTop = j + 1;
			CreateInfoPlayer(j);
		}
		Grid.Reposition();
		MyInfo.PlayerWins.text = actualPlayerWins.ToString();
		MyInfo.PlayerName.text = "... " + Settings.PlayerName;
	}

	/// <summary>
	/// Recursive in-place partition sort on PlayerWinCount over indices left..right, most wins first. When each call
	/// finishes, it rebuilds the displayed rows.
	/// </summary>
	private void Sorting(List<LeaderPlayersType> players, int left, int right)
	{
		// The pivot is the wins of the middle element. Example with wins 3, 9, 5: the pivot is 9,
		// j stops at index 1, and swapping indices 0 and 1 gives 9, 3, 5. The right part 3, 5 then
		// swaps to give 9, 5, 3.
		int pivot = players[(right - left) / 2 + left].PlayerWinCount;
		int i = left;
		int j = right;
		while (i <= j)
		{
			while (players[i].PlayerWinCount > pivot && i <= right)
			{
				i++;
			}
			while (players[j].PlayerWinCount < pivot && j >= left)
			{
				j--;
			}
			if (i <= j)
			{
				LeaderPlayersType temp = players[i];
				players[i] = players[j];
				players[j] = temp;
				i++;
				j--;
			}
		}
		// After the loop j < i, and each half is sorted only if it still holds more than one
		// element.
		if (j > left)
		{
			Sorting(players, left, j);
		}
		if (i < right)
		{
			Sorting(players, i, right);
		}
		UpdatePlayerInfo();
	}

	private void CreatePlayer()
	{
		if (!string.IsNullOrEmpty(Settings.PlayerName))
		{
			StartCoroutine(CreatePlayerIe(Settings.PlayerName));
		}
		else
		{
			Debug.Log("playerName empty");
		}
	}

	public void CreateNewPlayerName()
	{
		// With a known id the name is changed on the server. Without one, a new player is created.
		if (Settings.PlayerId != string.Empty)
		{
			StartCoroutine(NewPlayerNameIE(Settings.PlayerId, Settings.PlayerName));
			Debug.Log("CreateNewPlayerName");
		}
		else
		{
			Debug.Log("CreatePlayer");
			CreatePlayer();
		}
	}

	private void ChangeLeaderBoard()
	{
		string playerId = Settings.PlayerId;
		if (playerId != string.Empty)
		{
			StartCoroutine(ChangeLeaderBoardIe(playerId));
		}
		else
		{
			CreateNewPlayerName();
		}
	}

	private IEnumerator CreatePlayerIe(string playerName)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "create_player");
		form.AddField("name", playerName);
		form.AddField("app_version", actualVersion);
		WWW www = new WWW(serverUrl, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			errorCreateCount++;
			if (errorCreateCount < 3)
			{
				CreatePlayer();
			}
			Debug.Log("Error downloading: " + www.error);
		}
		else if (www.text != "fail")
		{
			Settings.PlayerId = www.text;
			ChangeLeaderBoard();
		}
	}

	private IEnumerator NewPlayerNameIE(string id, string newName)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "change_name");
		form.AddField("id", id);
		form.AddField("name", newName);
		form.AddField("app_version", actualVersion);
		WWW www = new WWW(serverUrl, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			errorChangeNameCount++;
			if (errorChangeNameCount < 3)
			{
				CreateNewPlayerName();
			}
			Debug.Log("Error downloading: " + www.error);
		}
		else if (www.text == "fail")
		{
			Debug.Log("CreatePlayer");
			CreatePlayer();
		}
		else
		{
			ChangeLeaderBoard();
		}
	}

	private IEnumerator ChangeLeaderBoardIe(string id)
	{
		WWWForm form = new WWWForm();
		form.AddField("action", "get_leaderboards");
		form.AddField("id", id);
		form.AddField("app_version", actualVersion);
		WWW www = new WWW(serverUrl, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			errorLoadCount++;
			if (errorLoadCount < 3)
			{
				ChangeLeaderBoard();
			}
			Debug.Log("Error downloading: " + www.error);
		}
		else if (www.text != "fail")
		{
			JsonParse(www.text);
		}
	}

	private void JsonParse(string json)
	{
		playersBoardInfo.Clear();
		JsonArray jsonArray = new JsonArray();
		jsonArray.AddRange((List<object>)json.listFromJson());
		for (int i = 0; i < jsonArray.Count; i++)
		{
			Dictionary<string, object> entry = jsonArray[i].ToString().dictionaryFromJson();
			string playerName;
			// Reading a missing key throws. An entry without a name therefore drops to the outer
			// catch and is read as the local player's own record.
			try
			{
				playerName = FilterBadWorld.FilterString(entry["name"].ToString());
				if (playerName.Length > 10)
				{
					playerName = playerName.Substring(0, 10);
				}
				int playerWinCount;
				try
				{
					playerWinCount = Convert.ToInt32(entry["wincount"].ToString());
					playersBoardInfo.Add(new LeaderPlayersType
					{
						PlayerName = playerName,
						PlayerWinCount = playerWinCount,
						PlaceInTop = 0
					});
					continue;
				}
				catch
				{
					// An entry whose wincount is missing or is not an integer is skipped.
					continue;
				}
			}
			catch
			{
				try
				{
					// Reading "me" only checks that the key exists. Without it the entry is
					// skipped and actualPlayerWins keeps its value.
					string me = entry["me"].ToString();
					actualPlayerWins = Convert.ToInt32(entry["wincount"].ToString());
					continue;
				}
				catch
				{
					continue;
				}
			}
		}
		// An answer without ranking rows leaves the board as it was.
		if (playersBoardInfo.Count > 0)
		{
			Sorting(playersBoardInfo, 0, playersBoardInfo.Count - 1);
		}
	}

	private void CreateInfoPlayer(int i)
	{
		bool isPlayer = false;
		Color red = Color.red;
		// The local player is matched by both name and win count. A match hides MyInfo, because
		// the player already appears in the list, and turns that row's text red.
		if (playersBoardInfo[i].PlayerName == Settings.PlayerName && playersBoardInfo[i].PlayerWinCount == actualPlayerWins)
		{
			isPlayer = true;
			MyInfo.gameObject.SetActive(false);
			UpdateMyInfo();
		}
		switch (i)
		{
		case 0:
			First.PlayerName.text = playersBoardInfo[i].PlayerName;
			First.PlayerWins.text = playersBoardInfo[i].PlayerWinCount.ToString();
			if (isPlayer)
			{
				First.PlayerName.color = red;
				First.PlayerWins.color = red;
			}
			break;
		case 1:
			Second.PlayerName.text = playersBoardInfo[i].PlayerName;
			Second.PlayerWins.text = playersBoardInfo[i].PlayerWinCount.ToString();
			if (isPlayer)
			{
				Second.PlayerName.color = red;
				Second.PlayerWins.color = red;
			}
			break;
		case 2:
			Third.PlayerName.text = playersBoardInfo[i].PlayerName;
			Third.PlayerWins.text = playersBoardInfo[i].PlayerWinCount.ToString();
			if (isPlayer)
			{
				Third.PlayerName.color = red;
				Third.PlayerWins.color = red;
			}
			break;
		default:
		{
			// Ranks 4 and up clone the PlayerInfo template and name the clone with its two-digit
			// rank (index 3 gives 04). The clone is parented to Grid at zero position and unit
			// scale, and Grid.Reposition then lays the clones out.
			PlayerLeaderBoard playerLeaderBoard = UnityEngine.Object.Instantiate(PlayerInfo) as PlayerLeaderBoard;
			playerLeaderBoard.name = string.Format("{0:00}", i + 1);
			playerBoardInfoWindow.Add(playerLeaderBoard);
			int index = playerBoardInfoWindow.Count - 1;
			playerBoardInfoWindow[index].gameObject.SetActive(true);
			if (isPlayer)
			{
				playerBoardInfoWindow[index].PlayerName.color = red;
				playerBoardInfoWindow[index].PlayerWins.color = red;
			}
			playerBoardInfoWindow[index].PlayerName.text = string.Format("{0:0}", i + 1) + ". " + playersBoardInfo[i].PlayerName;
			playerBoardInfoWindow[index].PlayerWins.text = playersBoardInfo[i].PlayerWinCount.ToString();
			playerBoardInfoWindow[index].gameObject.transform.parent = Grid.gameObject.transform;
			playerBoardInfoWindow[index].gameObject.transform.localPosition = Vector3.zero;
			playerBoardInfoWindow[index].gameObject.transform.localScale = Vector3.one;
			// Odd indices get a fully transparent background. Ranks 4 and 6 show none while ranks
			// 5 and 7 keep the template's background, which gives alternating stripes.
			if (i % 2 != 0)
			{
				playerBoardInfoWindow[index].PlayerBg.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
			}
			break;
		}
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackToMenu();
		}
	}

	private void UpdateMyInfo()
	{
		if (MyInfo.gameObject.activeSelf)
		{
			MyInfo.gameObject.transform.localPosition = Vector3.zero;
		}
		else
		{
			MyInfo.gameObject.transform.localPosition = new Vector3(0f, -35f, 0f);
		}
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public void BackToMenu()
	{
		// With a main menu controller present, the lobby and StartGameWindow are shown. Otherwise
		// PausePvEWindow is opened.
		if (MainMenuController.instance != null)
		{
			MainMenuController.instance.ShowLobby3D();
			WindowShowParams showParams = new WindowShowParams(true, null);
			WindowManager.Instance.ShowWindow(typeof(StartGameWindow), showParams);
		}
		else
		{
			WindowShowParams showParams = new WindowShowParams(true, null);
			WindowManager.Instance.ShowWindow(typeof(PausePvEWindow), showParams);
		}
	}
}
