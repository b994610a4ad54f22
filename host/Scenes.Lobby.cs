using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterLobby()
	{
		PlayerPrefab();
	}

	/// <summary>
	/// The menu's 3D lobby (the player on his platform, the five pet pedestals of the carousel, the shop's display stand)
	/// and the lobby's widgets under the UIRoot: the carousel's arrows, its touch areas and the music and sound toggles on
	/// the start window, the money bar.
	/// </summary>
	static partial void MenuLobby(Transform uiRoot)
	{
		// The UI's camera, which the touch areas measure themselves with: one screen pixel a unit.
		Camera camera = LobbyChild("Camera", uiRoot).AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = Screen.height * 0.5f;
		camera.gameObject.AddComponent<UICamera>();

		GameObject lobby = new GameObject("Lobby3D");
		MainMenuController menu = Make<MainMenuController>("MainMenuController", null);
		menu.hideForBank = new[] { lobby };
		menu.heightToHide = 7f;
		menu.standartBackground = new Texture2D(2, 2) { name = "standartBackground" };
		menu.bankBackground = new Texture2D(2, 2) { name = "bankBackground" };
		menu.backgroundMaterial = new Material((Shader)null);
		menu.gameObject.AddComponent<SwipeMenuPlatforms>();

		// CreatePlayer puts the player under the platform's first grandchild.
		menu.playerPlatform = LobbyChild("PlayerPlatform", lobby.transform);
		menu.playerPlatform.transform.position = new Vector3(2.3f, 0f, 3f);
		LobbyChild("PlayerPoint", LobbyChild("Stand", menu.playerPlatform.transform).transform);

		// The carousel: index 0 is the front slot.
		menu.petPlatforms = new PetPlatformController[5];
		for (int i = 0; i < menu.petPlatforms.Length; i++)
		{
			PetPlatformController pedestal = Make<PetPlatformController>("PetPlatform" + i, lobby.transform);
			float angle = i * Mathf.PI * 2f / menu.petPlatforms.Length;
			pedestal.transform.position = new Vector3(-1.5f + Mathf.Sin(angle) * 2f, 0f, 1f - Mathf.Cos(angle) * 2f);
			pedestal.startIndex = i;
			pedestal.index = i;
			pedestal.childObject = LobbyChild("Pet", pedestal.transform).transform;
			PetPlatformTouchZone zone = Make<PetPlatformTouchZone>("TouchZone" + i, pedestal.childObject);
			LobbyButton(zone.gameObject, zone, "Click");
			menu.petPlatforms[i] = pedestal;
		}

		PlatformWeapon stand = Make<PlatformWeapon>("PlatformWeapon", lobby.transform);
		stand.playerPlatform = menu.playerPlatform.transform;
		stand.child = LobbyChild("Item", stand.transform);
		stand.rotateObject = stand.child.AddComponent<RotateObject>();
		stand.child.SetActive(false);

		// The start window's arrows, touch areas (a drag spins what stands there), notice and options.
		Transform start = uiRoot.GetComponentInChildren<StartGameWindow>(true).transform;
		PlatformRotateButton left = Make<PlatformRotateButton>("ArrowLeft", start);
		LobbyButton(left.gameObject, left, "ChangePetPlatformLeft");
		PlatformRotateButton right = Make<PlatformRotateButton>("ArrowRight", start);
		LobbyButton(right.gameObject, right, "ChangePetPlatformRight");
		LobbyTouchArea("PetsTouchArea", start, RotateObjectTypes.PetPlatform, new Vector3(200f, 60f, 0f), 500, 240);
		LobbyTouchArea("PlayerTouchArea", start, RotateObjectTypes.PlayerPlatform, new Vector3(-380f, -40f, 0f), 300, 440);
		Make<ScaleObject>("Notice", start);

		// Music and sound: each toggle shows the picture of its state.
		BtnMusic music = Make<BtnMusic>("BtnMusic", start);
		music.curTgBtn = LobbyToggle(music.gameObject, "Music");
		BtnSound sound = Make<BtnSound>("BtnSound", start);
		sound.curTgBtn = LobbyToggle(sound.gameObject, "Sound");

		IndicatorsMoneyWindow money = Window<IndicatorsMoneyWindow>(uiRoot);
		LobbyButton(money.ButtonAddCoins.gameObject, money, "ShowBank");
		LobbyButton(Make<UIButton>("ButtonFreeCoins", money.transform).gameObject, money, "ShowBankFree");
	}

	/// <summary>A button as the scene wires it: a collider and a UIButton that calls the handler.</summary>
	static void LobbyButton(GameObject go, MonoBehaviour target, string handler)
	{
		go.AddComponent<BoxCollider>();
		UIButton button = go.GetComponent<UIButton>();
		if (button == null)
		{
			button = go.AddComponent<UIButton>();
		}
		button.onClick.Add(new EventDelegate(target, handler));
	}

	/// <summary>The ToggleButton of BtnMusic or BtnSound, with its on and off pictures (a label stands for each).</summary>
	static ToggleButton LobbyToggle(GameObject go, string what)
	{
		go.AddComponent<BoxCollider>();
		ToggleButton button = go.AddComponent<ToggleButton>();
		UILabel on = Make<UILabel>(what + "On", go.transform);
		on.text = what + " on";
		button.activeSprite = on.gameObject;
		UILabel off = Make<UILabel>(what + "Off", go.transform);
		off.text = what + " off";
		button.inactiveSprite = off.gameObject;
		return button;
	}

	/// <summary>A screen area (a widget, in pixels from the screen's centre) where a drag spins a platform.</summary>
	static void LobbyTouchArea(string name, Transform parent, RotateObjectTypes type, Vector3 position, int width, int height)
	{
		UIWidget area = Make<UIWidget>(name, parent);
		area.transform.localPosition = position;
		area.width = width;
		area.height = height;
		area.gameObject.AddComponent<RotatePlatformByTouch>().rotateObjectType = type;
	}
}
