using UnityEngine;

public static partial class Scenes
{
	/// <summary>Scene 1: the menu, its windows under the UIRoot with the WindowManager, and the 3D lobby.</summary>
	static void Menu()
	{
		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		Window<StartGameWindow>(uiRoot.transform);
		uiRoot.AddComponent<WindowManager>();
	}

	/// <summary>A window under the UIRoot: its panel, its script with blank widgets, hidden until shown.</summary>
	public static T Window<T>(Transform uiRoot) where T : BaseWindow
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(uiRoot, false);
		go.AddComponent<UIPanel>().alpha = 0f;
		return Blank(go.AddComponent<T>());
	}
}
