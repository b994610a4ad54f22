/*
 * Runs Photon matchmaking and scene changes through one persistent instance. Connect starts an
 * online session, the master-server callback joins the SQL lobby, and joining the lobby either
 * shows the scene picker in scene 1 or starts a random room search elsewhere. When that search
 * fails, a room is created and tagged with the player's level band, its creation time and the
 * chosen level, so that later searches can match it. Joining a room loads the game level with the
 * network message queue paused, and OnLevelWasLoaded resumes it. Disconnecting or leaving a room
 * returns to scene 1. The public static refresh flags are only ever set to true in this class.
 */
using UnityEngine;

public sealed class MultiplayerController : MonoBehaviour
{
public const string appId = "YOUR_PHOTON_APP_ID";

public static int playerInRoom = 0;
public static int playerBeforeTimer = 0;

public const byte maxPlayersPerRoom = 4;
private const float maxTimeWaitToPlay = 3.0f;

public static MultiplayerController Instance = null;
public static TypedLobby lobby = new TypedLobby("PixelMonArenaLobby", LobbyType.SqlLobby);
private bool playOffline = false;
public bool gameFinal = false;

public PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;

public bool dontLeftRoom = false;

private int playersCountOnJoin;
private int minPlayersForTimer;
private float startTimeToPlay = 20f;
private bool isLevelRequested = true;

public static bool isConnectedPhoton
{
	get
	{
		return !PhotonNetwork.offlineMode && PhotonNetwork.connectionState == ConnectionState.Connected;
	}
}

public static bool isReadyToPlay = false;
public static bool isNeedUpdateRoomInfo;

public static bool isNeedUpdateRoomsList = false;
public static bool isNeedUpdatePlayers = false;

public static bool isVisibleWindowToPlay = false;
public static bool isEnoughPlayers;

public static float timeToPlay;

private void Awake()
{
timeToPlay = startTimeToPlay;
if (Instance == null)
{
DontDestroyOnLoad(gameObject);
Instance = this;
}
else
{
// Destroy is deferred to the end of the frame, so the log level and GameUnitExp.Init below still
// run for a duplicate.
Destroy(gameObject);
}

PhotonNetwork.logLevel = logLevel;
GameUnitExp.Init();
}

private void Start()
{
AppsFlyerInit();
// Calling the lobby handler directly applies its scene check at startup: in scene 1 it shows the
// scene picker only when already connected, and in any other scene it disconnects and loads scene
// 1 unless dontLeftRoom is set.
OnJoinedLobby();
}

private void AppsFlyerInit()
{
AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
AppsFlyer.setAppID("YOUR_APP_ID");
AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData");
}

public void Connect()
{
PhotonNetwork.offlineMode = false;

// Any state other than Disconnected, including one still connecting, is reported as a connection
// problem instead of reconnecting.
if (PhotonNetwork.connectionState != ConnectionState.Disconnected)
{
InternetConnectingProblem();
return;
}

PhotonNetwork.autoJoinLobby = false;
// We must first and foremost connect to Photon Online Server.
PhotonNetwork.automaticallySyncScene = false;
try
{
PhotonNetwork.ConnectUsingSettings(Settings.version);
}
catch
{
}
}

public void ConnectOffline()
{
PhotonNetwork.offlineMode = true;
WindowManager.Instance.ShowWindow(typeof (ChangeSceneWindow), true);
// Clearing playOffline keeps Update from reopening the scene picker over this window.
playOffline = false;
}

public void ConnectOfflinePvE()
{
PhotonNetwork.offlineMode = true;
playOffline = false;
LevelLoader.LoadLevel(14, true);
}

public void ConnectOfflinePvEDungeon()
{
PhotonNetwork.offlineMode = true;
playOffline = false;
LevelLoader.LoadLevel(15, true);
}

public void OfflineLeaveRoom()
{
LevelLoader.LoadLevel(1, false);
// Setting the flag after requesting scene 1 lets Update wait until loading ends, then show
// ChangeSceneWindow until it is on top, pressing Back on it if gameFinal is set.
playOffline = true;
}

private void InternetConnectingProblem()
{
StartGameWindow.instance.disconnectWindow.Init("Server unavailable", "Check your internet connection", false);
}

public void Disconnect()
{
if (!PhotonNetwork.connected)
{
return;
}
PhotonNetwork.Disconnect();
}

private void OnConnectedToPhoton()
{
PhotonNetwork.playerName = PlayerPrefs.GetString("PlayerName");
}

private void OnConnectedToMaster()
{
// autoJoinLobby is off in Connect, so the SQL lobby is joined here explicitly; the filter strings
// in RandomRoom only apply to rooms listed in this lobby.
PhotonNetwork.JoinLobby(lobby);
}

private void OnJoinedLobby()
{
if (Application.loadedLevel == 1)
{
if (PhotonNetwork.connectionState == ConnectionState.Connected)
{
if (StartGameWindow.instance != null)
{
StartGameWindow.instance.Hide();
}
WindowManager.Instance.ShowWindow(typeof (ChangeSceneWindow), true);
}
}
else 
{
if (dontLeftRoom)
{
// A rejoin after OnLeftRoom arrives here with dontLeftRoom still set, and the new search uses the
// level chosen in ChangeSceneWindow.
RandomRoom(ChangeSceneWindow.curIdLevel);
}
else
{
Debug.LogWarning("We have joined lobby not from main menu");
PhotonNetwork.Disconnect();
LevelLoader.LoadLevel(1, false);
}
}
}

private void OnPhotonCreateRoomFailed()
{
Debug.Log("OnPhotonCreateRoomFailed");
WindowManager.Instance.ShowWindow(typeof(MessageBox),new WindowShowParams(false,"Room exists"));
dontLeftRoom = false;
if (RoomCreateWindow.instance != null)
{
RoomCreateWindow.instance.btnCreateRoom.isEnabled = true;
}
}

private void OnPhotonJoinRoomFailed()
{
Debug.Log("OnPhotonJoinRoomFailed");
WindowManager.Instance.ShowWindow(typeof (ChangeSceneWindow));
}

private void OnPhotonRandomJoinFailed()
{
Debug.Log("OnPhotonRandomJoinFailed");
// These keys are published to the lobby so that the SQL filter in RandomRoom can query them.
string[] lobbyPropertyKeys = {"password","C0","C1","C2"};
ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
roomProperties.Add("password", "");

int levelBand;
int currentPlayerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);

if(currentPlayerLevel == 0){
levelBand = 0;
}
else{
// Five player levels share a band: levels 1 to 5 give 0, 6 to 10 give 1, and level 12 gives (12 -
// 1) / 5 = 2. Level 0 is sent to band 0 by the branch above.
levelBand = (currentPlayerLevel - 1)/ 5;
}
    
roomProperties.Add("C0", levelBand);
// The creation time in C1 lets RandomRoom skip rooms that were created more than 120 seconds
// earlier.
roomProperties.Add("C1", PhotonNetwork.time);
roomProperties.Add("C2", ChangeSceneWindow.curIdLevel);

RoomOptions roomOptions = new RoomOptions();
roomOptions.isOpen = true;
roomOptions.isVisible = true;
roomOptions.maxPlayers = maxPlayersPerRoom;
roomOptions.customRoomProperties = roomProperties;
roomOptions.customRoomPropertiesForLobby = lobbyPropertyKeys;

// A null name leaves the room name to the server, so two failed searches never collide on a name.
PhotonNetwork.CreateRoom(null, roomOptions, lobby);
}

