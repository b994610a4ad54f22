using UnityEngine;

/// <summary>
/// The lobby window where the level of the next match is chosen.
/// </summary>
public class ChangeSceneWindow : BaseWindow
{
	public static ChangeSceneWindow instance;

	// The scene (build index) of a match loaded straight from the menu, such as the tutorial.
	public static int mapID = 3;

	// The level (build index) chosen for the next multiplayer match.
	public static int curIdLevel = 3;

	// The maps a match is played on (their scenes' build indices), in the order the map button steps through them.
	public int[] maps;

	public UILabel mapLabel;

	// The rooms of the lobby, one RoomButton (made from the roomButton template) a room.
	public UIGrid roomsGrid;

	public RoomButton roomButton;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		if (MultiplayerController.isNeedUpdateRoomsList)
		{
			MultiplayerController.isNeedUpdateRoomsList = false;
			UpdateRoomsList();
		}
	}

	/// <summary>
	/// Lists the lobby's rooms anew (a room's button stays off once clicked); a room with a password is marked locked,
	/// and its button asks for it.
	/// </summary>
	void UpdateRoomsList()
	{
		for (int i = roomsGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(roomsGrid.transform.GetChild(i).gameObject);
		}
		foreach (RoomInfo room in PhotonNetwork.GetRoomList())
		{
			GameObject go = Instantiate(roomButton.gameObject) as GameObject;
			go.name = room.name;
			go.transform.parent = roomsGrid.transform;
			RoomButton button = go.GetComponent<RoomButton>();
			button.RoomInfo = room;
			button.Password = room.customProperties["password"] as string;
			button.Label.text = room.name + " " + room.playerCount + "/" + room.maxPlayers + (string.IsNullOrEmpty(button.Password) ? "" : " (locked)");
		}
		roomsGrid.Reposition();
	}

	public override void OnShow(object data)
	{
		mapLabel.text = "Map " + curIdLevel;
		UpdateRoomsList();
	}

	/// <summary>
	/// The next map of maps becomes the one chosen.
	/// </summary>
	public void OnBtnNextMapClick()
	{
		curIdLevel = maps[(System.Array.IndexOf(maps, curIdLevel) + 1) % maps.Length];
		mapLabel.text = "Map " + curIdLevel;
	}

	/// <summary>
	/// A match on the chosen map: a room of the player's level band, or a new one.
	/// </summary>
	public void OnBtnPlayClick()
	{
		MultiplayerController.Instance.RandomRoom(curIdLevel);
	}

	public void OnBtnCreateRoomClick()
	{
		WindowManager.Instance.ShowWindow(typeof(RoomCreateWindow), true);
	}

	/// <summary>
	/// Back to the lobby's first window.
	/// </summary>
	public void OnBtnBackClick()
	{
		WindowManager.Instance.ShowWindow(typeof(StartGameWindow), true);
	}
}
