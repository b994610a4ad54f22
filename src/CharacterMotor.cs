/*
 * Drives one character in a networked match: the locally owned player, and also remote players and
 * bots that carry the same component. Start branches on ownership. Remote and bot instances
 * register with GameController as other players. The owned player sets its resurrect point, builds
 * the TPS character mode, syncs the match start time and sets up its pet and weapon. Each frame,
 * Update runs movement animation, death visuals and the hit-point check for every instance, then
 * room time, gravity, target picking, highlight and pet radius only for the local human player.
 * Death runs from CheckHitPoints through RestartEnumerator to Restart, with hardRestart and
 * restartProcess keeping those steps from repeating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Photon.MonoBehaviour supplies photonView, and its isMine flag, together with isBot and
/// isTutorialBot, decides which branch almost every method takes.
/// </summary>
public class CharacterMotor : Photon.MonoBehaviour {	
    private const float ROLL_THRESHOLD = 0.1f;
    public CharacterController CharacterController;
    public GameUnitInfo gameUnitInfo;
    public DamageReciver damageReciver;
    public CharacterAnimation CharacterAnimation;
    public Transform TPSCameraPivot;
    public Vector2 HorizontalMove;
    public Vector2 DeltaRotation;
    public float Speed;
    public float Gravity;
    public float VerticalSpeed;
    /// <summary>
    /// Set when the owned player's hit points reach zero. While it is true, the mode's Update,
    /// LateUpdate and rotation input are skipped and the damage receiver stays sync-enabled.
    /// Restart clears it.
    /// </summary>
    private bool hardRestart = false;
    /// <summary>
    /// Set once the owner's death handling has started, so CheckHitPoints does not repeat the kill
    /// bookkeeping or start another restart coroutine on later frames while hit points stay at 0.
    /// Restart clears it.
    /// </summary>
    private bool restartProcess = false;
    /// <summary>
    /// Seconds left in the post-respawn window. UpdateDamageReciver resets it to 0.5 on every dead
    /// frame, so it only starts counting down once hit points are restored.
    /// </summary>
    public float _invulnerabilityRestartTime = 0f;
    /// <summary>
    /// Seconds spent dead. After revival it is clamped to at most 1 and counted back to 0, which
    /// times the resurrect visuals in UpdateInvisibleFullBody.
    /// </summary>
    private float animateDeath = 0f;
    /// <summary>
    /// Current invisibility state, changed only through SetInvisibilityByAbilityRPC, so local and
    /// remote copies follow the same path.
    /// </summary>
    private bool isInvisibleByAbility = false;
    private bool prevInvisibleByAbility = false;
    public float CurrentFireDelay;

    /// <summary>
    /// Position at the end of the last UpdateAction. The difference from the current position
    /// chooses between the Stand and Walk animations.
    /// </summary>
    private Vector3 previous_pos;

    public CharacterModeBase currectCharacterMode = null;
    private CharacterModeTPS characterModeTPS = null;
    public float CurrentSpeed;

    /// <summary>
    /// AI of the pet spawned by this motor. Each CreateMON overload destroys the previous pet
    /// first, so these methods keep at most one pet per motor.
    /// </summary>
    public BaseMOBAI baseMOBAI = null;
    /// <summary>
    /// Target from the previous frame, so CheckHighlightForTarget can switch off the old target's
    /// highlight when the target changes.
    /// </summary>
    private GameUnit prevGameUnit;
    private GameUnit _targetGameUnit = null;

    private AudioPlayer _audioPlayer;

    private int curPetIndex = 0;

    public GameObject positionWeapon;

    public Weapon curWeaponPlayer;
	
	public float defensivePetRadius;
	public float offensivePetRadius;

    /// <summary>
    /// While isTargetWasAttacked is true, Update keeps this locked instead of following the aim
    /// target. The lock drops when the target is gone or its hit points reach 0.
    /// </summary>
    public GameUnitInfo lastAttackedTarget;
    public bool isTargetWasAttacked = false;
    public bool isShoot = false;
    private GameUnitInfo prevLastAttackedTarget = null;
    /// <summary>
    /// Written only by Fire. UpdateLastAttackedUnit clears the attack line once 10 seconds have
    /// passed since this time.
    /// </summary>
    private float lastAttackTime = 0f;
    /// <summary>
    /// World point set by LookAt. It is the facing target for RotateTo and the shot destination
    /// when there is no in-range target.
    /// </summary>
    private Vector3 lookRotation;
    private bool rotationProcess = false;

    public float horizontalDeltaAngle;
    public GameObject targetFromAim;
    public bool isStand = true;
    public Vector2 jumpSpeed = Vector2.zero;
    public Vector3 resurrectPoint;
    public bool updatedResurrectPoint;
    public bool isTutorialBot = false;
    public bool isBot = false;
    public WeaponPlayer weaponPlayer;
    private bool _isWinOrLose;
	private float _lastUpdateRoomTime;
    private bool _isRoomTimeUpdated;
    /// <summary>
    /// Seconds since this character last counted as grounded. It is tracked on every instance,
    /// because IsGrounded works for replicas too.
    /// </summary>
    public float timeInAir;
    /// <summary>
    /// Downward distance gathered during the current fall. On landing, a value of 12 or more
    /// becomes fall damage.
    /// </summary>
    private float _groundY = 0f;
    private Vector3 _posOnGround;

    public GameObject PixelCubePrefab = null;
    public Transform PixelCubeStartPos = null;
    private GameUnit _pixelCubeTarget;

    private float speedAnimationFactor = 1.0f;

    public float factorMobility = 1.0f;

    public float movementSpeedMultiplier = 1.0f;

    /// <summary>
    /// Resource paths indexed by curPetIndex in CreateMON(int). Any index at or past Count uses the
    /// fallback prefab instead.
    /// </summary>
    private List<string> prefabsMOB = new List<string>()
    {
        "MOB/MON/Magmar/Magmar_1",
        "MOB/MON/Weezing/Weezing_1",
        "MOB/MON/Gorsu/Gorsu_1",
        "MOB/MON/Articuno/Articuno_1",
        "MOB/MON/Golem/Golem_1",
        "MOB/MON/Avalugg/Avalugg_1",

        "MOB/MON/Bulbasaur/Bulbasaur_1",
        "MOB/MON/Chikorita/Chikorita_1",
        "MOB/MON/Squirtle/Squirtle_1",
        "MOB/MON/Zubat/Zubat_1",
        "MOB/MON/Sandshrew/Sandshrew_1",

        "MOB/MON/Charmander/Charmander_1" ,
        "MOB/MON/Rapidash/Rapidash_1",
        "MOB/MON/Pikachu/Pikachu_1"
    };

    public GameUnit TargetGameUnit
    {
        get
        {
            return _targetGameUnit;
        }
        set
        {
            _targetGameUnit = value;
        }
    }

    public float CurrentSpeedAnimationFactor
    {
        get
        {
            return speedAnimationFactor;
        }
        set
        {
            // The setter also writes the value to the animator speed, so it scales every animation
            // on that controller. CharacterAnimation must be assigned before it is set.
            speedAnimationFactor = value;
            CharacterAnimation.AnimatorController.speed = speedAnimationFactor;
        }
    }

    private void Start()
    {
        _audioPlayer = GetComponent<AudioPlayer>();
        // Remote players, bots and tutorial bots all take this branch, including bots simulated on
        // this client.
        if (!photonView.isMine || isTutorialBot || isBot)
        {
            GameController.AddOtherPlayer(gameObject);

            if (GameController.instance != null)
            {
                // Tutorial bots get a single-space name. Others are named from the current bot
                // count, so with two bots listed the name is "Bot 2".
                gameUnitInfo.gameUnit.offlineName = isTutorialBot ? " " : "Bot " + GameController.instance.botList.Count;
            }

            // Unity expects one active AudioListener, so only the local player's listener is kept.
            AudioListener audioListener = GetComponent<AudioListener>();
            Destroy(audioListener);
            if (isBot)
            {
                gameUnitInfo.ResetHitPoints();
            }
            // Only the master client restores the death count, and not for tutorial bots.
            if (!isTutorialBot && PhotonNetwork.isMasterClient)
            {
                ChatController.instance.RestoreDeathCount();
            }
        }
        else
        {
            // Cleared so that code reading the pet unit (UpdatePetMode, IsRayCast, LookForTarget,
            // GetPosRespawn) finds none until a new pet is set.
            GameController.anotherGameUnitPlayer = null;
            resurrectPoint = transform.position;
            if (!PhotonNetwork.offlineMode)
            {
                // Broadcast so every copy of this character on every client respawns at the same
                // point. Offline, the same handler is called directly.
                photonView.RPC("UpdateResurrectPoint", PhotonTargets.All, resurrectPoint);    
            }
            else
            {
                UpdateResurrectPoint(resurrectPoint);
            }           
            gameUnitInfo.ResetHitPoints();
            // SetPlayerWeapon polls for this assignment before it continues.
            GameController.ourGameUnitPlayer = new GameUnit(gameObject, GameUnitType.Player, null);
            characterModeTPS = new CharacterModeTPS(this, CharacterAnimation);
            characterModeTPS.Activate();
            StartCoroutine(WaitForPhotonTime());

            PetManager.Instance.SetNewPet();

            if (!PhotonNetwork.offlineMode && photonView.isMine)
            {
                // Only online: the join line waits until the chat has given this view a colour.
                StartCoroutine(AddJoinTheGameMessage());
            }
            StartCoroutine(SetPlayerWeapon());
        }
    }

    IEnumerator SetPlayerWeapon()
    {
        // Waits until the owned GameUnit exists, then three more bare frames, then until
        // WeaponManager's player and ScrollEvents exist, and only then calls Next once.
        while (GameController.ourGameUnitPlayer == null)
        {
            yield return null;
        }

        yield return null;
        yield return null;
        yield return null;

        while (WeaponManager.sharedManager.ourPlayer == null || ScrollEvents.instance == null)
        {
            yield return null;
        }

        ScrollEvents.instance.Next();
    }

    private IEnumerator AddJoinTheGameMessage()
    {
        // Polled every frame, because the colour lookup below needs this view's colour to be
        // registered already. The line uses the chat's [colour]...[-] markup.
        while (ChatController.instance == null || !ChatController.instance.playerChatColors.ContainsKey(photonView.viewID))
        {
            yield return null;
        }
        ChatController.instance.AddSimpleMessage("[" + ChatController.instance.GetPlayerColorById(photonView.viewID) + "]" + photonView.owner.name + "[-]" + "  [FFFFFF]joined the game[-]");
    }

    IEnumerator WaitForPhotonTime()
    {
        // PhotonNetwork.time reads 0 until the clock has synced, and matchTime would be
        // meaningless before then.
        while (PhotonNetwork.time <= 0.0)
        {
            yield return null;
        }
        
        if (!PhotonNetwork.offlineMode)
        {
            GameWindow.Instance.matchTime = PhotonNetwork.time;
        }
        else
        {
            GameWindow.Instance.matchTime = Time.time;
        }

        // The master client, or an offline game, sets the start time for everyone. Any other
        // client asks all peers instead, and GetLevelStartTime answers.
        if (PhotonNetwork.isMasterClient || PhotonNetwork.offlineMode)
        {
            if (!PhotonNetwork.offlineMode)
            {
                photonView.RPC("SetLevelStartTime", PhotonTargets.All, GameWindow.Instance.matchTime);
            }
            else
            {
                this.SetLevelStartTime(GameWindow.Instance.matchTime);
            }
        }
        else
        {
            photonView.RPC("GetLevelStartTime", PhotonTargets.All);
        }
        yield break;
    }

    [RPC]
    private void GetLevelStartTime()
    {
        // A client that knows a positive matchTime replies only to the owner of this view. Clients
        // without a GameWindow, or whose time is still 0, stay silent.
        if (GameWindow.Instance == null)
        {
            return;
        }
        if (GameWindow.Instance.matchTime > 0)
        {
            photonView.RPC("SetLevelStartTime", photonView.owner, GameWindow.Instance.matchTime);
        }
    }

    [RPC]
    private void SetLevelStartTime(double timestamp)
    {
        GameWindow.Instance.matchTime = timestamp;
    }

    void OnDestroy()
    {
        // Matches the registration in Start. A bot also removes its pet at once.
        if (!photonView.isMine || isBot || isTutorialBot)
        {
            GameController.RemoveOtherPlayer(gameObject);
            if (isBot && baseMOBAI != null)
            {
                baseMOBAI.MovementController.InstantDestroyMOB(false);
            }
        }
    }

    void LateUpdate()
    {
        // The mode's camera-side work is skipped while hardRestart is set.
        if (currectCharacterMode != null && !hardRestart)
        {
            currectCharacterMode.LateUpdate();
        }
    }

	private void UpdateRoomTime()
	{
        // Offline, matchTime is taken once from Time.time and never pushed to room properties.
        if (PhotonNetwork.offlineMode)
        {
            if (!_isRoomTimeUpdated)
            {
                GameWindow.Instance.matchTime = Time.time;
                _isRoomTimeUpdated = true;
            }
			return;
		}
		
		if (PhotonNetwork.room == null)
		{
			return;
		}

		// Master client only. The room must already hold "C1" as a double, or the unboxing casts
		// below fail.
		if (PhotonNetwork.isMasterClient && PhotonNetwork.time > 0 && !_isRoomTimeUpdated)
		{
			// While no enemy player is present, matchTime is reset to the current network time,
			// and "C1" is raised by 30 every 30 seconds.
			if (GameController.enemyGameUnitPlayerList == null || GameController.enemyGameUnitPlayerList.Count == 0)
			{
                GameWindow.Instance.matchTime = PhotonNetwork.time;
				if (_lastUpdateRoomTime + 30f < Time.time)
				{
					_lastUpdateRoomTime = Time.time;
			        ExitGames.Client.Photon.Hashtable props = (PhotonNetwork.room as Room).customProperties;
                    props["C1"] = ((double)props["C1"]) + 30.0;
			        PhotonNetwork.room.SetCustomProperties(props);
				}
			}
			else
			{
				// When the first enemy appears, the time since the last 30-second step is added.
				// If the last step was at 100 s and the enemy appears at 112 s, 12 is added. The
				// flag then stops all further updates.
				_isRoomTimeUpdated = true;
                GameWindow.Instance.matchTime = PhotonNetwork.time;
		        ExitGames.Client.Photon.Hashtable props = (PhotonNetwork.room as Room).customProperties;
                props["C1"] = ((double)props["C1"]) + (Time.time - _lastUpdateRoomTime);
		        PhotonNetwork.room.SetCustomProperties(props);
			}
		}
		
		// Non-master clients never write "C1", so they stop checking after the first call.
		if (!PhotonNetwork.isMasterClient)
		{
			_isRoomTimeUpdated = true;
		}		
	}
	
	private void UpdateInvisibilityByAbility()
	{
		// The RPC is sent only when the modifier result differs from the current state. The local
		// call comes first, so the state updates even offline.
		bool invisibleByAbility = gameUnitInfo.modificatorController.GetInvisibility() > 0;
		if (invisibleByAbility != isInvisibleByAbility)
		{
			SetInvisibilityByAbilityRPC(invisibleByAbility);
	        if (!PhotonNetwork.offlineMode)
	        {
				// A buffered RPC is replayed to players who join later, so they also see the
				// current invisibility.
				photonView.RPC("SetInvisibilityByAbilityRPC", PhotonTargets.OthersBuffered, invisibleByAbility);
	        }
		}
	}

    void Update()
    {
        // The T-key throw is checked before the game-finished test, so it still works after the
        // match ends.
        if (Input.GetKeyUp(KeyCode.T) && photonView.isMine && !isBot && !isTutorialBot)
        {
            ThrowPixelCubeStart(null);
        }

		if (GameController.instance != null && GameController.instance.isFinishGame)
        {
            return;
        }

        if (GameController.instance == null)
        {
            return;
        }

        // These four steps run for every instance, so replicas and bots also animate, die and
        // fade.
        UpdateInvulnerabilityRestartTime();
        UpdateAction();
        UpdateInvisibleFullBody();
        CheckHitPoints();

        // Everything below applies only to the local human player, and only once LevelManager
        // exists.
        if (!photonView.isMine || isTutorialBot || isBot || LevelManager.instance == null)
        {
            return;
        }

        UpdateRoomTime();
        
		UpdateInvisibilityByAbility();
        CalcVerticalSpeed();

        if (currectCharacterMode != null)
        {
            // While dead, only UpdateVertical keeps running, with no mode input or rotation.
            if (!hardRestart)
            {
                currectCharacterMode.Update();
                currectCharacterMode.AddDeltaRotation(DeltaRotation);
            }
            currectCharacterMode.UpdateVertical();
        }

        UpdateDamageReciver(); 

        // Releases the attack lock once the locked unit is gone or has 0 hit points, so the aim
        // target can take over again.
        if (isTargetWasAttacked)
        {
            if (lastAttackedTarget == null)
            {
                isTargetWasAttacked = false;
            }
            else if (lastAttackedTarget.hitPoints == 0)
            {
                isTargetWasAttacked = false;
            }
        }
        
        // Saved before LookForTarget replaces the target, so the highlight logic can compare the
        // two.
        prevGameUnit = _targetGameUnit;
        // Targets are only searched for in TPS mode. In any other mode the target is cleared.
        if (currectCharacterMode == characterModeTPS)
        {
            _targetGameUnit = LookForTarget();
            if (!isTargetWasAttacked)
            lastAttackedTarget = _targetGameUnit == null ? null : _targetGameUnit.gameUnitInfo;
        }
        else
        {
            _targetGameUnit = null;
            if (!isTargetWasAttacked)
            lastAttackedTarget = null;
        }
        CheckHighlightForTarget();
        UpdatePetMode();
        UpdateLastAttackedUnit();

        CheckForMinimumHeight();
    }

    private void CheckForMinimumHeight()
    {
        if (LevelManager.instance == null)
        {
            return;
        }

        // Falling below the level's minimum Y teleports the character to the last resurrect point.
        if (transform.position.y < LevelManager.instance.minimumY)
        {
            transform.position = resurrectPoint;
        }
    }

    private void CheckHighlightForTarget()
    {
        // When the target changes, the old one is un-highlighted. The current target is lit only
        // while within weapon range, using squared distances: a range of 10 lights targets up to a
        // squared distance of 100.
        if (prevGameUnit != _targetGameUnit)
        {
            if (prevGameUnit != null)
            {
                prevGameUnit.SetActiveHighlight(false);    
            }
            if (_targetGameUnit != null)
            {
                bool active = Mathf.Pow(curWeaponPlayer.rangeProjectile, 2) >= (gameObject.transform.position - _targetGameUnit.gameObject.transform.position).sqrMagnitude;
                _targetGameUnit.SetActiveHighlight(active);    
            }
        }
        else
        {
            // Rechecked every frame, so the highlight follows the target as it moves in and out of
            // range.
            if (_targetGameUnit != null)
            {
                bool active = Mathf.Pow(curWeaponPlayer.rangeProjectile, 2) >= (gameObject.transform.position - _targetGameUnit.gameObject.transform.position).sqrMagnitude;
                _targetGameUnit.SetActiveHighlight(active);    
            }
        }
    }

    private void UpdateLastAttackedUnit()
    {
        // The line is cleared when there is no lock, or when 10 seconds have passed since the last
        // Fire.
        if (lastAttackedTarget == null || !isTargetWasAttacked || Time.time - lastAttackTime > 10f)
        {
            CharacterAnimation.DrawLineToPhotonViewId = -1;
            prevLastAttackedTarget = null;
        }
        else
        {
            // The view id is written only when the locked target changes and that target has a
            // photon view.
            if (prevLastAttackedTarget == null || prevLastAttackedTarget != lastAttackedTarget)
            {
                prevLastAttackedTarget = lastAttackedTarget;
                if (lastAttackedTarget.gameUnit.photonView != null)
                {
                    CharacterAnimation.DrawLineToPhotonViewId = lastAttackedTarget.gameUnit.photonView.viewID;
                }
            }
        }
    }

    private void UpdatePetMode()
    {
        if (GameController.anotherGameUnitPlayer == null)
        {
            return;
        }

        // Radii are squared before being handed to the pet AI: an offensivePetRadius of 8 gives
        // 64.
        if (GameController.anotherGameUnitPlayer.baseMOBAI.isOffensive)
        {
			GameController.anotherGameUnitPlayer.baseMOBAI.forcedProgressRadius = offensivePetRadius * offensivePetRadius;
        }
        else
        {
			GameController.anotherGameUnitPlayer.baseMOBAI.forcedProgressRadius = defensivePetRadius * defensivePetRadius;
        }
    }

    private void UpdateDamageReciver()
    {
        // On the owner's death, the player's modifier states are cleared and hardRestart is set.
        if (gameUnitInfo.hitPoints <= 0 && photonView.isMine)
        {
            hardRestart = true;
            GameController.ourGameUnitPlayer.gameUnitInfo.modificatorController._modificatorStateList.Clear();
        }

        if (gameUnitInfo.hitPoints <= 0)
        {
            _invulnerabilityRestartTime = 0.5f;
        }

        // Sync stays enabled while dead and for the 0.5-second window after revival.
        damageReciver.syncEnable = hardRestart || (_invulnerabilityRestartTime > 0f);
    }

    public Vector3 GetPetSummonPosition()
    {
        Vector3 groundPosition = Vector3.zero;
        float minDistance = 1000f;

        // Samples a ring of radius 1.5 around the player in steps of 0.5 radians (0 to 6.0, so 13
        // points). Each ray starts 3 units up and is cast 50 units down against the camera's layer
        // mask.
        for (float j = 0f; j < Mathf.PI*2f; j += 0.5f)
        {
            Vector3 position = transform.position + new Vector3(Mathf.Cos(j), 0f, Mathf.Sin(j)) * 1.5f + transform.up * 3f;
            RaycastHit hitInfo;
            Ray ray = new Ray(position, Vector3.down);
                        
            if (Physics.Raycast(ray, out hitInfo, 50f, (int) RPG_Camera.instance.LayerCast))
            {
                if (hitInfo.distance < 50.5f)
                {
                    // The shortest hit, meaning the highest ground, wins. A later hit that is not
                    // shorter but lands on a "MobTransparent" collider returns straight away, at
                    // that hit's x and z and the player's own y.
                    if (hitInfo.distance < minDistance)
                    {
                        minDistance = hitInfo.distance;
                        groundPosition = hitInfo.point;                        
                    }
                    else if (hitInfo.collider.CompareTag("MobTransparent"))
                    {
                        return new Vector3(hitInfo.point.x, transform.position.y, hitInfo.point.z);
                    }
                }
            }
        }
        // Returns Vector3.zero when every ray misses. Callers treat that as meaning no spot was
        // found.
        return groundPosition;
    }

    public void CreateMON(int index = -1)
    {
        // Does nothing while the main menu exists.
        if (MainMenuController.instance != null)
        {
            return;
        }

        // The old pet is destroyed before the spawn spot is checked, so the player can be left
        // with no pet if no ground is found.
        if (baseMOBAI != null)
        {
            baseMOBAI.MovementController.InstantDestroyMOB(false);
        }

        // An index of -1 cycles the pets: 13 goes to 14, which uses the fallback prefab, and the
        // next step wraps back to 0. Any explicit index is used as given.
        if (index == -1)
        {
            curPetIndex++;
            if (curPetIndex > 14)
            {
                curPetIndex = 0;
            }
        }
        else
        {
            curPetIndex = index;
        }

        GameObject monGameObject;
        Vector3 summonPosition = GetPetSummonPosition();
        if (summonPosition == Vector3.zero)
        {
            return;
        }
        if (curPetIndex < prefabsMOB.Count)
        {
            monGameObject = PhotonNetwork.Instantiate(prefabsMOB[curPetIndex], summonPosition, Quaternion.identity, 0);
        }
        else
        {
            monGameObject = PhotonNetwork.Instantiate("MOB/MON/Batterfly/Batterfly_1", summonPosition, Quaternion.identity, 0);
        }

        if (monGameObject == null)
        {
            return;
        }

        baseMOBAI = monGameObject.GetComponent<BaseMOBAI>();
        baseMOBAI._mainPlayer = this;
        SetMONDefensiveMode();
    }

    public GameObject CreateMON(string prefabName)
    {
        // Passing Vector3.zero tells the overload below to search for a spawn spot.
        return CreateMON(prefabName, Vector3.zero);
    }

    public GameObject CreateMON(string prefabName, Vector3 specificPos)
    {
        if (MainMenuController.instance != null)
        {
            return null;
        }

        if (baseMOBAI != null)
        {
            baseMOBAI.MovementController.InstantDestroyMOB(false);
        }

        // Vector3.zero is the "no position" signal, so an explicit request at the world origin
        // also triggers the ground search.
        if (specificPos == Vector3.zero)
        {
            specificPos = GetPetSummonPosition();
        }

        if (specificPos == Vector3.zero)
        {
            return null;
        }

        GameObject monGameObject;
        // Online, the pet is spawned across the network. Offline, the prefab is loaded from
        // Resources and instantiated locally.
        if (!PhotonNetwork.offlineMode)
        {
            monGameObject = PhotonNetwork.Instantiate(prefabName, specificPos, Quaternion.identity, 0);
        }
        else
        {
            monGameObject = Resources.Load(prefabName) as GameObject;
            monGameObject = Instantiate(monGameObject, specificPos, Quaternion.identity) as GameObject;
        }

        if (monGameObject == null)
        {
            return null;
        }

        // Links the pet to this motor through its AI, its owner's view id and its owner's
        // GameUnit. The pet starts in defensive mode.
        baseMOBAI = monGameObject.GetComponent<BaseMOBAI>();
        baseMOBAI._mainPlayer = this;
        baseMOBAI.MovementController.masterPhotonViewId = photonView.viewID;
        baseMOBAI.MovementController.masterGameUnit = gameUnitInfo.gameUnit;
        SetMONDefensiveMode();
        _audioPlayer.Play("PetSummon");

        return monGameObject;
    }

    public Vector3 GetPosRespawn()
    {
        // Probes a point 1.5 forward, 1.5 right and 2 up from the player, then casts 50 units
        // down. It returns Vector3.zero on a miss.
        Vector3 pos = transform.position + transform.forward * 1.5f + transform.right * 1.5f + transform.up * 2f;

        Ray ray = new Ray(pos, Vector3.down);
        RaycastHit hitInfo;
        if (!Physics.Raycast(ray, out hitInfo, 50f, (int)RPG_Camera.instance.LayerCast))
        {
            return Vector3.zero;
        }
        
        // If the ray lands on the pet, the pet's pivot is used instead of the hit point on its
        // collider.
        if (GameController.anotherGameUnitPlayer != null && hitInfo.collider.gameObject == GameController.anotherGameUnitPlayer.gameObject)
        {
            pos = hitInfo.collider.gameObject.transform.position;
        }
        else
        {
            pos = hitInfo.point;
        }

        return pos;
    }

    public void SetMONDefensiveMode()
    {
        if (baseMOBAI == null)
        {
            return;
        }

        baseMOBAI.isOffensive = false;
    }

    //set pet in attack mode on target
    //if target is null, use _targetGameUnit
    //return true if success, false if fail (eg. if target is too far away)
    public bool SetMONOffensiveMode(GameUnit target = null)
    {
        if ((_targetGameUnit == null && target == null) || baseMOBAI == null)
        {
            return false;
        }

        // An explicit target takes priority over the current aim target.
        GameUnitInfo attackTarget = target == null ? _targetGameUnit.gameUnitInfo : target.gameUnitInfo;
        // 400 is 20 units squared. The pet is not sent after targets farther away, and
        // lastAttackedTarget keeps the locked target.
        if ((transform.position - attackTarget.gameObject.transform.position).sqrMagnitude > 400f)
        {
            return false;
        }
        // The lock stops Update from replacing lastAttackedTarget. lastAttackTime is not set here,
        // so the attack line is drawn only if Fire was called within the last 10 seconds.
        lastAttackedTarget = attackTarget;

        isTargetWasAttacked = true;
        baseMOBAI.isOffensive = true;
        baseMOBAI.SetTarget(target == null ? _targetGameUnit : target);
        GameController.instance.SetIndicatorAttack();    
        return true;
    }

    void UpdateInvisibleFullBody()
    {
        // Runs on all instances. The dead body stays visible for its first 4 seconds, then is
        // hidden.
        if (gameUnitInfo.hitPoints == 0)
        {
            animateDeath += Time.deltaTime;
            CharacterAnimation.SetVisibleFullBody(animateDeath < 4.0f, false);
        }
        else
        {
            // On revival the death time is capped at 1 and counted down. Resurrect is called on
            // each frame of that second, and the body stays hidden until the count reaches 0.
            if (animateDeath > 1f)
            {
                animateDeath = 1f;
            }
            if (animateDeath > 0)
            {
                animateDeath -= Time.deltaTime;
                if (animateDeath < 1.0f)
                {
                    CharacterAnimation.Resurrect();
                }
                if (animateDeath <= 0)
                {
                    animateDeath = 0;
                }
            }

            // Once alive, the full body is shown unless the ability invisibility is active. That
            // state is also passed on as the second argument.
            CharacterAnimation.SetVisibleFullBody(animateDeath <= 0 && !isInvisibleByAbility, isInvisibleByAbility);
        }
    }

    [RPC]
    private void SetInvisibilityByAbilityRPC(bool invisible)
    {
        // Repeated or replayed calls with the same value do nothing, so the buffered RPC is
        // harmless on arrival.
        if (invisible == isInvisibleByAbility)
        {
            return;
        }
        prevInvisibleByAbility = isInvisibleByAbility;
        isInvisibleByAbility = invisible;
        // Armour is hidden while invisible and shown again when visibility returns.
        if (!invisible)
        {
            gameUnitInfo.gameUnit.characterAnimation.SetArmorVisible(true);
        }
        else
        {
            gameUnitInfo.gameUnit.characterAnimation.SetArmorVisible(false);
        }
    }

    [RPC]
    private void UpdateResurrectPoint(Vector3 pos)
    {
        resurrectPoint = pos;
        // This method sets the flag but never clears it.
        updatedResurrectPoint = true;
    }

    private void UpdateAction()
    {
        // Skipped while dead, so previous_pos is not updated. The first live frame then measures
        // from the position before death.
        if (gameUnitInfo.hitPoints == 0)
        {
            return;
        }

        Vector3 delta_pos = transform.position - previous_pos;

        if (photonView.isMine)
        {
            // A jump animation starts when rising faster than 2 within 0.24 s of leaving the
            // ground. timeInAir here still holds the previous frame's value.
            if (VerticalSpeed > 2 && timeInAir < 0.24f)
            {
                CharacterAnimation.Jump();
                _groundY = 0f;
            }
            else if (IsGrounded())
            {
                // Landing after a drop of 12 or more deals the whole-number part as damage: a fall
                // of 13.7 deals 13.
                if (_groundY >= 12f)
                {
                    damageReciver.ApplyDamage((int)_groundY, WeaponType.UNDEFINED);
                }                
                _groundY = 0f;
                _posOnGround = transform.position;
                CharacterAnimation.OnGround();
                jumpSpeed = Vector2.zero;
            }
            if (!IsGrounded())
            {                   
                // Each falling frame adds its drop. Any rising or level frame resets the total, so
                // only an unbroken descent counts.
                if (transform.position.y - _posOnGround.y < 0f)
                {
                    _groundY += Mathf.Abs(transform.position.y - _posOnGround.y);                    
                }
                else
                {
                    _groundY = 0f;
                }
                _posOnGround = transform.position;
            }
        }
        
        if (IsGrounded())
        {
            timeInAir = 0;
        }
        else
        {
            timeInAir += Time.deltaTime;
        }

        // Only horizontal motion below 0.01 per frame on both x and z counts as standing. The walk
        // direction includes the y part of the motion.
        if (Mathf.Abs(delta_pos.x) < 0.01f &&
            Mathf.Abs(delta_pos.z) < 0.01f)
        {
            isStand = true;
            CharacterAnimation.SetAction(CharacterAnimationEnum.Stand, Vector3.zero);
        }
        else
        {
            isStand = false;
            CharacterAnimation.SetAction(CharacterAnimationEnum.Walk, delta_pos.normalized);
        }
        previous_pos = transform.position;
    }

    private void UpdateFireDelay()
    {
        // Counts the delay down to zero, clamping any overshoot so it never goes negative.
        if (CurrentFireDelay <= 0)
        {
            return;
        }

        CurrentFireDelay -= Time.deltaTime;
        if (CurrentFireDelay < 0)
        {
            CurrentFireDelay = 0;
        }
    }

    private void CheckHitPoints()
    {
        // Runs on every instance. Replicas never set restartProcess, so they replay Death every
        // dead frame and only reset hardRestart.
        if (gameUnitInfo.hitPoints == 0 && !restartProcess)
        {
            CharacterAnimation.Death();
            if (photonView.isMine)
            {
                resurrectPoint = GameController.instance.GetResurrectPoint();

				if (!PhotonNetwork.offlineMode)
                {
                    photonView.RPC("UpdateResurrectPoint", PhotonTargets.All, resurrectPoint);	
                }
                else
                {
                    UpdateResurrectPoint(resurrectPoint);
                }

                // A linked child unit dies together with this character.
                if (gameUnitInfo.gameUnit.childGameUnit != null)
                {
                    gameUnitInfo.gameUnit.childGameUnit.gameUnitInfo.hitPoints = 0;    
                }

                // The killer is taken from lastDied. If it was an enemy creature with a parent,
                // the kill is credited to that parent's view.
                int viewId = gameUnitInfo.lastDied;

                if (GameController.enemyGameUnitPokemonList != null)
                {
                    foreach (var bot in GameController.enemyGameUnitPokemonList)
                    {
                        if (bot.photonView.viewID == viewId && bot.parentGameUnit != null)
                        {
                            viewId = bot.parentGameUnit.photonView.viewID;
                            break;
                        }
                    }
                }

                GameController.instance.killMeViewId = viewId;

				// A killer whose view is gone (destroyed, or its owner left) gets no kill message.
				if (viewId > 0 && PhotonView.Find(viewId) != null)
                {
					string nameFirst = string.Empty;
					string nameNext = string.Empty;
					string colorFirst = string.Empty;

					PhotonView photonViewAttacker = PhotonView.Find(viewId);
					GameUnit attackerUnit = null;
					
					// The killer is either a mob, named by its display name and coloured by its
					// owning player, or a character. The else branch expects a CharacterMotor on
					// the killer.
					if (photonViewAttacker.gameObject.GetComponent<BaseMOBMotor>() != null)
					{
						attackerUnit = photonViewAttacker.gameObject.GetComponent<BaseMOBMotor>().gameUnitInfo.gameUnit;

					    if (attackerUnit.parentGameUnit != null)
					    {
					        colorFirst = ChatController.instance.GetPlayerColorById(attackerUnit.parentGameUnit.photonView.viewID);
					    }
                        nameFirst = photonViewAttacker.gameObject.GetComponent<BaseMOBMotor>().MobDisplayName();
					}
					else 
					{
                        attackerUnit = photonViewAttacker.gameObject.GetComponent<CharacterMotor>().gameUnitInfo.gameUnit;
                        colorFirst = ChatController.instance.GetPlayerColorById(photonViewAttacker.viewID);
                        // Offline, a bot killer uses its offline name and a human killer uses the
                        // local player name. Online, the Photon owner's name is used.
                        nameFirst = PhotonNetwork.offlineMode ? (photonViewAttacker.gameObject.GetComponent<CharacterMotor>().isBot ? attackerUnit.offlineName : Settings.PlayerName) : photonViewAttacker.owner.name;
					}

                    // The killer's name is wrapped in colour tags only when a colour was found.
                    if (!string.IsNullOrEmpty(colorFirst))
                    {
                        nameFirst = "[" + colorFirst + "]" + nameFirst + "[-]";
                    }

					// The local player's own name falls back to Settings.PlayerName when it has no
					// offline name.
					if (GameController.ourGameUnitPlayer == gameUnitInfo.gameUnit)
					{
						nameNext = string.IsNullOrEmpty(gameUnitInfo.gameUnit.offlineName) ? Settings.PlayerName : gameUnitInfo.gameUnit.offlineName;
					} 
					else 
					{
						nameNext = gameUnitInfo.gameUnit.offlineName;
					}					

                    // The victim's name is always wrapped in the colour of this view.
                    nameNext = "[" + ChatController.instance.GetPlayerColorById(photonView.viewID) + "]" + nameNext + "[-]";

                    // The kill message and death count are recorded only after the tutorial is
                    // done.
                    if (Settings.isGameTutorialDone())
                    {
                        ChatController.instance.AddSimpleMessage("[FF0000]" + nameFirst + "  smashed  " + nameNext + "[-]");
                        ChatController.instance.UpdateDeathCount(nameFirst, nameNext);
                    }
                }

                // Starts the timed respawn, and blocks this branch until Restart clears the flag.
                restartProcess = true;
                StartCoroutine(RestartEnumerator());
            }
            else
            {
                hardRestart = false;
            }
        }
    }
    
    IEnumerator RestartEnumerator()
    {
        // The fade-out starts after 3 seconds, but only for the local human player. The respawn
        // happens 1.5 seconds later, so 4.5 seconds after death.
        yield return new WaitForSeconds(3f);
        if (photonView.isMine && !isBot && !isTutorialBot)
        {
            RespawnFadeEffect.Instance.FadeOut();
        }
        yield return new WaitForSeconds(1.5f);
        _audioPlayer.Play("PlayerRespawn");
        // Tutorial bots are removed and destroyed instead of respawning.
        if (isTutorialBot)
        {
            GameController.RemoveOtherPlayer(gameObject);
            Destroy(gameObject);
        } 
        else
        {
            Restart();
        }
    }

    void UpdateInvulnerabilityRestartTime()
    {
        // Counts down to zero and clamps any overshoot.
        if (_invulnerabilityRestartTime <= 0)
        {
            return;
        }

        _invulnerabilityRestartTime -= Time.deltaTime;
        if (_invulnerabilityRestartTime < 0)
        {
            _invulnerabilityRestartTime = 0;
        }
    }


    public void Restart()
    {
        // Public, so it can be called outside the death coroutine. It restores hit points, moves
        // the character to resurrectPoint and clears both restart flags.
        if (photonView.isMine && !isBot && !isTutorialBot)
        {
            RespawnFadeEffect.Instance.FadeIn();
        }
        gameUnitInfo.ResetHitPoints();
        transform.position = resurrectPoint;
        // Tells SyncPlayer the position jump is a teleport.
        GetComponent<SyncPlayer>().isTeleport = true;
        hardRestart = false;
        restartProcess = false;
        CharacterAnimation.ResurrectShader();
        // Bots skip the new pet and the panel icon refresh.
        if (!isBot)
        {
            PetManager.Instance.SetNewPet();            
            BtnEvents.instance.UpdatePanelIcons();
        }
    }

    public void Jump()
    {
        StartCoroutine(JumpWait());
    }

    IEnumerator JumpWait()
    {
        // Waits up to 10 frames for the controller to be grounded. When it is, VerticalSpeed is
        // set to 5 once and the loop stops. If it never is, the jump is dropped without notice.
        for (int i = 0; i < 10; i++)
        {
        if (!CharacterController.isGrounded)
        {            
            yield return null;
        }
        else
        {
            VerticalSpeed = 5;
            break;
        }
        }
    }

    void CalcVerticalSpeed()
    {
        // When grounded and falling faster than 1, the speed resets to 0 and gravity is skipped
        // that frame. With Gravity 20 and a 0.02 s frame, a grounded body loses 0.4 per frame
        // until it drops below -1, then resets.
        if (CharacterController.isGrounded && VerticalSpeed < -1)
        {
            VerticalSpeed = 0;
            return;
        }
        VerticalSpeed -= Gravity * Time.deltaTime;
    }

    bool IsInCone(GameObject unitGameObject, float horizontalAngle, float verticalAngle)
    {
        Vector3 target = unitGameObject.transform.position - transform.position;

        // The horizontal angle compares the camera's forward and the target direction flattened to
        // the XZ plane. The vertical limit is checked against the full 3D angle.
        float horAngle = Vector3.Angle(new Vector3(RPG_Camera.instance.transform.forward.x, 0, RPG_Camera.instance.transform.forward.z), new Vector3(target.x, 0, target.z));
        float vertAngle = Vector3.Angle(RPG_Camera.instance.transform.forward, target);

        return horAngle <= horizontalAngle && vertAngle <= verticalAngle;
    }

    bool IsRayCast(GameObject target, Vector3 dir, float distance)
    {
        // Casts from head height, 1.7 above the pivot. The target must be the nearest hit that is
        // not this character and not tagged Projectile, and within distance.
        Ray ray = new Ray(transform.position + new Vector3(0, 1.7f, 0), dir);

        RaycastHit[] rh = Physics.RaycastAll(ray, distance);
        if (rh.Length == 0)
        {
            return false;
        }

        RaycastHit curRaycast = rh[0];
        // Starts above distance, so when every hit is excluded the check below fails even though
        // curRaycast still holds rh[0].
        float minDistance = distance + 3;
        for (int i = 0; i < rh.Length; i++)
        {
            if (rh[i].distance < minDistance && rh[i].collider.gameObject != this.gameObject && !rh[i].collider.gameObject.CompareTag("Projectile"))
            {
                minDistance = rh[i].distance;
                curRaycast = rh[i];
            }
        }

        if (minDistance <= distance && curRaycast.collider.gameObject == target)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsRayCast(GameObject target, float distance)
    {
        // Samples three points on the target, at 0, half and full capsule height, or 0, 1 and 2
        // when there is no capsule. It returns true as soon as any sample sees the target first.
        float height = 2f;
        CapsuleCollider cc = target.GetComponent<CapsuleCollider>();
        if (cc != null)
        {
            height = cc.height;
        }
        
        int countVerticalRaycast = 3;
        for (int j = 0; j < countVerticalRaycast; j++)
        {
        Vector3 targetMainPosition = target.transform.position + Vector3.up * height * ((float)j / (countVerticalRaycast - 1));
            
        Vector3 sourceMainPosition = transform.position + new Vector3(0, 1.7f, 0);
        Debug.DrawLine(sourceMainPosition, targetMainPosition);
        Vector3 dir = targetMainPosition - sourceMainPosition;            
        Ray ray = new Ray(sourceMainPosition, dir);
            
        RaycastHit[] rh = Physics.RaycastAll(ray, distance);
        if (rh.Length == 0)
        {
                continue;
        }
            
        RaycastHit curRaycast = rh[0];
        float minDistance = distance + 3;
        int layerTransparent = LayerMask.NameToLayer("TransparentFX");
        for (int i = 0; i < rh.Length; i++)
        {
                // The pet, this character, projectiles and the TransparentFX layer never block the
                // line of sight.
                if (GameController.anotherGameUnitPlayer != null && rh[i].collider.gameObject == GameController.anotherGameUnitPlayer.gameObject)
                {
                    continue;
                }

                if (rh[i].distance < minDistance && rh[i].collider.gameObject != this.gameObject && !rh[i].collider.gameObject.CompareTag("Projectile") && rh[i].collider.gameObject.layer != layerTransparent)
            {
                minDistance = rh[i].distance;
                curRaycast = rh[i];
            }
        }

        if (minDistance <= distance && curRaycast.collider.gameObject == target)
        {
                return true;
            }
        }
        return false;        
    }

    private float CheckGameUnit(GameUnit gameUnit, float minDist)
    {
        // Returns -1 to reject a unit. Otherwise it returns a score where lower is better.
        if (gameUnit.gameUnitInfo == null || characterModeTPS == null)
        {
            return -1f;
        }

        // A unit under the aim scores 0. Any other unit scores its squared distance from the
        // crosshair ray, measured to a point 1 unit above its pivot, and must not exceed the best
        // score so far.
        bool aimCondition = gameUnit.gameUnitInfo.gameObject == targetFromAim;
        float dist = 0f;
        if (!aimCondition)
        {
            dist = Vector3.Cross(characterModeTPS.rayCrosshair.direction, gameUnit.gameObject.transform.position - characterModeTPS.rayCrosshair.origin + Vector3.up).sqrMagnitude;
            if (dist <= minDist)
            {
                aimCondition = true;
            }
        }            

        // The unit must be alive and visible. The cone's horizontal half-angle narrows from 45°
        // near the player to 15° at 30 units or more: at 15 units it is 30°.
        if (aimCondition && gameUnit.gameUnitInfo.hitPoints > 0 && gameUnit.gameUnitInfo.isVisible)
        {
            Vector3 targetVector = gameUnit.gameObject.transform.position - transform.position - Vector3.up * 0.7f;
            float maxDist = Mathf.Clamp(targetVector.magnitude, 0, 30f);
            float horizontalAngleMax = 45f - 30f * ((maxDist) / (30f));

            // The line of sight is checked 1 unit beyond the target's own distance.
            if (IsInCone(gameUnit.gameObject, horizontalAngleMax, 60f) && IsRayCast(gameUnit.gameObject, targetVector.magnitude + 1f))
            {
                return dist;
            }            
        }

        return -1f;
    }

    private GameUnit LookForTarget()
    {
        GameUnit target = null;
        // Starts at 60 squared (3600). Each accepted candidate tightens the bound, and because of
        // ≤ a later candidate with an equal score replaces an earlier one.
        float minDist = 60f * 60f;

        if (GameController.enemyGameUnitPlayerList != null)
        {
            for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++)
            {
                float dist = CheckGameUnit(GameController.enemyGameUnitPlayerList[i], minDist);                
                if (dist >= 0f)
                {
                    minDist = dist;
                    target = GameController.enemyGameUnitPlayerList[i];
                }
            }    
        }

        // Creatures are checked after players and compete against the same bound.
        if (GameController.enemyGameUnitPokemonList != null)
        {
            for (int i = 0; i < GameController.enemyGameUnitPokemonList.Count; i++)
            {
                float dist = CheckGameUnit(GameController.enemyGameUnitPokemonList[i], minDist);
                if (dist >= 0f)
                {
                    minDist = dist;
                    target = GameController.enemyGameUnitPokemonList[i];
                }
            }
        }

        if (GameWindow.Instance != null)
        {
            float maxDistance = 0;
            bool CanAim = false;
            if (target != null)
            {
                maxDistance = (GameController.ourGameUnitPlayer.gameObject.transform.position - target.gameObject.transform.position).sqrMagnitude;
            }

            // The aim indicator is set by a ray through the aim sprite. Any Player or
            // Pokemon-tagged hit counts, except this character, the pet, and invisible or dead
            // units.
            Ray ray = Camera.main.ScreenPointToRay(UICamera.mainCamera.WorldToScreenPoint(GameWindow.Instance.aimSprite.transform.position));
            RaycastHit[] rhs = Physics.RaycastAll(ray);
            Debug.DrawRay(ray.origin, ray.direction * 20f, Color.black);
            for (int i = 0; i < rhs.Length; i++)
            {
                GameObject rayCastTarget = rhs[i].collider.gameObject;
                GameUnitInfo unitInfo = rayCastTarget.GetComponent<GameUnitInfo>();
                if (rayCastTarget != gameObject)
                {
                    if (rayCastTarget.CompareTag("Player") || rayCastTarget.CompareTag("Pokemon"))
                    {
                        if (GameController.anotherGameUnitPlayer != null && rayCastTarget == GameController.anotherGameUnitPlayer.gameObject)
                        {
                            continue;
                        }
                        if (unitInfo != null && (!unitInfo.isVisible || unitInfo.hitPoints == 0))
                        {
                            continue;
                        }
                        CanAim = true;
                    }
                }
            }
            // Aiming is disabled when the chosen target is more than 20 units away. With no
            // target, only the ray decides.
            if (maxDistance > (20) * (20))
            {
                CanAim = false;
            }
            GameWindow.Instance.SetAimState(CanAim);
        }

        return target;
    }
	
	// atack pet to tap position
	public void SendPetToAttackByTap(Ray pRay)
	{
        if (characterModeTPS == null)
        {
            return;
        }

		// Taps that hit nothing, or hit something without GameUnitInfo, are ignored. The local
		// gameUnitInfo hides the field of the same name.
		GameObject hitGo = characterModeTPS.CalcTargetForAim(pRay, 90f, false);
		if (hitGo == null)
		{
			return;
		}
		
		GameUnitInfo gameUnitInfo = hitGo.GetComponent<GameUnitInfo>();
		
		if (gameUnitInfo == null)
		{
			return;
		}
		
        // The result is discarded, so a tap on a unit more than 20 units away does nothing.
        SetMONOffensiveMode(gameUnitInfo.gameUnit);
	}

    public void LookAt(Vector3 pos)
    {
        // Updating the point while a turn is running changes the shot destination but not the
        // turn. RotateTo computes its goal once, at the start.
        lookRotation = pos;
        if (!rotationProcess)
        {
            rotationProcess = true;
            StartCoroutine(RotateTo());
        }
    }

    IEnumerator RotateTo()
    {    
        Vector3 toTarget = lookRotation - transform.position;
        Quaternion to = Quaternion.LookRotation(toTarget);
        horizontalDeltaAngle = Mathf.Abs(transform.eulerAngles.y - to.eulerAngles.y);
        // Turns at 600° per second, forcing pitch and roll to 0 each step, until the yaw
        // difference is within 1°.
        while (horizontalDeltaAngle > 1f)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, to, 600f * Time.deltaTime);
            transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
            horizontalDeltaAngle = Mathf.Abs(transform.eulerAngles.y - to.eulerAngles.y);
            // The flag is true between frames, so LookAt will not start a second coroutine during
            // a turn.
            this.rotationProcess = true;
            yield return null;
            rotationProcess = false;
        }
        rotationProcess = false;
    }

    public void Fire()
    {
        // The weapon id and isShoot are set on every call, even while the weapon is cooling down.
        CharacterAnimation.SetWeaponId(curWeaponPlayer.weaponID);
        isShoot = true;
        // Only a ready weapon and a living character fire. Firing locks the current target and
        // restarts the 10-second attack-line timer.
        if (curWeaponPlayer.isReady && gameUnitInfo.hitPoints > 0)
        {
            curWeaponPlayer.StartCoolDown();
            if (_targetGameUnit != null)
            {
                lastAttackTime = Time.time;
                isTargetWasAttacked = true;
                lastAttackedTarget = _targetGameUnit.gameUnitInfo;
            }
            CharacterAnimation.Fire();
        }
    }

	public void StrikeFX()
	{
		if (photonView.isMine == false)
        {
			return;
        }
		
		// The strike effect shows only for the owner, and only when the target is within weapon
		// range.
		if (_targetGameUnit != null)
		{
			Vector3 distance = (_targetGameUnit.gameObject.transform.position - transform.position);
		    if (distance.sqrMagnitude <= curWeaponPlayer.rangeProjectile * curWeaponPlayer.rangeProjectile)
		    {
                curWeaponPlayer.ShowStrikeFX(_targetGameUnit.gameObject.transform.position);
			}
        }
	}
	
    public void ContinueFireAfterAnimation()
    {
        if (photonView.isMine == false)
        {
            return;
        }

        // An in-range target with a damage receiver other than this one's gets a shot at that
        // object. An in-range target without one gets no shot.
        if (_targetGameUnit != null)
        {
            Vector3 distance = (_targetGameUnit.gameObject.transform.position - transform.position);
            if (distance.sqrMagnitude <= curWeaponPlayer.rangeProjectile * curWeaponPlayer.rangeProjectile)
            {
                DamageReciver dr = _targetGameUnit.gameObject.GetComponent<DamageReciver>();
                if (dr != null && dr != damageReciver)
                {
                    // The damage increase is rounded to a whole impact power: 2.4 becomes 2 and
                    // 2.6 becomes 3.
                    int impactPower = Mathf.RoundToInt(gameUnitInfo.modificatorController.GetIncreaseDamage());
                    curWeaponPlayer.ShootTo(dr.gameObject, photonView.viewID, curWeaponPlayer.indexAbilityLevel, curWeaponPlayer.grade, impactPower);
                }
            }
            else
            {
                // When the target is out of range, or there is none, the shot goes toward
                // lookRotation.
                int impactPower = Mathf.RoundToInt(gameUnitInfo.modificatorController.GetIncreaseDamage());
                curWeaponPlayer.ShootTo(lookRotation, photonView.viewID, curWeaponPlayer.indexAbilityLevel, curWeaponPlayer.grade, impactPower);                
            }
        }
        else
        {
            int impactPower = Mathf.RoundToInt(gameUnitInfo.modificatorController.GetIncreaseDamage());
            curWeaponPlayer.ShootTo(lookRotation, photonView.viewID, curWeaponPlayer.indexAbilityLevel, curWeaponPlayer.grade, impactPower);
        }
    }

    bool IsGrounded()
    {
        // The local human player trusts the CharacterController. Replicas and bots instead cast
        // 0.2 down from 0.05 above the pivot, which finds ground up to 0.15 below it.
        if (photonView.isMine && !isBot)
        {
            return CharacterController.isGrounded;
        }

        return Physics.Raycast(transform.position + Vector3.up*0.05f, Vector3.down, 0.2f);
    }

    public void OnGameOver()
    {
        // Forces the standing animation.
        CharacterAnimation.SetAction(CharacterAnimationEnum.Stand, Vector3.zero);
    }

    public void ThrowPixelCubeStart(GameUnit target)
    {
        // The stored target, which is null for the T-key throw, is handed to the cube that
        // ThrowPixelCube creates.
        _pixelCubeTarget = target;
        CharacterAnimation.AnimatorController.Play("throw_pixelcube");
    }

    public void ThrowPixelCube()
    {
        // Nothing is spawned without a prefab. The cube starts 1 unit above the start point,
        // facing the same way as the character.
        if (PixelCubePrefab != null)
        {
            GameObject thrownPixelCube = Instantiate(PixelCubePrefab) as GameObject;
            thrownPixelCube.GetComponent<PixelCube>().pokenon = _pixelCubeTarget;
            thrownPixelCube.transform.position = PixelCubeStartPos.position + Vector3.up;
            thrownPixelCube.transform.rotation = transform.rotation;
        }
    }

    IEnumerator RevertState()
    {
        // Waits two frames, then polls animator layer 1 every frame, logging as it goes, until it
        // leaves TopBody.Attack. It then restores the weapon id on the animator.
        yield return null;
        yield return null;
        print("is attack = " + CharacterAnimation.AnimatorController.GetCurrentAnimatorStateInfo(1).IsName("TopBody.Attack") + "  lng  " + CharacterAnimation.AnimatorController.GetCurrentAnimatorStateInfo(1).length);
        AnimatorStateInfo info = CharacterAnimation.AnimatorController.GetCurrentAnimatorStateInfo(1);
        print("i = " + info.nameHash + "  tp  =" + Animator.StringToHash("TopBody.Attack"));
        while (info.nameHash == Animator.StringToHash("TopBody.Attack"))
        {
            info = CharacterAnimation.AnimatorController.GetCurrentAnimatorStateInfo(1);
            print("id = " + CharacterAnimation.AnimatorController.GetFloat("WeaponId") + "    " + CharacterAnimation.AnimatorController.GetCurrentAnimatorStateInfo(1));
            yield return null;
        }
        print("Throw finished");
        CharacterAnimation.SetWeaponId(curWeaponPlayer.weaponID);
        yield break;
    }

    public void PlaySoundEffect(string name)
    {
        return;
    }
}
