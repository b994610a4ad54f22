/*
 * Shows the end-of-round result window. When it is enabled, it fills the name and score labels
 * from the static StatisticsPlayers list and highlights the local player's row. It then picks
 * DRAW, YOU WIN or YOU LOSE from that player's place and points compared with entry 0. A win or
 * draw opens the reward window and, online with a stored player id, posts a round_won form from a
 * coroutine. Both buttons first mark the game as finished, then either reload the level offline or
 * leave the Photon room online, with dontLeftRoom telling a replay from an exit.
 */
using CartoonFX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StatisticsWindow :BaseWindow {
	public UILabel StateWindow;
	public UISprite SpriteState;
	public List<UILabel> PlayersName =new List<UILabel>();
	public List<UILabel> PlayersPoint =new List<UILabel>();
	public List<UISprite> PlayersBgs =new List<UISprite>();

	/// <summary>
	/// Offline, the level number is read before ClearLevel so the same level is loaded again.
	/// Online, only the room is left, with dontLeftRoom set true where ExitBtnClick sets it false.
	/// </summary>
	public void BtnAgaine_Click()
	{
	    if (GameController.instance != null)
		{
		    GameController.instance.isFinishGame = true;
		}

        if (PhotonNetwork.offlineMode)
        {
            int curLevel = LevelLoader.targetLevel;
            LevelLoader.ClearLevel();
            LevelLoader.LoadLevel(curLevel, true);

        }
        else 
        {
            MultiplayerController.Instance.dontLeftRoom = true;
            PhotonNetwork.LeaveRoom();
        }
		
	}

	/// <summary>
	/// Hides every name label and row background; point labels keep their state.
	/// </summary>
	void DisableAllPlayer()
	{
	    foreach (UILabel label in PlayersName)
	    {
	        label.gameObject.SetActive(false);
	    }

        foreach (UISprite sprite in PlayersBgs)
        {
            sprite.gameObject.SetActive(false);
        }
	}
   
    void StatisticsShow()
	{
	    DisableAllPlayer();

		List<StatisticsPlayers.MyTypeInfo> playersInfo = StatisticsPlayers.playersInfo;

        if (playersInfo == null)
        {
            Debug.Log("playersInfo==null");
            return;
        }

	    Debug.Log("playersInfo COUNT" + playersInfo.Count);
        // PlayersName and PlayersPoint each need at least as many entries as playersInfo, or the
        // indexing throws.
        for (int i = 0; i < playersInfo.Count; i++)
        {
            PlayersName[i].gameObject.SetActive(true);
            PlayersName[i].text = playersInfo[i].pName;
            PlayersPoint[i].text = playersInfo[i].pPoint.ToString();

        }
        if (StatisticsPlayers.activePlayerNumberInSortList != null)
        {
            int playerNumberInSortList = (int)StatisticsPlayers.activePlayerNumberInSortList;
            PlayersBgs[playerNumberInSortList].gameObject.SetActive(true);

            // Counts the entries whose points equal entry 0's, entry 0 included. Example: points
            // 5, 5, 3 give equalPointPlayers 2, so a player at index 0 or 1 gets DRAW and one at
            // index 2 goes on to the win/lose check.
            int firstPlayerPoint = StatisticsPlayers.playersInfo[0].pPoint;
            int equalPointPlayers = 1;
            for (int j = 1;  j < StatisticsPlayers.playersInfo.Count; j++)
            {
                if (StatisticsPlayers.playersInfo[j].pPoint == firstPlayerPoint)
                {
                    equalPointPlayers++;
                }
            }

            if (equalPointPlayers > 1 && playerNumberInSortList <= (equalPointPlayers - 1))
            {
                StateWindow.text = "DRAW";
                SpriteState.color = new Color32(255, 172, 24, 255);
                CreateWins();
                AudioContainer.Instance.PlayWinInBattle();
            }
            else
            {
                // Zero points always lose; otherwise any place but 0 loses when it has fewer
                // points than entry 0. Example: points 4, 2 with the player at index 1 give YOU
                // LOSE; at index 0 they give YOU WIN.
                if (StatisticsPlayers.playersInfo[playerNumberInSortList].pPoint == 0 || (playerNumberInSortList != 0 && StatisticsPlayers.playersInfo[playerNumberInSortList].pPoint < StatisticsPlayers.playersInfo[0].pPoint))
                {
                    StateWindow.text = "YOU LOSE";
                    SpriteState.color = new Color32(222, 101, 68, 255);
                    AudioContainer.Instance.PlayLoseInBattle();
                }
                else
                {
                    StateWindow.text = "YOU WIN";
                    SpriteState.color = new Color32(109, 255, 24, 255);
                    CreateWins();
                    AudioContainer.Instance.PlayWinInBattle();
                }

            }
           
        }

        if (PhotonNetwork.offlineMode)
        {
            AdsController.instance.ShowAdsOnSingleWindow();
        }
        else
        {
            AdsController.instance.ShowAdsOnBattleWindow();
        }
		
	}

    /// <summary>
    /// The reward window opens in every mode; the server call is made only online and only when the
    /// stored player id is not empty.
    /// </summary>
    public void CreateWins()
    {
        WindowManager.Instance.ShowWindow(typeof (RewardWindow), null);
        string idPlayer = Settings.PlayerId;
        if (!PhotonNetwork.offlineMode)
        {
            if (idPlayer != "")
            {
                StartCoroutine(CreateWinsIe(idPlayer));
            }
        }

    }

    /// <summary>
    /// A transport error is logged; otherwise the reply text is logged unless it is exactly fail.
    /// Nothing else is done with the reply.
    /// </summary>
    IEnumerator CreateWinsIe(string idPlayer)
    {
        WWWForm form = new WWWForm();

        form.AddField("action", "round_won");
        form.AddField("id", idPlayer);
        form.AddField("app_version", LeaderBoardWindow.actualVersion);

        WWW w = new WWW(LeaderBoardWindow.serverUrl, form);
        yield return w;
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.Log("Error downloading: " + w.error);
        }
        else
        {
            if (w.text != "fail")
            {
                 Debug.Log(w.text);
            }
    
        }
    }

	/// <summary>
	/// Online, the window also hides itself after leaving; offline, leaving is handed to
	/// MultiplayerController.OfflineLeaveRoom.
	/// </summary>
	public void ExitBtnClick()
	{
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
	        MultiplayerController.Instance.dontLeftRoom = false;
	        PhotonNetwork.LeaveRoom();
	        Hide();
	    }
		
	}

	/// <summary>
	/// The statistics are filled in both branches; the top window is hidden afterwards only when
	/// its object is not named GameWindow.
	/// </summary>
	void OnEnable()
	{
	    BaseGameButton.TouchesEnabled = true;
        BaseWindow topWindow = WindowManager.Instance.GetTopWindow();
        if (topWindow.gameObject.name == "GameWindow")
        {
            StatisticsShow();
        }
        else
        {
            StatisticsShow();
            topWindow.Hide();
        }
	}

    /// <summary>
    /// Holder for points, name and id with plain get/set properties; StatisticsShow reads
    /// StatisticsPlayers.MyTypeInfo, not this type.
    /// </summary>
    private class TypeInfo
    {
        private int _pPoint;
        private string _pName;
        private string _pID;

        public int pPoint
        {
            get { return _pPoint; }
            set { _pPoint = value; }
        }

        public string pName
        {
            get { return _pName; }
            set { _pName = value; }
        }

        public string pID
        {
            get { return _pID; }
            set { _pID = value; }
        }
    }
}
