/*
 * Runs one match scene. Awake registers the static instance, builds the shared highlighter, sets
 * the opponent count for an offline game whose tutorial is finished, and creates the Weapon and FX
 * pools. Start spawns the local player through CreatePlayer. CreatePlayer waits for a
 * LevelManager, may claim the Photon master role, and gets its spawn from GetResurrectPoint. The
 * static enemy player and pet lists are filled by the Add and Remove methods and read by spawning
 * and view-id lookups. On the master client, Update handles bot spawning and chat color sharing.
 * OnDestroy clears the pools and nulls the instance, both enemy lists and both player references.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum GameModes { Versus, Supremacy, PvE };

public class GameController : MonoBehaviour
{

	public const string mainCharPrefabName = "Player/MaleNew2";

	/// <summary>
	/// Set in Awake and nulled in OnDestroy. The static methods here use it without a null check,
	/// so they only work while a controller is alive.
	/// </summary>
	public static GameController instance = null;

	/// <summary>
	/// Holds the other players and their pets as this client sees them. OnDestroy sets both lists
	/// to null and the Add methods recreate them on demand, so readers check for null first.
	/// </summary>
	public static List<GameUnit> enemyGameUnitPlayerList = new List<GameUnit>();
	public static List<GameUnit> enemyGameUnitPokemonList = new List<GameUnit>();

	public bool summ = false;

	private LevelManager pointsController;

	public static GameUnit ourGameUnitPlayer;
	public static GameUnit anotherGameUnitPlayer;
	// The level's terrain, when it has one: mob spawns that land on it take its position.
	public static GameObject instanceTerrain;

	public LayerMask LayerCastForMOBAI;

	public Material lineMOBMaterial;

	public GameObject highlightPrefab;
	public GameObject highlightOurPetPrefab;
	public GameObject attackPrefabIndic;
	public int? killMeViewId;

	/// <summary>
	/// Master status from the previous check. Update compares against it to notice that this client
	/// has just become master.
	/// </summary>
	private bool wasMasterClient;
	public Highlighter highlighter;
	private float timerBotSpawn;
	private bool isHaveTutorial;
	/// <summary>
	/// Target number of other players while bots are spawning. It is set once in Awake from the
	/// player's level.
	/// </summary>
	private int gameUnitCount;

	/// <summary>
	/// Bots this client spawned. After game over, UpdateBotSpawn destroys them one per frame,
	/// oldest first.
	/// </summary>
	public List<GameObject> botList;

	private bool flagGameover = false;
	/// <summary>
	/// Setting this also notifies the local player's CharacterMotor, so ourGameUnitPlayer must
	/// already be set.
	/// </summary>
	public bool gameover
	{
		get { return flagGameover; }
		set
		{
			flagGameover = value;
			ourGameUnitPlayer.characterMotor.OnGameOver();
		}
	}

	public GameModes gameMode;
	public bool isFinishGame;

	private void Awake()
	{
		instance = this;

		// GameUnit instances share this single highlighter. It starts hidden;
		// GameUnit.HighlightObject shows it and moves it.
		GameObject tempHighlight = Instantiate(highlightPrefab) as GameObject;
		highlighter = tempHighlight.GetComponent<Highlighter>();
		tempHighlight.SetActive(false);

		botList = new List<GameObject>();

		// Bots spawn only in an offline game whose tutorial is finished.
		isHaveTutorial = (PhotonNetwork.offlineMode && Settings.isGameTutorialDone());

		// Example: level 1 or below gives 1 opponent, level 2 gives 2, and level 5 gives 3.
		int playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player);
		if (playerLevel <= 1)
		{
			gameUnitCount = 1;
		}
		else if (playerLevel == 2)
		{
			gameUnitCount = 2;
		}
		else
		{
			gameUnitCount = 3;
		}
		GamePoolManager.CreatePool("Weapon");
		GamePoolManager.CreatePool("FX");
	}

	public GameObject cameraBG;
	public GameObject playerPlatform;

	// Use this for initialization
	void Start()
	{
		pointsController = FindObjectOfType<LevelManager>();
		// Spawns the local player rather than a bot. The coroutine itself waits for
		// pointsController to be found.
		StartCoroutine(CreatePlayer(false));
		wasMasterClient = PhotonNetwork.isMasterClient;

		WindowManager.Instance.ShowWindow(typeof(GameWindow), true);

		Resources.UnloadUnusedAssets();

		BankController.bank.InitShop();
	}

	// Update is called once per frame
	void Update()
	{

		if (PhotonNetwork.isMasterClient)
		{
			// When this client has just become master, it reshares its own chat color. From then
			// on it also runs bot spawning.
			if (!wasMasterClient)
			{
				instance.StartCoroutine(ShareMasterColor());
				wasMasterClient = PhotonNetwork.isMasterClient;
			}
			UpdateBotSpawn();
		}
	}

	void UpdateBotSpawn()
	{
		// Only Versus mode spawns or clears bots.
		if (instance.gameMode != GameModes.Versus)
		{
			return;
		}
		if (isHaveTutorial && !gameover)
		{//start bot spawn
			// This counts every other player, not just bots. Example: with gameUnitCount 3, one
			// enemy, timerBotSpawn 12 and Time.time 25, 22 < 25, so a bot spawns and the next one
			// can come at 35.
			if (enemyGameUnitPlayerList == null || enemyGameUnitPlayerList.Count < gameUnitCount)
			{
				if (timerBotSpawn + 10 < Time.time)
				{
					timerBotSpawn = Time.time;
					StartCoroutine(CreatePlayer(true));

				}
			}
		}
		else
		{//stop bot spawn
			// After game over, one bot is destroyed per frame. Online this goes through
			// PhotonNetwork.Destroy, so the bot is removed on other clients too.
			if (gameover)
			{
				if (this.botList.Count > 0)
				{
					if (PhotonNetwork.offlineMode)
					{
						Destroy(this.botList[0]);
					}
					else
					{
						PhotonNetwork.Destroy(this.botList[0]);
					}
					this.botList.RemoveAt(0);
				}
			}
		}
	}

	void OnDestroy()
	{
		GamePoolManager.ClearAll();
		instance = null;
		enemyGameUnitPlayerList = null;
		enemyGameUnitPokemonList = null;
		ourGameUnitPlayer = null;
		anotherGameUnitPlayer = null;
	}

	/// <summary>
	/// Spawns either the local player or a bot. Bots first wait a random 1 to 2 seconds. A
	/// non-master client waits up to 5 seconds for another player to appear. If none appears, it
	/// takes the master role itself; if it is still not master, it waits another 0.5 to 1.5
	/// seconds.
	/// </summary>
	IEnumerator CreatePlayer(bool spawnBot)
	{

		if (spawnBot)
		{
			yield return new WaitForSeconds(Random.value + 1);
		}

		yield return null;
		while (pointsController == null)
		{
			yield return null;
		}
		float timer = 5;
		while (!PhotonNetwork.isMasterClient && (enemyGameUnitPlayerList == null || enemyGameUnitPlayerList.Count == 0) && timer > 0)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		if (!PhotonNetwork.isMasterClient)
		{
			if (enemyGameUnitPlayerList == null || enemyGameUnitPlayerList.Count == 0)
			{
				PhotonNetwork.SetMasterClient(PhotonNetwork.player);
			}
		}
		if (!PhotonNetwork.isMasterClient)
		{
			yield return new WaitForSeconds(0.5f + Random.value);
		}

		Vector3 targetSpawnPoint = GetResurrectPoint();
		GameObject playerBot;
		if (PhotonNetwork.offlineMode)
		{
			// Offline the object is created only locally. Online it is instantiated through Photon
			// in group 0, so other clients get a copy.
			playerBot = Instantiate(Resources.Load(mainCharPrefabName) as GameObject, targetSpawnPoint, Quaternion.identity) as GameObject;
		}
		else
		{
			playerBot = PhotonNetwork.Instantiate(mainCharPrefabName, targetSpawnPoint, Quaternion.identity, 0);
		}
		if (!spawnBot)
		{
			RespawnFadeEffect.Instance.FadeIn();//Set without photonView
		}

		// The prefab carries BotAI. The local player loses it, while a bot keeps it and is flagged
		// and tracked in botList.
		if (!spawnBot)
		{
			Destroy(playerBot.GetComponent<BotAI>());
		}
		else
		{
			playerBot.GetComponent<CharacterMotor>().isBot = true;
			botList.Add(playerBot);
		}
		PhotonNetwork.networkingPeer.IsSimulationEnabled = Settings.simulateLag;
		if (playerBot != null)
		{
			if (!spawnBot)
			{
				playerBot.name = "OurPlayer";
			}
			// On the master, this waits one frame and then starts SetPlayerColor by name for
			// ourGameUnitPlayer's view id.
			if (PhotonNetwork.isMasterClient)
			{
				yield return null;
				GameController.instance.StartCoroutine("SetPlayerColor", GameController.ourGameUnitPlayer.photonView.viewID);
			}
		}


	}

	/// <summary>
	/// Starts at a random resurrect point and walks the list in a circle. It returns the first
	/// point that neither the local player nor any enemy occupies. That point is dropped onto
	/// whatever a downward raycast hits, or kept as is if nothing is below. A point counts as busy
	/// when a unit is within 1 on x and z and within 2 on y. Example: with 4 points and a start of
	/// 2, it tries 2, 3, 0, 1. If all are busy, the index has wrapped back to 2 and that point is
	/// returned without the raycast.
	/// </summary>
	public Vector3 GetResurrectPoint()
	{
		if (pointsController != null)
		{
			{
				//check point by equal
				bool flagPointIsBusy = false;
				int iPoint = pointsController.ResurrectPoints.Length;
				// Until the tutorial is finished, only the first point is used.
				if (!Settings.isGameTutorialDone())// for tutorial spawn in one point
				{
					iPoint = 1;
				}
				int value = UnityEngine.Random.Range(0, iPoint);
				for (int i = 0; i < iPoint; i++)
				{
					flagPointIsBusy = false;
					Vector3 point = pointsController.ResurrectPoints[value].transform.position;
					//check for ourPlayer
					if (GameController.ourGameUnitPlayer != null)
					{
						if (Mathf.Abs(GameController.ourGameUnitPlayer.gameObject.transform.position.x - point.x) <= 1)
						{
							if (Mathf.Abs(GameController.ourGameUnitPlayer.gameObject.transform.position.y - point.y) <= 2)
							{
								if (Mathf.Abs(GameController.ourGameUnitPlayer.gameObject.transform.position.z - point.z) <= 1)
								{
									flagPointIsBusy = true;
								}
							}
						}
					}
					if (GameController.enemyGameUnitPlayerList != null)
					{
						for (int k = 0; k < GameController.enemyGameUnitPlayerList.Count; k++)
						{
							// Prunes the list in place. Unity's == treats destroyed objects as
							// null, and k steps back so the entry that shifts down is not skipped.
							if (GameController.enemyGameUnitPlayerList[k] == null || GameController.enemyGameUnitPlayerList[k].gameObject == null)
							{
								GameController.enemyGameUnitPlayerList.RemoveAt(k);
								k--;
							}
						}
					}
					if (GameController.enemyGameUnitPlayerList != null && !flagPointIsBusy)
					{
						foreach (var item in GameController.enemyGameUnitPlayerList)
						{
							if (Mathf.Abs(item.gameObject.transform.position.x - point.x) <= 1)
							{
								if (Mathf.Abs(item.gameObject.transform.position.y - point.y) <= 2)
								{
									if (Mathf.Abs(item.gameObject.transform.position.z - point.z) <= 1)
									{
										flagPointIsBusy = true;
										break;
									}
								}
							}
						}
					}
					if (flagPointIsBusy == false)
					{
						//spawn point
						RaycastHit hit;
						if (Physics.Raycast(new Ray(pointsController.ResurrectPoints[value].transform.position, Vector3.down), out hit))
						{
							return hit.point;
						}
						return pointsController.ResurrectPoints[value].transform.position;
					}

					value += 1;
					if (value >= iPoint)
					{
						value = 0;
					}
				}
				return pointsController.ResurrectPoints[value].transform.position;
			}
		}
		// Without a LevelManager, the spawn falls back to the world origin.
		Debug.Log("Point not found");
		return Vector3.zero;
	}

	/// <summary>
	/// Registers a networked player as an enemy. On the master, it also reserves a chat color for
	/// that player's view.
	/// </summary>
	public static void AddOtherPlayer(GameObject _gameObject)
	{
		if (enemyGameUnitPlayerList == null)
		{
			enemyGameUnitPlayerList = new List<GameUnit>();
		}
		enemyGameUnitPlayerList.Add(
			new GameUnit(_gameObject, GameUnitType.Player, null)
		);
		if (PhotonNetwork.isMasterClient)
		{
			instance.StartCoroutine("SetPlayerColor", _gameObject.GetPhotonView().viewID);
		}
	}

	public static void RemoveOtherPlayer(GameObject _gameObject)
	{
		if (enemyGameUnitPlayerList == null)
		{
			return;
		}
		for (int i = 0; i < enemyGameUnitPlayerList.Count; i++)
		{
			if (enemyGameUnitPlayerList[i].gameObject == _gameObject)
			{
				if (!PhotonNetwork.offlineMode && PhotonNetwork.isMasterClient)
				{
					// On the online master, a leaving player's carried coins or collected pet
					// items are dropped at its last position before it is removed.
					if (enemyGameUnitPlayerList[i].lootController.container.coins > 0 || enemyGameUnitPlayerList[i].lootController.container.petIdItemCollectList.Count > 0)
					{
						enemyGameUnitPlayerList[i].lootController.DropLoot(true, enemyGameUnitPlayerList[i].gameObject.transform.position, enemyGameUnitPlayerList[i].lootController.container.GetData());
					}
				}
				// Only the first matching entry is removed.
				enemyGameUnitPlayerList.RemoveAt(i);
				if (PhotonNetwork.isMasterClient)
				{
					ChatController.instance.RemovePlayerColor(_gameObject.GetPhotonView().viewID);
				}
				return;
			}
		}
	}

	//	pet
	public static void AddOtherPokemon(GameObject _gameObject, GameUnit parentGameUnit)
	{
		if (enemyGameUnitPokemonList == null)
		{
			enemyGameUnitPokemonList = new List<GameUnit>();
		}
		enemyGameUnitPokemonList.Add(
			new GameUnit(_gameObject, GameUnitType.Pokemon, parentGameUnit)
		);
	}

	public static void RemoveOtherPokemon(GameObject _gameObject)
	{
		if (enemyGameUnitPokemonList == null)
		{
			return;
		}
		for (int i = 0; i < enemyGameUnitPokemonList.Count; i++)
		{
			if (enemyGameUnitPokemonList[i].gameObject == _gameObject)
			{
				enemyGameUnitPokemonList.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Returns null when the list is null or num is past its end.
	/// </summary>
	public static GameUnitInfo GetEnemyByNum(int num)
	{
		if (enemyGameUnitPlayerList == null || num > enemyGameUnitPlayerList.Count - 1)
		{
			return null;
		}
		return enemyGameUnitPlayerList[num].gameUnitInfo;
	}

	public static GameUnitInfo GetEnemyPetByNum(int num)
	{
		if (enemyGameUnitPokemonList == null || num > enemyGameUnitPokemonList.Count - 1)
		{
			return null;
		}
		return enemyGameUnitPokemonList[num].gameUnitInfo;
	}

	public void SetIndicatorAttack()
	{
		if (anotherGameUnitPlayer == null)
		{
			return;
		}
		GameObject indicator = Instantiate(attackPrefabIndic) as GameObject;
		// Example: a current pet of height 1.5 puts the indicator 3 units above the other player,
		// and one of height 5 puts it 5 above. Parenting makes it follow that player.
		indicator.transform.position = anotherGameUnitPlayer.gameObject.transform.position + Vector3.up * Mathf.Max(PetManager.Instance.petInfoCurrentPet.height, 3f);
		indicator.transform.parent = anotherGameUnitPlayer.gameObject.transform;
	}

	//this function from CharacterMotor for spawn main player
	public bool IsPresentPhotonViewId(int viewId)
	{
		// Checks the local player, then the other player, then enemy players, then enemy pets, and
		// stops at the first view-id match.
		if (ourGameUnitPlayer != null && ourGameUnitPlayer.photonView.viewID == viewId)
		{
			return true;
		}
		if (anotherGameUnitPlayer != null && anotherGameUnitPlayer.photonView.viewID == viewId)
		{
			return true;
		}
		if (enemyGameUnitPlayerList != null)
		{
			for (int i = 0; i < enemyGameUnitPlayerList.Count; i++)
			{
				if (enemyGameUnitPlayerList[i].photonView.viewID == viewId)
				{
					return true;
				}
			}
		}
		if (enemyGameUnitPokemonList != null)
		{
			for (int i = 0; i < enemyGameUnitPokemonList.Count; i++)
			{
				if (enemyGameUnitPokemonList[i].photonView.viewID == viewId)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Waits a frame at a time while the chat controller has no free color. It then gives that view
	/// the next free color and reasserts the local player's color through ShareMasterColor.
	/// </summary>
	IEnumerator SetPlayerColor(int viewId)
	{
		while (ChatController.instance != null && ChatController.instance.GetFreeColor() == string.Empty)
		{
			yield return 0;
		}
		ChatController.instance.SetPlayerColor(viewId, ChatController.instance.GetFreeColor());
		StartCoroutine(ShareMasterColor());
	}

	IEnumerator ShareMasterColor()
	{//needs for share info for another player
		while (ChatController.instance == null || ChatController.instance.GetFreeColor() == string.Empty)
		{
			yield return 0;
		}
		string colorCodeOurPlayer = ChatController.instance.GetFreeColor();
		// The local player keeps a color it already has. Only without one does it take a free
		// color.
		if (ChatController.instance.playerChatColors.ContainsKey(ourGameUnitPlayer.photonView.viewID)) colorCodeOurPlayer = ChatController.instance.playerChatColors[ourGameUnitPlayer.photonView.viewID];
		ChatController.instance.SetPlayerColor(ourGameUnitPlayer.photonView.viewID, colorCodeOurPlayer);
	}
	//Other
	public float valueInvul = 1;
	// While set, a player whose pet is alive shows the shield and takes damage times valueInvul.
	public bool petShieldEnabled = false;
	public bool showCoinAdd = true;
	public bool showExpAdd = true;

	public void SetSceneSoundsState(bool state)
	{

		// Only AudioSources that exist at this call are affected: true mutes them and false
		// unmutes them.
		AudioSource[] sfx = FindObjectsOfType<AudioSource>();
		foreach (AudioSource sound in sfx)
		{
			sound.mute = state;
		}
	}
}
