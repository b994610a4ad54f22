/*
 * Drives a networked creature (pet or mob) whose owner steers a NavMeshAgent toward
 * destinationPoint, switches the idle, run and jump animations from agent velocity and off-mesh
 * links, and checks hit points for death each frame; on other clients the agent is destroyed and
 * state arrives only through Photon RPCs. Start registers the unit with GameController as the
 * local player's pet, an enemy player's pet or an unowned unit, matching masterPhotonViewId online
 * or masterGameUnit offline. Attacking has two phases: Attack picks a weapon (weighted random, or
 * the super weapon by cooldown and probability) and starts an animation, then the FXAnimator
 * onPlayAnimation event calls Shoot, which fires that weapon once and clears it. On death it posts
 * a chat message and destroys itself after a delay, and OnDestroy saves the local pet's remaining
 * hit points to PetManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;
public class BaseMOBMotor : Photon.MonoBehaviour
{

    public GameUnitInfo gameUnitInfo;
    public BaseMOBAnimation baseMOBAnimation;
    public UnityEngine.NavMeshAgent navMeshAgent;
    public DamageReciver damageReciver;

    /// <summary>
    /// Update passes this to the agent only when it differs from prevDestPoint, so writing the same
    /// point every frame does not repath.
    /// </summary>
    public Vector3 destinationPoint;
    public GameObject positionWeapon;

    public AddSettingsWeaponMod[] weapons;
    public AddSettingsWeaponMod superWeapon;

    /// <summary>
    /// Sum of every weapon's applyProbability, built in CreateAllWeapon; GetAddSettingsWeapon rolls
    /// an integer in [0, sum).
    /// </summary>
    private int sumOfAcceptProbabilityWeapons = 0;

    private float lastTimeAttack = 0;
    /// <summary>
    /// Time of the last accepted Attack. Start also sets it, so the first attack waits a full
    /// TimeBetweenAttacks after spawning.
    /// </summary>
    private float lastTimeRestart;

    private Vector3 prevDestPoint;
    private MotorState motorState;

    /// <summary>
    /// Optional child whose height is smoothed apart from the root by LateUpdate; when it is set,
    /// Jump skips the jump animation.
    /// </summary>
    public GameObject flyingBody;

    private float curFlyingOffset = 0;
    /// <summary>
    /// Smoothed world height of the body; LateUpdate also places the HP bar from it.
    /// </summary>
    private float curY = 0;
    private float destY = 0;

    public TypeMON typeMON;
    public float JumpSpeed = 1.5f;

    public float TimeBetweenAttacks = 5.0f;
    public Transform PointForShoot;

    /// <summary>
    /// Target saved by Attack for the later Shoot call and the super ability helpers.
    /// </summary>
    private GameUnit attackTarget = null;

    /// <summary>
    /// Weapon chosen by Attack and used up by Shoot; while it is null the animation event fires
    /// nothing.
    /// </summary>
    private AddSettingsWeaponMod curWeapon;
    private BaseMOBAI mobAI;
    private FXAnimator fxanimator;
    private GameObject lastAttackedUnit;

    /// <summary>
    /// Start of the super weapon cooldown. At -100 the first cooldown check passes; Attack sets it
    /// back to -100 whenever the check passes and sets it to Time.time only when super mode is
    /// actually entered, so a failed roll lets the next attack roll again.
    /// </summary>
    private float lastShootTimeForSuper = -100;
    public bool IsAddToOtherPokemonList = true;

    public bool isInSuperAbilityMode;
    public GameObject SuperAbilityHighliterPrefab;

    public Transform SuperAbilityFXStartPos;
	public bool ShouldSuperWeaponFolowTarget;

    public GameObject superAbilityHighliter;
    public float hudOffsetYForFlying = 1.5f;

	public EffectTypes SuperAbilityEffectType;

    private AudioPlayer MoveAudioPlayer;

    /// <summary>
    /// Identifies the owner online by view id; masterGameUnit below does the same offline.
    /// </summary>
    public int masterPhotonViewId;
    public GameUnit masterGameUnit;
    /// <summary>
    /// Agent values read in Start; MobSpeedMultiplier scales these stored values, so repeated
    /// changes never compound.
    /// </summary>
    private float acceleration;
    private float angularSpeed;
    public float dealDamageTimeDelay = 1.5f;
    public string pathToPref = string.Empty;
    private bool createMobInBoundOffset = true;
    public float timeDelayBeforeCreate = 2f;
    /// <summary>
    /// Chooses between the first-use probability and the grade-based probability in Attack;
    /// OnDestroy sets it back to false.
    /// </summary>
    private bool hasUsedSuperAbility;
    public int startLevel = 1;
    /// <summary>
    /// Number of shots ShootQueueCRT fires for one super attack.
    /// </summary>
    public int SuperWeaponBulletsQueueLength = 1;
    public bool isWithoutParent;

    public bool SuperEffectParentIsSelf = true;
    private float speedMultiplier = 1f;

    /// <summary>
    /// Setting this applies the grade locally and, online in a room, sends it buffered to other
    /// clients, so players who join later also receive it. The RPC handler writes the backing field
    /// directly, so receivers do not broadcast it again.
    /// </summary>
    public int gradeLevel
    {
        get
        {
            return _gradeLevel;
        }
        set
        {
            _gradeLevel = value;
            GradeLevelChange();
            if (!PhotonNetwork.offlineMode && PhotonNetwork.inRoom)
            {
                photonView.RPC("SendGradeLevelRPC", PhotonTargets.OthersBuffered, _gradeLevel);
            }
        }
    }

    private int _gradeLevel = 0;

    [RPC]
    void SendGradeLevelRPC(int gradeLevel)
    {
        _gradeLevel = gradeLevel;
        GradeLevelChange();
    }

    /// <summary>
    /// Tells the animation component and every active GradeMOBTracker child to refresh for the
    /// current _gradeLevel.
    /// </summary>
    void GradeLevelChange()
    {
        baseMOBAnimation.GradeLevelChange();
        GradeMOBTracker[] trackers = GetComponentsInChildren<GradeMOBTracker>();
        for (int i = 0; i < trackers.Length; i++)
        {
            trackers[i].GradeLevelChange();
        }
    }

    void Start()
    {
        mobAI = GetComponent<BaseMOBAI>();
        MoveAudioPlayer = GetComponent<AudioPlayer>();
        motorState = MotorState.Idle;
        sumOfAcceptProbabilityWeapons = 0;
        // Read before anything scales the agent, so MobSpeedMultiplier always works from the
        // prefab's original values.
        acceleration = navMeshAgent.acceleration;
        angularSpeed = navMeshAgent.angularSpeed;

        CreateAllWeapon();
        baseMOBAnimation.Idle();

        fxanimator = baseMOBAnimation.animator.GetComponent<FXAnimator>();
        // Shoot runs from the animation event, not from Attack, so damage lands at the animation's
        // hit moment; OnDestroy removes this handler.
        fxanimator.onPlayAnimation += Shoot;
        lastTimeRestart = Time.time;

        // On other clients Update never uses the agent, so it is removed and the transform is left
        // to the network. Unowned units are still listed as other pokemon.
        if (!photonView.isMine)
        {
            Destroy(navMeshAgent);
            if (isWithoutParent)
            {
                GameController.AddOtherPokemon(gameObject, null);
            }
        }
        else
        {
            // No registration happens in the main menu, where Update also pins the unit to its
            // parent's origin.
            if (MainMenuController.instance == null)
            {
                if (!PhotonNetwork.offlineMode)
                {
                    // If the master is the local player, this unit becomes our pet, with
                    // ourGameUnitPlayer as its parent.
                    if (GameController.ourGameUnitPlayer.photonView.viewID == masterPhotonViewId)
                    {
                        GameController.anotherGameUnitPlayer = new GameUnit(gameObject, GameUnitType.Pokemon, GameController.ourGameUnitPlayer);
                    }
                    else if (!isWithoutParent)
                    {
                        // For an enemy master, the unit is found by view id in
                        // enemyGameUnitPlayerList; if there is no match it is not registered here,
                        // and the buffered RPC below covers the other clients.
                        if (IsAddToOtherPokemonList && GameController.enemyGameUnitPlayerList != null)
                        {
                            for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++)
                            {
                                if (GameController.enemyGameUnitPlayerList[i].photonView.viewID == masterPhotonViewId)
                                {
                                    GameController.AddOtherPokemon(gameObject, GameController.enemyGameUnitPlayerList[i]);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        GameController.AddOtherPokemon(gameObject, null);
                    }
                    if (!isWithoutParent)
                    {
                        // Buffered, so every other client, including ones that join later, links
                        // the pet to its master in ConnectPetWithMasterRPC.
                        photonView.RPC("ConnectPetWithMasterRPC", PhotonTargets.OthersBuffered, masterPhotonViewId);
                    }
                }
                else
                {
                    // Offline there are no view ids, so ConnectPetOffline matches the master by
                    // GameUnit reference.
                    if (!isWithoutParent)
                    {
                        ConnectPetOffline();
                    }
                    else
                    {
                        GameController.AddOtherPokemon(gameObject, null);
                    }
                }
            }
        }

        if (flyingBody != null)
        {
            curFlyingOffset = 0;
            // Starts the smoothed height at the body's real height, so the first LateUpdate does
            // not glide it up from zero.
            curY = flyingBody.transform.position.y;
            destY = flyingBody.transform.position.y;
        }

        // Hit points and armor are set one frame later, once registration has decided whether this
        // is the local player's pet.
        StartCoroutine(SetSettingsPet());
    }

    [RPC]
    void ConnectPetWithMasterRPC(int _masterPhotonViewId)
    {
        masterPhotonViewId = _masterPhotonViewId;
        if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.photonView.viewID == masterPhotonViewId)
        {
            GameController.anotherGameUnitPlayer = new GameUnit(gameObject, GameUnitType.Pokemon, GameController.ourGameUnitPlayer);
        }
        else
        {
            if (IsAddToOtherPokemonList)
            {
                StartCoroutine(ConnectPetToMaster());
            }
        }
    }

    [RPC]
    public void SetParamsForBoss(float newScale, int grade)
    {
        transform.localScale *= newScale;
        gradeLevel = grade;
        GradeLevelChange();
    }

    IEnumerator ConnectPetToMaster()
    {
		while (GameController.enemyGameUnitPlayerList == null || GameController.enemyGameUnitPlayerList.Count == 0)
        {
            yield return null;
        }

        while (true)
        {
            for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++)
            {
                if (GameController.enemyGameUnitPlayerList[i].photonView.viewID == masterPhotonViewId)
                {
					GameController.AddOtherPokemon(gameObject, GameController.enemyGameUnitPlayerList[i]);
                    yield break;
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// The offline form of the linking in Start: it compares GameUnit references with
    /// masterGameUnit instead of view ids, first against the local player and then against enemy
    /// players.
    /// </summary>
    private void ConnectPetOffline()
    {
        if(GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.gameUnitInfo.gameUnit == masterGameUnit)
        {
			GameController.anotherGameUnitPlayer = new GameUnit(gameObject, GameUnitType.Pokemon, GameController.ourGameUnitPlayer);
        } else if (IsAddToOtherPokemonList && GameController.enemyGameUnitPlayerList != null)
        {
            for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++)
            {
                if (GameController.enemyGameUnitPlayerList[i].gameUnitInfo.gameUnit == masterGameUnit)
                {
					GameController.AddOtherPokemon(gameObject, GameController.enemyGameUnitPlayerList[i]);
                    break;
                }
            }
        }
    }

    void OnDestroy()
    {
        if (fxanimator != null)
        {
            fxanimator.onPlayAnimation -= Shoot;
        }
        GameController.RemoveOtherPokemon(gameObject);
        if (photonView.isMine)
        {
            if (GameController.ourGameUnitPlayer != null && masterPhotonViewId == GameController.ourGameUnitPlayer.photonView.viewID)
            {
                if (PetManager.Instance != null)
                {
                    PetManager.Instance.GetPetInfoByName(gameObject.name).hitPoints = gameUnitInfo.hitPoints;
                }
            }
        }
        hasUsedSuperAbility = false;
    }

    void LateUpdate()
    {
        if (flyingBody != null)
        {
            destY = transform.position.y + curFlyingOffset;
            curY = Mathf.MoveTowards(curY, destY, 2.0f * Time.deltaTime);
            flyingBody.transform.position = new Vector3(flyingBody.transform.position.x, curY, flyingBody.transform.position.z);
        }
        else
        {
            curY = transform.position.y;
        }
        gameUnitInfo.hpbarPos.transform.position = new Vector3(gameUnitInfo.hpbarPos.transform.position.x, curY + hudOffsetYForFlying, gameUnitInfo.hpbarPos.transform.position.z);
    }

    void Update()
    {
        // In the main menu the unit is held at its parent's origin every frame.
        if (MainMenuController.instance != null)
        {
            transform.localPosition = Vector3.zero;
        }

        // Only the owner drives movement, target-line tracking and death checks.
        if (photonView.isMine)
        {
            UpdateLastAttackedUnit();
            if (prevDestPoint != destinationPoint)
            {
                prevDestPoint = destinationPoint;
                navMeshAgent.SetDestination(destinationPoint);
            }

            if (gameUnitInfo.hitPoints > 0 && navMeshAgent != null)
            {

                if (navMeshAgent.velocity.sqrMagnitude > 0)
                {
                    // While crossing an off-mesh link the agent uses JumpSpeed; otherwise it uses
                    // NormalSpeed. Both are scaled by speedMultiplier, and writing them every
                    // frame keeps speed in step with MobSpeedMultiplier.
                    if (navMeshAgent.currentOffMeshLinkData.activated)
                    {
                        navMeshAgent.speed = JumpSpeed * speedMultiplier;
                        Jump();
                    }
                    else
                    {
                        navMeshAgent.speed = NormalSpeed * speedMultiplier;
                        Run();
                    }
                }
                else if (!navMeshAgent.currentOffMeshLinkData.activated)
                {
                    Stop();
                }
            }

            UpdateDamageReciver();
        }
    }

    IEnumerator SetSettingsPet()
    {
        yield return null;
        if (PhotonNetwork.offlineMode || photonView.isMine)
        {
            if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.baseMOBMotor == this)
            {
                PetInfo pi = PetManager.Instance.GetPetInfoByName(gameObject.name);
                gameUnitInfo.SetHitPoints(pi.hitPoints);
                gameUnitInfo.SetArmorPoints(pi.armorPoints);
            }
            else
            {
                gameUnitInfo.SetHitPoints(gameUnitInfo.maxHitPoints);
                gameUnitInfo.SetArmorPoints(gameUnitInfo.maxArmorPoints);
            }
        }
    }

    public float NormalSpeed = 5.0f;

    private void UpdateLastAttackedUnit()
    {
        if (mobAI == null || mobAI.myTarget == null)
        {
            baseMOBAnimation.UpdateDrawLineToPhotonViewId = -1;
            lastAttackedUnit = null;

            if (IsInvoking("BuildLine"))
            {
                CancelInvoke("BuildLine");
            }
        }
        else
        {
            // Amounts to lastAttackedUnit != mobAI.myTarget, including the case where nothing has
            // been recorded yet.
            if ((lastAttackedUnit == null) || (lastAttackedUnit != null && lastAttackedUnit != mobAI.myTarget))
            {
                if (!IsInvoking("BuildLine"))
                {
                    Invoke("BuildLine", 0.5f);
                }
            }
        }
    }

    private void BuildLine()
    {
        if (mobAI.myTarget == null)
        {
            return;
        }
        lastAttackedUnit = mobAI.myTarget;
        PhotonView photonView = mobAI.myTarget.GetComponent<PhotonView>();
        if (photonView != null)
        {
            baseMOBAnimation.UpdateDrawLineToPhotonViewId = photonView.viewID;
        }
    }

    private void CreateAllWeapon()
    {
        if (PhotonNetwork.offlineMode || photonView.isMine)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].weapon = WeaponManager.sharedManager.CreateWeapon(weapons[i].weaponPref, gameObject);
				weapons[i].weapon.cooldown = PetManager.Instance.GetPetInfoByName(gameObject.name).speedAttack * 0.5f;
                if (PointForShoot != null)
                {
                    weapons[i].weapon.placeToRunDuplicate = PointForShoot;
                }

                sumOfAcceptProbabilityWeapons += weapons[i].applyProbability;
            }

            if (superWeapon != null && superWeapon.weaponPref != null)
            {
                superWeapon.weapon = WeaponManager.sharedManager.CreateWeapon(superWeapon.weaponPref, gameObject);
				superWeapon.weapon.cooldown = PetManager.Instance.GetPetInfoByName(gameObject.name).speedAttack * 0.5f;
                if (PointForShoot != null)
                {
                    superWeapon.weapon.placeToRunDuplicate = PointForShoot;
                }
            }
        }
    }

    private void UpdateDamageReciver()
    {
        if (gameUnitInfo.hitPoints <= 0 && !isDeath)
        {
            isDeath = true;
            navMeshAgent.Stop();
            baseMOBAnimation.Death();
            mobAI.Death();
            StartCoroutine(DestroyMOB());

            // Clears the local pet reference, so the player no longer treats this unit as a live
            // pet.
            if (GameController.anotherGameUnitPlayer == gameUnitInfo.gameUnit)
            {
                GameController.anotherGameUnitPlayer = null;
            }

            if (photonView.isMine)
            {
                string colorMaster = string.Empty, colorKiller = string.Empty;
                string killName = string.Empty;
                // The kill line is built only while this unit's master is alive.
                // gameUnitInfo.lastDied is looked up as the view id of the last attacker.
                if (gameUnitInfo.gameUnit.parentGameUnit != null && gameUnitInfo.gameUnit.parentGameUnit.gameUnitInfo.hitPoints > 0)
                {
                    GameUnit killerGameUnit;
                    PhotonView attackerPhotonView = PhotonView.Find(gameUnitInfo.lastDied);
                    if (attackerPhotonView != null)
                    {
                        // A creature killer is named by its MobDisplayName and coloured by its own
                        // master. Otherwise the killer is a CharacterMotor player, named by bot
                        // name or the local player name offline, and by the owner's name online.
                        if (attackerPhotonView.gameObject.GetComponent<BaseMOBMotor>() != null)
                        {
                            killerGameUnit = attackerPhotonView.gameObject.GetComponent <BaseMOBMotor>().gameUnitInfo.gameUnit;
							killName = attackerPhotonView.gameObject.GetComponent<BaseMOBMotor>().MobDisplayName();
                            if (killerGameUnit.parentGameUnit != null)
                            {
                                colorMaster = ChatController.instance.GetPlayerColorById(killerGameUnit.parentGameUnit.photonView.viewID);
                            }
                        }
                        else
                        {
                            killerGameUnit = attackerPhotonView.gameObject.GetComponent<CharacterMotor>().gameUnitInfo.gameUnit;
                            colorMaster = ChatController.instance.GetPlayerColorById(attackerPhotonView.viewID);
                            killName = PhotonNetwork.offlineMode? (attackerPhotonView.gameObject.GetComponent<CharacterMotor>().isBot ? killerGameUnit.offlineName : Settings.PlayerName) 
                                : attackerPhotonView.owner.name;
                        }
                        // Filled from this unit's master's view id; it colours this unit's name in
                        // the death line.
                        colorKiller = ChatController.instance.GetPlayerColorById(gameUnitInfo.gameUnit.parentGameUnit.photonView.viewID);
                        string colorOpenMaster = string.Empty;
                        string colorClosingMaster = string.Empty;

                        // Colour tags are added only when a colour was found, so a missing colour
                        // leaves plain text.
                        if (!string.IsNullOrEmpty(colorMaster))
                        {
                            colorOpenMaster = "[" + colorMaster + "]";
                            colorClosingMaster = "[-]";
                        }
                        string colorOpenKiller = string.Empty;
                        string colorClosingKiller = string.Empty;
                        if (!string.IsNullOrEmpty(colorKiller))
                        {
                            colorOpenKiller = "[" + colorKiller + "]";
                            colorClosingKiller = "[-]";
                        }

                        ChatController.instance.UpdateDeathCount(colorOpenMaster + killName + colorClosingMaster, colorOpenKiller + MobDisplayName() + colorClosingKiller);
                    }
                }
                // Online, the chat announcement is sent only for units with a master and only
                // while the local player is alive.
                if (!PhotonNetwork.offlineMode && gameUnitInfo.gameUnit.parentGameUnit != null && GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints > 0)
                {
                    ChatController.instance.AddMessageRPC("[FFFFEE]Pixelmon  [" + ChatController.instance.GetPlayerColorById(gameUnitInfo.gameUnit.parentGameUnit.photonView.viewID) + "]" + MobDisplayName() + "[-]  fall![-]");
                }
            }
        }
    }

    private bool isDeath = false;

    IEnumerator DestroyMOB()
    {
        yield return new WaitForSeconds(3.5f);
        InstantDestroyMOB(false);
    }

    public void InstantDestroyMOBFromNet(bool fromTimerAction = false)
    {
        if (PhotonNetwork.offlineMode)
        {
            InstantDestroyMOBFromNetRPC(fromTimerAction);
        }
        else
        {
            photonView.RPC("InstantDestroyMOBFromNetRPC", PhotonTargets.All, fromTimerAction);
        }
    }

    [RPC]
    void InstantDestroyMOBFromNetRPC(bool fromTimerAction)
    {
        if (!photonView.isMine)
        {
            return;
        }
        InstantDestroyMOB(fromTimerAction);
    }

    public void InstantDestroyMOB(bool fromTimerAction = false)
    {
        // Weapons are unparented before this object is destroyed, so they are not destroyed with
        // it as children and are removed through their own DestroyCurObj.
        for (int i = 0; i < weapons.Length; i++)
        {
            if (weapons[i] != null && weapons[i].weapon != null)
            {
                weapons[i].weapon.gameObject.transform.parent = null;
                weapons[i].weapon.DestroyCurObj();
            }
        }

		// The desummon effect plays at least 1 unit above the root: a model child at local height
		// 0.4 gives 1, and one at 2.3 gives 2.3.
		Vector3 desummonPos = transform.position + new Vector3(0, Mathf.Max(1, baseMOBAnimation.animator.gameObject.transform.GetChild(0).GetChild(0).localPosition.y), 0);
		ManagerFX.instance.PlayEffect(EffectTypes.DesummonPet, desummonPos, Vector3.zero, 0f, -1);

        // Online, PhotonNetwork.Destroy removes the object on every client; offline, a local
        // Destroy is enough.
        if (!PhotonNetwork.offlineMode)
        {
            PhotonNetwork.Destroy(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void LookAt(GameObject target)
    {
        Vector3 oldRot = transform.eulerAngles;
        transform.LookAt(target.transform.position);
        float yVal = Mathf.LerpAngle(oldRot.y, transform.eulerAngles.y, Time.deltaTime * 180);
        transform.eulerAngles = new Vector3(0, yVal, 0);
    }

    private void Stop()
    {
        motorState = MotorState.Idle;
        baseMOBAnimation.Idle();
    }

    private void Run()
    {
        motorState = MotorState.Run;
        baseMOBAnimation.Run();
    }

    private void Jump()
    {
        motorState = MotorState.Jump;
        if (flyingBody == null)
        {
            baseMOBAnimation.Jump();
        }
    }

    public void Attack(GameUnit targetObj)
    {
        if (Time.time - lastTimeRestart < TimeBetweenAttacks)
        {
            return;
        }

        isInSuperAbilityMode = false;

        // The super weapon is considered only after its ability cooldown. The first use rolls
        // against FirstTimeUseProbability; later uses roll against a probability chosen by
        // gradeLevel.
        if (superWeapon != null && superWeapon.weaponPref != null && Time.time - lastShootTimeForSuper > superWeapon.weaponPref.ability.CoolDownDuration)
        {
            float randomValue = UnityEngine.Random.value;
            if (!hasUsedSuperAbility)
            {
                if (randomValue < superWeapon.weaponPref.ability.FirstTimeUseProbability)
                {
                    isInSuperAbilityMode = true;
                    hasUsedSuperAbility = true;
                }
            } else if (randomValue <= superWeapon.weaponPref.ability.GetAfterFirstTimeUsageProbabilityByGradeIndex(gradeLevel))
            {
                isInSuperAbilityMode = true;
                hasUsedSuperAbility = true;
            }
            lastShootTimeForSuper = -100;
        }

        lastTimeRestart = Time.time;
        attackTarget = targetObj;
        // A normal weapon is always rolled, then replaced by the super weapon in super mode.
        curWeapon = GetAddSettingsWeapon();
        if (isInSuperAbilityMode)
        {
            if (lastShootTimeForSuper < 0)
            {
                lastShootTimeForSuper = Time.time;
            }
            curWeapon = superWeapon;
            // Animation index 0 is the super attack; normal weapon i plays index i + 1.
            baseMOBAnimation.Attack(0, true);
            ActivateSuperAbilityHighliter();
        }
        else
        {
            // Only weapons that are weapons by themselves are animated. Otherwise curWeapon is
            // cleared, so the next Shoot does nothing, yet this attack still restarted the
            // cooldown.
            if (curWeapon != null && curWeapon.weapon != null && curWeapon.weapon.isWeaponByItSelf)
            {
                baseMOBAnimation.UpdateDrawLineToPhotonViewId = targetObj.photonView.viewID;
                for (int i = 0; i < weapons.Length; i++)
                {
                    if (weapons[i] == curWeapon)
                    {
                        baseMOBAnimation.Attack(i + 1, false);
                    }
                }
            }
            else
            {
                curWeapon = null;
            }
        }
    }

    private void Shoot()
    {
        if (attackTarget == null || attackTarget.gameObject == null)
        {
            return;
        }
        if (attackTarget.gameObject.GetComponent<DamageReciver>() == null)
        {
            return;
        }
        if (curWeapon != null)
        {
            ApplyWeapon(curWeapon, attackTarget.gameObject, startLevel, gradeLevel);
            curWeapon = null;

            if (GameTutorialController.Instance != null)
            {
                GameTutorialController.Instance.isPetAggro = true;
            }
        }
    }

    private AddSettingsWeaponMod GetAddSettingsWeapon()
    {
        int roll = UnityEngine.Random.Range(0, sumOfAcceptProbabilityWeapons);
        int weightBefore = 0;
        if (weapons.Length > 0)
        {
            foreach (AddSettingsWeaponMod wep in weapons)
            {
                if (wep.applyProbability + weightBefore > roll)
                {
                    return wep;
                }
                else
                {
                    weightBefore += wep.applyProbability;
                }
            }
        }
        return null;
    }

    private void ApplyWeapon(AddSettingsWeaponMod applyWeapon, GameObject selectableObj, int startLevel, int grade)
    {
        if (applyWeapon != null && applyWeapon.weapon != null)
        {
            applyWeapon.weapon.StartCoolDown();

            if (isInSuperAbilityMode)
            {
                StartCoroutine(ShootQueueCRT(applyWeapon, selectableObj, startLevel, grade));
            }
            else
            {
                int boostDamage = (int)Mathf.Round(gameUnitInfo.modificatorController.GetIncreaseDamage());
                applyWeapon.weapon.ShootTo(selectableObj, photonView.viewID, startLevel, grade, boostDamage);
            }

            if (applyWeapon.weapon.shootTargetType == ShootTargetType.ForTarget)
            {
                baseMOBAnimation.ShowStrikeFX(selectableObj.transform.position, positionWeapon.transform.position);
            }
        }
    }

    IEnumerator ShootQueueCRT(AddSettingsWeaponMod applyWeapon, GameObject selectableObj, int startLevel, int grade)
    {
        for (int i = 0; i < SuperWeaponBulletsQueueLength; i++)
        {
            applyWeapon.weapon.ShootTo(selectableObj, photonView.viewID, startLevel, grade, 0);
            yield return new WaitForSeconds(0.35f);
        }
    }

    public float MobSpeedMultiplier
    {
        get
        {
            return speedMultiplier;
        }
        set
        {
            speedMultiplier = value;
            navMeshAgent.acceleration = acceleration * MobSpeedMultiplier;
            navMeshAgent.angularSpeed = angularSpeed * MobSpeedMultiplier;
            baseMOBAnimation.animator.speed = speedMultiplier;
        }
    }

    public string MobDisplayName()
    {
        string baseStr = null;
        if (gradeLevel == 0)
        {
            baseStr = ShopPreloader.DisplayNames[gameObject.name];
        }
        else
        {
            baseStr = ShopPreloader.DisplayNames[gameObject.name + gradeLevel];
        }
        return baseStr;
    }

    public void ActivateSuperAbilityHighliter()
    {
        if (photonView.isMine && superWeapon.weapon.ability.damageType == DamageType.DamageDebuff)
        {
            if (!PhotonNetwork.offlineMode)
            {
                // Sent to the target's view, and AddModificator acts only where that view is
                // owned, so the target's owner applies the debuff.
                PhotonNetwork.RPC(attackTarget.photonView, "AddModificator", PhotonTargets.Others, ModificatorTypes.DecreaseDamage, (float)(gradeLevel + 1), superWeapon.weapon.ability.Duration);
                PhotonNetwork.RPC(photonView, "FollowSuperAbilityTarget", PhotonTargets.All, attackTarget.photonView.viewID);
            }
            else
            {
                attackTarget.baseMOBMotor.AddModificator(ModificatorTypes.DecreaseDamage, gradeLevel + 1, superWeapon.weapon.ability.Duration);
                FollowSuperAbilityTarget(attackTarget.photonView.viewID);
            }
            return;
        }
        else if (photonView.isMine && superWeapon.weapon.ability.damageType == DamageType.DamageBuff)
        {
            if (!PhotonNetwork.offlineMode)
            {
                PhotonNetwork.RPC(photonView, "AddModificator", PhotonTargets.All, ModificatorTypes.IncreaseDamage, (float)(gradeLevel + 1), superWeapon.weapon.ability.Duration);
            }
            else
            {
                AddModificator(ModificatorTypes.IncreaseDamage, gradeLevel + 1, superWeapon.weapon.ability.Duration);
            }
        }

        if (SuperAbilityFXStartPos != null)
        {
			// When the flag is true the effect starts at the anchor transform; otherwise it starts
			// at the target's current position.
			if(ShouldSuperWeaponFolowTarget)
			{
				superWeapon.weapon.FXStartPos = SuperAbilityFXStartPos.position;
			}
			else{
				superWeapon.weapon.FXStartPos = attackTarget.gameObject.transform.position;
			}
        }

		if (SuperAbilityEffectType != EffectTypes.None && superWeapon != null && superWeapon.weaponPref != null && SuperAbilityFXStartPos != null)
        {
			// The effect is tied either to this unit's view or to the target's view, depending on
			// SuperEffectParentIsSelf.
			ManagerFX.instance.PlayEffect(SuperAbilityEffectType, SuperAbilityFXStartPos.position, SuperAbilityFXStartPos.transform.eulerAngles, SuperEffectParentIsSelf ? 0 : 1, SuperEffectParentIsSelf ? photonView.viewID : attackTarget.photonView.viewID);
        }

        if (SuperAbilityHighliterPrefab != null && superWeapon != null && superWeapon.weaponPref != null)
        {

            // The highlighter is attached to the effect anchor at zero offset, taking the anchor's
            // local rotation.
            superAbilityHighliter = Instantiate(SuperAbilityHighliterPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            superAbilityHighliter.transform.SetParent(SuperAbilityFXStartPos);
            superAbilityHighliter.transform.localPosition = Vector3.zero;
            superAbilityHighliter.transform.localRotation = SuperAbilityFXStartPos.transform.localRotation;
            superAbilityHighliter.SetActive(true);
            PlayParticles();
        }
        StartCoroutine(DamageInRadius());
    }
    private void ApplyGrasbuAttack()
    {
        int targetId = -1;

        if (attackTarget != null)
        {
            targetId = attackTarget.photonView.viewID;
        }
        if (mobAI.instTarget != null)
        {
            targetId = mobAI.instTarget.photonView.viewID;
        }

        if (targetId != -1)
        {
            photonView.RPC("SpecialGrasbuAttack", PhotonTargets.All, targetId);
        }
        Debug.LogWarning("targetId = " + targetId);
    }

    [RPC]
    public void SpecialGrasbuAttack(int targetPhotonId)
    {
        if (SuperAbilityHighliterPrefab != null)
        {
            PhotonView targetView = PhotonView.Find(targetPhotonId);
            GameObject target = targetView != null ? targetView.gameObject : null;
            if (target == null)
            {
                return;
            }
            GameObject toxicAura = Instantiate(SuperAbilityHighliterPrefab) as GameObject;
            toxicAura.transform.SetParent(target.transform);
            toxicAura.transform.localPosition = Vector3.up;
        }
    }

    private void PlayParticles()
    {
        ParticleSystem[] mobParticles = superAbilityHighliter.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < mobParticles.Length; i++)
        {
            if (mobParticles[i].gameObject.activeSelf)
            {
                mobParticles[i].Play();
            }
        }
    }

    public void DeactivateSuperAbilityHighliter()
    {
        superAbilityHighliter.SetActive(false);
    }

    public IEnumerator DamageInRadius()
    {
        if (superWeapon.weapon.ability.Radius > 0 && superWeapon.weapon.ability.Period > 0)
        {
            List<GameUnit> otherGameUnits = new List<GameUnit>();
            otherGameUnits.AddRange(GameController.enemyGameUnitPokemonList);
            otherGameUnits.AddRange(GameController.enemyGameUnitPlayerList);

            otherGameUnits.Remove(gameUnitInfo.gameUnit);
            if (gameUnitInfo.gameUnit.parentGameUnit != null)
            {
                otherGameUnits.Remove(gameUnitInfo.gameUnit.parentGameUnit);
            }

            float supAbilityCurTime = 0;
            float elapsed = 0;
            while (elapsed < superWeapon.weapon.ability.Duration)
            {
                supAbilityCurTime += Time.deltaTime;
                if (supAbilityCurTime >= superWeapon.weapon.ability.Period)
                {
                    foreach (GameUnit guint in otherGameUnits)
                    {
                        if ((transform.position - guint.gameObject.transform.position).sqrMagnitude <= superWeapon.weapon.ability.Radius * superWeapon.weapon.ability.Radius)
                        {
                            superWeapon.weapon.ability.ApplyAbility(guint.gameObject, photonView.viewID, superWeapon.weapon.indexAbilityLevel, superWeapon.weapon.grade);
                            Debug.Log("guint.name = " + guint.gameObject.name);
                        }
                    }
                    // Resetting to 0 drops any leftover time: with Period 0.5 and 0.3-second
                    // frames, ticks land at 0.6 and 1.2 seconds.
                    supAbilityCurTime = 0;
                }
                yield return null;
                elapsed += Time.deltaTime;
            }
        }
    }
    [RPC]
    void FollowSuperAbilityTarget(int photViewId)
    {
        superAbilityHighliter = Instantiate(SuperAbilityHighliterPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        PhotonView photView = PhotonView.Find(photViewId);

        if (photView != null)
        {
            superAbilityHighliter.transform.SetParent(photView.gameObject.transform);
            superAbilityHighliter.transform.localPosition = Vector3.zero;
        }
        PlayParticles();
    }
    [RPC]
    public void AddModificator(ModificatorTypes modificatorType, float modificatingPower, float modificatingTime)
    {
        if (photonView.isMine)
        {
            gameUnitInfo.modificatorController.AddModificator(modificatorType, modificatingTime, modificatingPower, 1);
        }
    }
}
