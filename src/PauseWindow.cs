/*
 * Pause screen for the multiplayer match. It can hide itself to resume, open settings, or exit the
 * match. Exiting goes offline through MultiplayerController, or online by leaving the Photon room
 * and loading level 1.
 */
using UnityEngine;

public class PauseWindow : BaseWindow
{
    public UIButton ResumeButton;
    public UIButton btnExit;
	public GameObject listPlayersGO;
	
	public static PauseWindow instance;
	
    void Awake()
    {
		instance = this;
    }
	
	void OnEnable(){
		StatisticsPlayers.Instance.Init();
	}
	
	void OnDisable()
	{
		StatisticsPlayers.ShowInputRecord=false;
	}

    public override void OnShow( object param = null )
    {
        ResumeButton.enabled = true;
        btnExit.enabled = true;
        listPlayersGO.SetActive(false);
    }

    public void OnBtnResumeClick()
    {
        ResumeButton.enabled = false;
		GameWindow.Instance.btnMenu.enabled = true;
        Hide();
    }

    public void OnBtnCheatClick()
    {
    }

    public void OnBtnSettingClick()
    {
        WindowManager.Instance.ShowWindow(typeof(SettingsMenuWindow), null);
        Hide();
    }

    public void OnBtnExitClick()
    {
        // Both finish flags are set before either leave path runs.
        MultiplayerController.Instance.gameFinal = true;
        if (GameController.instance != null)
        {
            GameController.instance.isFinishGame = true;
        }
        if (PhotonNetwork.offlineMode)
        {
            MultiplayerController.Instance.OfflineLeaveRoom();
        }
        else
        {
          btnExit.enabled = false;
          Hide();
          PhotonNetwork.LeaveRoom();
          // Stops Photon from dispatching incoming messages while the level loads.
          PhotonNetwork.isMessageQueueRunning = false;
          LevelLoader.LoadLevel(1, false);
        }
            
    }

}