private void OnCreatedRoom()
{
Debug.Log("OnCreatedRoom");
}

private void OnJoinedRoom()
{
playersCountOnJoin = PhotonNetwork.room.playerCount;
if (playersCountOnJoin > 3)
{
minPlayersForTimer = 3;
}
else
{
minPlayersForTimer = 2;
}
isLevelRequested = true;
LoadGameLevel();
}

public void RandomRoom(int _levelId)
{
int levelBand;
int currentPlayerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);

if(currentPlayerLevel == 0){
levelBand = 0;
}
else{
levelBand = (currentPlayerLevel - 1)/ 5;
}

string sqlLobbyFilter = "C0==" + levelBand;

double minTimestamp = PhotonNetwork.time - 120;
// With band 2, a Photon time of 1000.5 and level 14, the filter reads "C0==2 AND C1>=880.5 AND
// C2==14". The invariant culture keeps the decimal point in locales that write a comma.
string sqlLobbyFilter2 = "C1>=" + minTimestamp.ToString(System.Globalization.CultureInfo.InvariantCulture);

string sqlLobbyFilter3 = "C2==" + _levelId;

sqlLobbyFilter += " AND " + sqlLobbyFilter2;
sqlLobbyFilter += " AND " + sqlLobbyFilter3;

PhotonNetwork.JoinRandomRoom(null, maxPlayersPerRoom, MatchmakingMode.FillRoom, lobby, sqlLobbyFilter);
// Clearing the flag right after the request means a later lobby join outside scene 1 disconnects
// instead of searching again.
dontLeftRoom = false;
}

