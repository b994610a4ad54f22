using UnityEngine;

/// <summary>
/// Going into a battle: the network controller and the start window's battle button, the lobby's window (map choice and the
/// rooms' list), room creation and passwords, the message box, the loading and disconnect windows; and the battle maps.
/// </summary>
public static partial class Scenes
{
	// The PvP maps that ChangeSceneWindow chooses from, the first its curIdLevel at start (the PvE islands, 14 and 15, are
	// registered by host/Scenes.PvE.cs, on a BattleMap too).
	static readonly int[] BattleMaps = { 3, 4 };

	// The window that WindowManager makes anew for each message (it destroys itself once shown).
	public static MessageBox MessageBoxPrefab;

	static RoomButton roomButtonPrefab;

	/// <summary>The battle maps' scenes, the message box and a room's button of the rooms' list.</summary>
	static partial void RegisterRooms()
	{
		foreach (int map in BattleMaps)
		{
			int index = map;
			EngineHost.RegisterScene(index, "Map" + index, () => BattleMap(index));
		}

		GameObject box = EngineHost.NewPrefab("UI/MessageBox");
		box.AddComponent<UIPanel>();
		MessageBoxPrefab = box.AddComponent<MessageBox>();
		MessageBoxPrefab.content = RoomsChild<UILabel>(box.transform, "content");

		GameObject room = EngineHost.NewPrefab("UI/RoomButton");
		room.AddComponent<BoxCollider>();
		roomButtonPrefab = room.AddComponent<RoomButton>();
		roomButtonPrefab.Button = room.AddComponent<UIButton>();
		roomButtonPrefab.Button.onClick.Add(new EventDelegate(roomButtonPrefab, "OnClickBtn"));
		roomButtonPrefab.Label = RoomsChild<UILabel>(room.transform, "Label");
	}

	/// <summary>Scene 1's part: the controller, the battle button, the lobby's windows.</summary>
	static partial void MenuRooms(Transform uiRoot)
	{
		Make<MultiplayerController>("MultiplayerController", null);

		StartGameWindow start = uiRoot.GetComponentInChildren<StartGameWindow>(true);
		RoomsButton(start.transform, "btnBattle", start, "OnBtnBattleClick");
		if (start.disconnectWindow == null)
		{
			start.disconnectWindow = Blank(Make<DisconnectWindow>("DisconnectWindow", start.transform));
			RoomsButton(start.disconnectWindow.okButton.transform, start.disconnectWindow, "OnBtnOkClick");
			start.disconnectWindow.gameObject.SetActive(false);
		}

		ChangeSceneWindow lobby = Window<ChangeSceneWindow>(uiRoot);
		lobby.maps = BattleMaps;
		lobby.roomButton = roomButtonPrefab;
		RoomsButton(lobby.transform, "btnNextMap", lobby, "OnBtnNextMapClick");
		RoomsButton(lobby.transform, "btnPlay", lobby, "OnBtnPlayClick");
		RoomsButton(lobby.transform, "btnNewRoom", lobby, "OnBtnCreateRoomClick");
		RoomsButton(lobby.transform, "btnLobbyBack", lobby, "OnBtnBackClick");

		RoomCreateWindow create = Window<RoomCreateWindow>(uiRoot);
		RoomsInput(create.roomName, null, null);
		RoomsButton(create.btnCreateRoom.transform, create, "OnBtnCreateRoomClick");
		RoomsButton(create.transform, "btnPassword", create, "OnBtnPasswordClick");
		RoomsButton(create.transform, "btnCreateBack", create, "OnBtnBackClick");

		PasswordWindow password = Window<PasswordWindow>(uiRoot);
		RoomsInput(password.Password_Label, password, "PasswordSubmit");
		RoomsButton(password.Submit_Btn.transform, password, "PasswordSubmit");
		RoomsButton(password.SetPassword_BTN.transform, password, "OnBtnSetPasswordClick");
		RoomsButton(password.ClearPassword_BTN.transform, password, "OnBtnClearPasswordClick");
		RoomsButton(password.transform, "btnPasswordBack", password, "OnBtnBackClick");

		RequestPasswordWindow request = Window<RequestPasswordWindow>(uiRoot);
		RoomsInput(request.password_label, null, null);
		RoomsButton(request.Accept_Btn.transform, request, "OnClickSetBtn");
		RoomsButton(request.Back_Btn.transform, request, "OnClickBackBtn");

		if (uiRoot.GetComponentInChildren<LoadingWindow>(true) == null)
		{
			Window<LoadingWindow>(uiRoot);
		}
	}

	/// <summary>A battle map: its LevelManager with the resurrect points, then the match's controllers.</summary>
	static void BattleMap(int index)
	{
		LevelManager level = Make<LevelManager>("Map" + index, null);
		level.ResurrectPoints = new GameObject[4];
		for (int i = 0; i < level.ResurrectPoints.Length; i++)
		{
			level.ResurrectPoints[i] = new GameObject("ResurrectPoint" + i);
			level.ResurrectPoints[i].transform.SetParent(level.transform, false);
			level.ResurrectPoints[i].transform.localPosition = new Vector3(10f * i, 0f, 0f);
		}
		MatchScene(index);
	}

	// The match's controllers and HUD on a battle map (host/Scenes.Match.cs).
	static partial void MatchScene(int index);

	/// <summary>A new child widget of the type.</summary>
	static T RoomsChild<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// <summary>The text field that writes into the label, and the handler its Enter calls (if any).</summary>
	static void RoomsInput(UILabel label, MonoBehaviour target, string handler)
	{
		UIInput input = label.gameObject.AddComponent<UIInput>();
		input.label = label;
		if (target != null)
		{
			input.onSubmit.Add(new EventDelegate(target, handler));
		}
	}

	/// <summary>A new child button (or the button object given) that calls the handler on a tap.</summary>
	static void RoomsButton(Transform parent, string name, MonoBehaviour target, string handler)
	{
		RoomsButton(RoomsChild<UIButton>(parent, name).transform, target, handler);
	}

	static void RoomsButton(Transform button, MonoBehaviour target, string handler)
	{
		button.gameObject.AddComponent<BoxCollider>();
		UIButton uiButton = button.GetComponent<UIButton>() ?? button.gameObject.AddComponent<UIButton>();
		uiButton.onClick.Add(new EventDelegate(target, handler));
	}
}
