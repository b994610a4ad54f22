using UnityEngine;

/// <summary>
/// The window where a room is made; pass is the room's password (set by PasswordWindow).
/// </summary>
public class RoomCreateWindow : BaseWindow
{
	public static RoomCreateWindow instance;

	public static string pass = null;

	public UIButton btnCreateRoom;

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
}
