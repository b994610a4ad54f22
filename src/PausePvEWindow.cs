/*
 * Pause screen for PvE runs. OnEnable shows the loot gained this run, turns on the camera
 * background and player platform, and builds a preview player with the equipped skin and one
 * weapon, placed on PausePreview_Layer. OnDisable undoes this: it destroys the preview model and
 * the item entries loaded by itemLoader, and hides the money indicator window. Resume, settings
 * and exit each hide this window after or before opening the next one.
 */
using UnityEngine;

public class PausePvEWindow : BaseWindow
{
    public UIButton ResumeButton;
    public UIButton btnExit;
	public GameObject listPlayersGO;
	
	public UILabel labelCoin;
	public UILabel labelCrystal;
	public UILabel labelExp;
	public UILabel playerLvl;
	public UISprite expBarSprite;
	public ItemLoader itemLoader;
	public PetWidget petWidget;
	
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static PausePvEWindow instance;
	
	public Material renderMaterial;

    public Texture renderTexture;
	private GameObject playerObj;
	
    void Awake()
    {
		instance = this;
    }
	
	void OnEnable(){
		StatisticsPlayers.Instance.Init();
		UpdateInfo();
		
		GameController.instance.cameraBG.SetActive(true);
		GameController.instance.playerPlatform.SetActive(true);
		PlatformWeapon.instance.gameObject.SetActive(false);
		petWidget.gameObject.SetActive(false);
		StartCoroutine(itemLoader.LoadForPvE());
		playerObj = Resources.Load("Player/MaleNew2") as GameObject;	//  prefab of real player
		playerObj = Instantiate(playerObj) as GameObject;
		// The model is parented under the first child of the platform's first child, then reset to
		// local origin with a fixed rotation.
		playerObj.transform.parent = GameController.instance.playerPlatform.transform.GetChild(0).GetChild(0).transform;
		playerObj.transform.localPosition = Vector3.zero;
		playerObj.transform.localEulerAngles = new Vector3(-90,180,0);
		MainMenuController.PreparePlayer(playerObj,true);
		playerObj.GetComponent<CharacterAnimation>().SetSkin(Settings.equippedItems[(int)ShopItemTypes.Skin]);
		
		// Scans equipped slots 2, 1, 0 and creates a weapon only for the first non-empty one, so
		// slot 2 takes precedence; if all three are empty, no weapon is created.
		for (int i = 2; i >= 0;i--)
		{
		    if (!string.IsNullOrEmpty(Settings.equippedItems[i]))
			{
			    playerObj.GetComponent<WeaponPlayer>().CreateWeapon ( Settings.equippedItems[i],(ShopItemTypes)i );
				break;
			}
		}
		
		ProductItem.ChangeLayer(playerObj,GameLayer.PausePreview_Layer);
	
		WindowManager.Instance.ShowWindow(typeof(IndicatorsMoneyWindow),null);
		renderMaterial.mainTexture = renderTexture;
	}
	
	void OnDisable()
	{
		// GameController may already be gone when this window is disabled, hence the check.
		if (GameController.instance != null)
		{
			GameController.instance.cameraBG.SetActive(false);
		}
		
		StatisticsPlayers.ShowInputRecord=false;
		if (ProductItem.selectedProduct != null)
		{
			ProductItem.selectedProduct.DeactivateBut();
		}
		
		if(itemLoader.productItemlist != null && itemLoader.productItemlist.Count > 0)
		{
			// Removes from the front until the list is empty, destroying each entry's GameObject
			// so the list and the scene stay in step.
			while(itemLoader.productItemlist.Count > 0)
			{
				Destroy(itemLoader.productItemlist[0].gameObject);
				itemLoader.productItemlist.RemoveAt(0);
			}
		}
		
		if ( playerObj != null )
	    {
		    Destroy(playerObj);
	    }
		
		WindowManager.Instance.HideWindow(IndicatorsMoneyWindow.Instance);
	}
	
	void UpdateInfo()
	{
		// Positive totals get a plus sign, e.g. 25 coins shows "+25"; zero or a negative value
		// shows "0".
		labelCoin.text = LootController.inst.container.coins > 0 ? "+" + LootController.inst.container.coins : "0";
		labelCrystal.text = LootController.inst.container.crystals > 0 ? "+" + LootController.inst.container.crystals : "0";

		// Shows experience within the current level followed by this run's gain in NGUI colour
		// markup, e.g. "40[a5ff30]+12[-]".
		labelExp.text = GameUnitExp.GetExpOnCurrentLevel(Settings.playerExp, ExpTableType.Player) + "[a5ff30]+" + LootController.inst.container.exp + "[-]";
	    expBarSprite.fillAmount = GameUnitExp.GetProgressToNextLevel(Settings.playerExp,ExpTableType.Player);
	    playerLvl.text = "LEVEL " + GameUnitExp.GetLevelByExp(Settings.playerExp,ExpTableType.Player);
    }

    public override void OnShow( object param = null )
    {
        ResumeButton.enabled = true;
        btnExit.enabled = true;
        listPlayersGO.SetActive(false); ;
    }

    public void OnBtnResumeClick()
    {
		// Disables its own button, re-enables the GameWindow menu button, then hides itself and
		// shows GameWindow.
		ResumeButton.enabled = false;
		GameWindow.Instance.btnMenu.enabled = true;
        Hide();
		
		WindowManager.Instance.ShowWindow(typeof(GameWindow), null);
    }

    public void OnBtnCheatClick()
    {
    }

    public void OnBtnSettingClick()
    {
        WindowManager.Instance.ShowWindow(typeof(SettingsWindowPVE), null);
        Hide();
    }

    public void OnBtnExitClick()
    {
        WindowManager.Instance.ShowWindow(typeof(ExitPVEWindow), null);
        Hide();
    }
}
