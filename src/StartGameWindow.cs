using UnityEngine;

/// <summary>
/// The lobby's first window, from which a match, the shop or the bank is started.
/// </summary>
public class StartGameWindow : BaseWindow
{
	public static StartGameWindow instance;

	public DisconnectWindow disconnectWindow;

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

	// The money bar stays up under this window.
	public override void OnPreShow(object data = null)
	{
		WindowManager.Instance.ShowWindow(typeof(IndicatorsMoneyWindow), null);
	}

	// The battle button: the kept MultiplayerController connects (the menu's own copy of it is gone once the menu is
	// loaded again).
	public void OnBtnBattleClick()
	{
		MultiplayerController.Instance.Connect();
	}

	// The leaderboard button; LeaderBoardWindow.BackToMenu shows this window again.
	public void OnBtnLeaderBoardClick()
	{
		WindowManager.Instance.ShowWindow(typeof(LeaderBoardWindow), new WindowShowParams(true, null));
	}
}
