/*
 * Bank screen with three tabs, each pairing a button sprite with a content container. The click
 * handlers switch which sprite is enabled and which container is active, and OnEnable resets to
 * the same state CoinsClick produces. Opening also shows the money indicators window and, in a
 * game scene, hides the player platform and weapon and turns on the background camera. Escape or
 * BackToMenu goes to the lobby start window when a main menu exists, otherwise to the PvE pause
 * window.
 */
using Valdavio;
using UnityEngine;
using UnityEngine.Assertions;

public class BankWindow : BaseWindow
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; OnEnable reads it, relying on Unity running Awake
	/// before OnEnable on the same object.
	/// </summary>
	public static BankWindow instance;

	public UISprite CrystalsBtn;

	public UISprite CoinsBtn;

	public UISprite FreeCoinsBtn;

	public GameObject ContainerCrystals;

	public GameObject ContainerCoins;

	public GameObject ContainerFreeCoins;

	public UILabel EventSliderWeeklyLabel;

	public GameObject EventWeeklyEvent;

	public Transform sniperCamOffset;

	private void Awake()
	{
		BankWindow.instance = this;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Leaving from the free coins tab also unsubscribes the daily coins controller and
			// calls the ad script's GoBack before the usual return.
			if (ContainerFreeCoins.activeSelf && AppodealScript.ins != null)
			{
				DailyCoinsController.Instance.Unsubscribe();
				AppodealScript.ins.GoBack();
			}
			BackToMenu();
		}
	}

	private void OnEnable()
	{
		WindowShowParams windowShowParams = new WindowShowParams(false);
		WindowManager.Instance.ShowWindow((typeof(IndicatorsMoneyWindow)), windowShowParams);
		this.ContainerCrystals.SetActive(true);
		this.ContainerCoins.SetActive(false);
		this.ContainerFreeCoins.SetActive(false);
		this.CrystalsBtn.enabled = false;
		this.CoinsBtn.enabled = true;
		this.FreeCoinsBtn.enabled = false;
		// The weekly event label and marker are shown only while the x3 event manager reports
		// active.
		BankWindow.instance.EventSliderWeeklyLabel.enabled = EventX3Manager.Instance.isActive;
		this.EventWeeklyEvent.SetActive(EventX3Manager.Instance.isActive);
		// GameController is null outside a game scene; in one, the platform and weapon objects are
		// hidden and the background camera is enabled.
		if (GameController.instance != null)
		{
			GameController.instance.cameraBG.SetActive(true);
			GameController.instance.playerPlatform.SetActive(false);
			PlatformWeapon.instance.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		BankWindow.instance = null;
	}

	public override void OnInit()
	{
	}

	public override void OnPreShow(object data = null)
	{
	}

	public override void OnShow(object data = null)
	{
	}

	public override void OnHide()
	{
	}

	/// <summary>
	/// Enables the crystals sprite but activates ContainerCoins; each of the three handlers leaves
	/// exactly one container active.
	/// </summary>
	public void CrystalsClick()
	{
		this.CrystalsBtn.enabled = true;
		this.CoinsBtn.enabled = false;
		this.FreeCoinsBtn.enabled = false;
		this.ContainerCrystals.SetActive(false);
		this.ContainerCoins.SetActive(true);
		this.ContainerFreeCoins.SetActive(false);
	}

	public void DailyCoinsClick()
	{
		this.CrystalsBtn.enabled = false;
		this.CoinsBtn.enabled = false;
		this.FreeCoinsBtn.enabled = true;
		this.ContainerCrystals.SetActive(false);
		this.ContainerCoins.SetActive(false);
		this.ContainerFreeCoins.SetActive(true);
	}

	public void CoinsClick()
	{
		this.CrystalsBtn.enabled = false;
		this.CoinsBtn.enabled = true;
		this.FreeCoinsBtn.enabled = false;
		this.ContainerCrystals.SetActive(true);
		this.ContainerCoins.SetActive(false);
		this.ContainerFreeCoins.SetActive(false);
	}

	public void ShowCurrentWindow()
	{
		WindowShowParams windowShowParams = new WindowShowParams(true);
		WindowManager.Instance.ShowWindow((typeof(BankWindow)), windowShowParams);
	}

	public void BackToMenu()
	{
		// A present MainMenuController sends the player to the lobby and start window; otherwise
		// the PvE pause window is shown.
		if (MainMenuController.instance != null)
		{
			MainMenuController.instance.ShowLobby3D();
			WindowShowParams windowShowParams = new WindowShowParams(true);
			WindowManager.Instance.ShowWindow((typeof(StartGameWindow)), windowShowParams);
		}
		else
		{
			WindowShowParams windowShowParams = new WindowShowParams(true);
			WindowManager.Instance.ShowWindow((typeof(PausePvEWindow)), windowShowParams);
		}
	}
}
