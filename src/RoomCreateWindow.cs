using UnityEngine;

/// <summary>
/// The window where a room is made; pass is the room's password (set by PasswordWindow).
/// </summary>
public class RoomCreateWindow : BaseWindow
{
	public static RoomCreateWindow instance;

	public static string pass = null;

	public UIButton btnCreateRoom;

	// The name typed for the new room.
	public UILabel roomName;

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

	/// <summary>
	/// Makes the room under the name typed, with pass as its password. It is kept out of random matchmaking
	/// (it has no level band), and is joined from the rooms' list.
	/// </summary>
	public void OnBtnCreateRoomClick()
	{
		btnCreateRoom.isEnabled = false;
		ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
		roomProperties.Add("password", pass ?? "");
		RoomOptions roomOptions = new RoomOptions();
		roomOptions.maxPlayers = MultiplayerController.maxPlayersPerRoom;
		roomOptions.customRoomProperties = roomProperties;
		roomOptions.customRoomPropertiesForLobby = new string[] {"password"};
		PhotonNetwork.CreateRoom(roomName.text, roomOptions, MultiplayerController.lobby);
	}

	public void OnBtnPasswordClick()
	{
		WindowManager.Instance.ShowWindow(typeof(PasswordWindow), true);
	}

	public void OnBtnBackClick()
	{
		WindowManager.Instance.ShowWindow(typeof(ChangeSceneWindow), true);
	}
}
