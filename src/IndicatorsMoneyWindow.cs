/*
 * Shows the player's coin and crystal counts and opens the bank from the add-coins button. Each
 * frame, Update decides from the top window whether the bank may open. ShowBank respects that
 * decision and sends players who have not finished the tutorial to the tutorial game. Otherwise it
 * backs out of any shop or scene window on top, hides the 3D lobby and shows BankWindow.
 * ShowBankFree then runs the daily coins action on the bank, and labels are refreshed on pre-show
 * or when UpdateLabelCoinsAndCrystal is called.
 */
using UnityEngine;
using RCC;

public class IndicatorsMoneyWindow : BaseWindow 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awoken instance, or
	/// null once that one is destroyed.
	/// </summary>
	public static IndicatorsMoneyWindow Instance;

	/// <summary>
	/// Что-бы написать количество монет.
	/// </summary>
	public UILabel LabelCoins;
	/// <summary>
	/// Что-бы написать количество кристалов.
	/// </summary>
	public UILabel LabelCrystalls;

	public UIButton ButtonAddCoins;
	
	public GameObject ActionX3;
	
	private bool _isBankBlocked = false;
	
	private void Awake () 
	{
		Instance = this; 
	}
	
	private void Start () 
	{
		SetActionX3();
	}
	
	private void Update ()
	{	
		if (ButtonAddCoins == null)
		{
			return;
		}
		if (WindowManager.Instance == null)
		{
			return;
		}
		// The add-coins button works only while a window other than the bank is on top. With no
		// top window, or the bank on top, _isBankBlocked makes ShowBank do nothing.
		var windowTop = WindowManager.Instance.GetTopWindow ();
		if (windowTop != null &&  !(windowTop is BankWindow))
		{
			ButtonAddCoins.state = UIButtonColor.State.Normal;
			_isBankBlocked = false;
		}
		else
		{
			_isBankBlocked = true;
			ButtonAddCoins.state = UIButtonColor.State.Disabled;
		}
	}
	
	private void OnDestroy ()
	{
		Instance = null;
	}

	#region implemented abstract members of BaseWindow

	public override void OnInit()
	{
	}
	
	public override void OnPreShow (object param = null)
	{	
		// Counts are read from Settings each time the window is about to show, so values changed
		// while it was hidden appear.
		UpdateLabelCoinsAndCrystal();
	}

	public override void OnShow(object param = null)
	{

	}

	public override void OnHide()
	{
	}

	#endregion
	
	public void UpdateLabelCoinsAndCrystal()
	{
		LabelCoins.text  = Settings.CoinsCount.ToString();
		LabelCrystalls.text = Settings.CrystalCount.ToString();
	}

	public void ShowBankFree()
	{
		// ShowBank can return early without showing the bank; the daily coins click then happens
		// only if a BankWindow instance already exists.
		ShowBank();
		if (BankWindow.instance != null)
		{
			BankWindow.instance.DailyCoinsClick();
		}
	}
	
	public void ShowBank()
	{
		if (_isBankBlocked)
		{
			return;
		}
		if (!Settings.isGameTutorialDone())
		{
		    MainMenuController.instance.LoadTutorialGame();
			return;
		}

		var windowTop = WindowManager.Instance.GetTopWindow ();
		// Each open shop or scene window is closed through its own back action before the lobby is
		// hidden and the bank is shown.
		if (MainMenuController.instance != null)
		{
			if(windowTop != null) 
			{
				if (windowTop is WindowShopCategory)
				{
					WindowShopCategory.sharedInstance.BackToMenu();
				}
				else if (windowTop is WindowShopGun)
				{
					WindowShopGun.instance.BackToMenu();
				}
				else if (windowTop is ChangeSceneWindow)
				{
					ChangeSceneWindow.instance.OnBtnBackClick();
				}
			}
			MainMenuController.instance.HideLobby3D();
		}

		var windowShowParams = new WindowShowParams (true, null);
		WindowManager.Instance.ShowWindow(typeof(BankWindow), windowShowParams);
	}
	
	public void SetActionX3(bool param = false)
	{
		// The marker follows EventX3Manager's isActive flag; the param argument plays no part in
		// it.
		ActionX3.SetActive(EventX3Manager.Instance.isActive);
	}
}