void Update()
{
if (playOffline == true)
{
if (LevelLoader.isInLoading == false)
{
if (WindowManager.Instance != null)
{
WindowManager.Instance.ShowWindow(typeof(ChangeSceneWindow),true);
if (WindowManager.Instance.GetTopWindow().GetType() == typeof(ChangeSceneWindow))
{
playOffline = false;
}
}
if (gameFinal && ChangeSceneWindow.instance != null)
{
gameFinal = false;
ChangeSceneWindow.instance.OnBtnBackClick();
}
}
}

if (!isLevelRequested)
{
if (PhotonNetwork.playerList.Length < minPlayersForTimer)
{
timeToPlay = startTimeToPlay;
isVisibleWindowToPlay = false;
isEnoughPlayers = false;
}
else
{
timeToPlay -= Time.deltaTime;
isEnoughPlayers = true;
if(timeToPlay > maxTimeWaitToPlay){
isVisibleWindowToPlay = false;
    if (PhotonNetwork.playerList.Length == playersCountOnJoin)
    {
        if (timeToPlay > maxTimeWaitToPlay * 2)
        {
            timeToPlay = maxTimeWaitToPlay * 2;
        }
    }
}
else{
isVisibleWindowToPlay = true;
if(timeToPlay <= 0)
{
LoadGameLevel();
isLevelRequested = true;
}
}
}
}
}

private void LoadGameLevel()
{
// Pausing the queue holds incoming network messages until OnLevelWasLoaded reaches the target
// level, so nothing is dispatched into a half-loaded scene.
PhotonNetwork.isMessageQueueRunning = false;
Debug.Log("OnJoinedRoom. Loading level...");

int _levelId = PlayerPrefs.GetInt("levelId");

if (MainMenuController.instance != null)
{
if (MainMenuController.instance.ourPlayer != null)
{
Destroy(MainMenuController.instance.ourPlayer);
}
}

LevelLoader.ClearLevel();
LevelLoader.LoadLevel(ChangeSceneWindow.curIdLevel, true);
}

private void OnLevelWasLoaded(int level)
{
// Loads of any other scene leave the queue paused and timeScale unchanged.
if (level == LevelLoader.targetLevel)
{
Debug.Log("OnLevelWasLoaded: " + Application.loadedLevelName);	

IndicatorLoading.isInLoading = false;

PhotonNetwork.isMessageQueueRunning = true;

Time.timeScale = 1;
}
}

private void OnDisconnectedFromPhoton()
{
isLevelRequested = true;
// Outside scene 1 a disconnect loads the menu, and inside it the start window is shown.
if(Application.loadedLevel != 1)
{
LevelLoader.LoadLevel(1, false);
}
else
{
WindowManager.Instance.ShowWindow(typeof(StartGameWindow),new WindowShowParams(true,null));
}
}

private void OnFailedToConnectToPhoton(DisconnectCause cause)
{
Debug.LogWarning("OnFailedToConnectToPhoton: " + cause);

Debug.LogError("No Internet");
InternetConnectingProblem();
}

private void OnConnectionFail(DisconnectCause cause)
{
Debug.LogWarning("OnConnectionFail: " + cause);
}

private void OnLeftRoom()
{
if (!dontLeftRoom)
{ 
isLevelRequested = true;
Debug.Log("OnLeftRoom");
LevelLoader.LoadLevel(1, false);
}
else
{
// Rejoining a lobby leads back to OnJoinedLobby, which starts a new random search while
// dontLeftRoom is set.
PhotonNetwork.JoinLobby();
}
}

private void OnReceivedRoomListUpdate()
{
Debug.Log("OnReceivedRoomListUpdate");
// This class only raises the flag and never clears it.
isNeedUpdateRoomsList = true; 
IndicatorLoading.isInLoading = false;
}

private void OnPhotonPlayerDisconnected()
{
isNeedUpdatePlayers = true;
}

private void OnPhotonPlayerConnected()
{
isNeedUpdatePlayers = true;
}

private void OnMasterClientSwitched()
{
Debug.Log("OnMasterClientSwitched");
}
}
