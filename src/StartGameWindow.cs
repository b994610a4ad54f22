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
}
