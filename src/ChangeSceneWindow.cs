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
	/// Back to the lobby's first window.
	/// </summary>
	public void OnBtnBackClick()
	{
		WindowManager.Instance.ShowWindow(typeof(StartGameWindow), true);
	}
}
