using UnityEngine;

public static partial class Scenes
{
	/// <summary>Scene 1: the menu, its windows under the UIRoot with the WindowManager, and the 3D lobby.</summary>
	static void Menu()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		Window<StartGameWindow>(uiRoot.transform);
		MenuLobby(uiRoot.transform);
		MenuShop(uiRoot.transform);
		MenuBank(uiRoot.transform);
		MenuRooms(uiRoot.transform);
		MenuTutorial(uiRoot.transform);
		MenuLeaderBoard(uiRoot.transform);
		uiRoot.AddComponent<WindowManager>().windowPrefabs = new BaseWindow[] { MessageBoxPrefab };
	}

	// Each part of the menu adds its objects and windows, in a file of its own.
	static partial void MenuLobby(Transform uiRoot);
	static partial void MenuShop(Transform uiRoot);
	static partial void MenuBank(Transform uiRoot);
	static partial void MenuRooms(Transform uiRoot);
	static partial void MenuTutorial(Transform uiRoot);
	static partial void MenuLeaderBoard(Transform uiRoot);

	/// <summary>A window under the UIRoot: its panel, its script with blank widgets, hidden until shown.</summary>
	public static T Window<T>(Transform uiRoot) where T : BaseWindow
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(uiRoot, false);
		go.AddComponent<UIPanel>().alpha = 0f;
		return Blank(go.AddComponent<T>());
	}
}
