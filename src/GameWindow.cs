/*
 * Runs the in-match HUD. Every frame until GameController marks the game finished, Update
 * refreshes four state bars (our player, our pet, and the targets of each), applies the health-bar
 * and chat settings, drives the match timer and keeps the five pet summon buttons in step with
 * PetManager.petInfos. Summoning a pet starts a per-slot coroutine that refills that button over
 * SPAWN_TIME. The slot stays blocked until the fill reaches 1. In Versus the timer ends the match
 * through StopGame, which swaps to a results window and destroys both units. A static finger list
 * is kept through AddFinger and RemoveFinger and queried by IsFingerBusy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ExitGames.Client.Photon;

public class GameWindow : BaseWindow
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened window, or
    /// null after it is destroyed.
    /// </summary>
    public static GameWindow Instance;

    public UIButton btnMenu;
    public UIButton btnPetDefenseMode;
    public UIButton btnPetAttackMode;

    public StateBar ourPlayerStateBar;
    public StateBar ourPetStateBar;
    /// <summary>
    /// Index 0 shows the target of our player and index 1 the target of our pet; UpdateHealthBars
    /// uses both, so the array needs at least two entries.
    /// </summary>
    public StateBar[] enemyStateBars;

    public UISprite aimSprite;

    public UISprite aimLeftUp;

    public UISprite aimLeftDown;

    public UISprite aimRightUp;

    public UISprite aimRightDown;

    public UISprite aimGalo1;

    public UISprite aimGalo2;

    public Animator animatorAim;

    /// <summary>
    /// Index of the last summoned pet slot, with -1 meaning none yet; SummonPet refuses to summon
    /// the same slot twice in a row.
    /// </summary>
    public int lastPetIdx = -1;

    public bool IsAimRed;

    /// <summary>
    /// Created on the first AddFinger, so every reader treats null as an empty list; entries are
    /// kept unique.
    /// </summary>
    private static List<int> ignoreFingers;
    private int currentStatisticUpdate;

    public UILabel chatLabel;

    public UILabel timerLabel;

    /// <summary>
    /// Start timestamp of a Versus match, on PhotonNetwork.time online or Time.time offline; while
    /// it is 0 or less the timer label is hidden, and Hide resets it to 0.
    /// </summary>
    public double matchTime;

    private float quicklyButtonTime;

    /// <summary>
    /// Read by SetAimState only when turning the aim red, and cleared by every call, so a set flag
    /// affects just the next call.
    /// </summary>
    public static bool aimReload;
    // Set when the pet attack button switches the pets to attack.
    public static bool isTabPetControlActivate;

    public UIWidget ChatWidget;

    /// <summary>
    /// Countdown step for the last five seconds of an online Versus match; it drops by one as each
    /// second's statistics call fires, so each fires once. OnEnable resets it to 5.
    /// </summary>
    private int stopMessageTimer = 5;

    private bool gameTutorialDone;

    /// <summary>
    /// One flag per summon slot, false while that slot's cooldown coroutine runs; five entries
    /// match the five summon handlers.
    /// </summary>
    private bool[] petsReadyToSpawn = new bool[5] { true, true, true, true, true };
    /// <summary>
    /// Lockout for the respawn button; Update adds frame time to petSpawnCooldown and clears the
    /// flag after one second.
    /// </summary>
    private bool isPetSpawnCooldown;
    private float petSpawnCooldown;

    /// <summary>
    /// Length of a full summon cooldown in seconds, used both to run the coroutine and to turn a
    /// fill amount back into remaining time.
    /// </summary>
    private const float SPAWN_TIME = 30f;




    public UILabel lbCountOurKill;


    public UIWidget HealthWidget;
    public UIWidget EnemyHealthWidget;


    public UIButton[] PetButtons;

    /// <summary>
    /// fillAmount runs from 0 to 1 as cooldown progress; a slot can be summoned only when its fill
    /// is 1.
    /// </summary>
    public UITexture[] PetButtonFill;
    public UISprite[] PetDeadIcons;

    public UISprite[] PetButtonBg;
    public UITexture[] PetButtonIconBg;
    public UISprite[] PetHPBacks;



    public GameObject lootWidget;
    public GameObject scrollQuickItems;
    public GameObject scrollWeaponItems;
    public GameObject QuickItemsBottom;
    public GameObject QuickItemsAnimated;



    public void sadfasf()
    {
        WindowManager.Instance.ShowWindow(typeof(RewardWindow), false);
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Polls each frame until GameController exists, since the loot widget depends on its game
    /// mode; it is shown only in PvE.
    /// </summary>
    private IEnumerator Start()
    {
        while (GameController.instance == null)
        {
            yield return null;
        }
        lootWidget.SetActive(GameController.instance.gameMode == GameModes.PvE);
        QuickItemsBottom.SetActive(false);
        QuickItemsAnimated.SetActive(false);
        scrollQuickItems.SetActive(true);
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        stopMessageTimer = 5;
        gameTutorialDone = Settings.isGameTutorialDone();

        foreach (var icon in PetDeadIcons)
        {
            icon.gameObject.SetActive(false);
        }
        timerLabel.alpha = 1;

        // A cooldown stopped by the window's deactivation (the PvE pause) runs on from its fill.
        for (int i = 0; i < petsReadyToSpawn.Length; i++)
        {
            if (!petsReadyToSpawn[i])
            {
                // For example, a fill of 0.4 gives 30 × 0.6 = 18 seconds left, and the restarted
                // coroutine computes (30 − 18) / 30 = 0.4, so the bar carries on from where it
                // stopped.
                StartCoroutine(UpdatePetChangeButtons(i, SPAWN_TIME * (1f - PetButtonFill[i].fillAmount)));
            }
        }
    }

    /// <summary>
    /// The early return freezes the whole HUD once the game is finished, including the timer, so
    /// StopGame cannot be triggered again from here.
    /// </summary>
    void Update()
    {
        if (GameController.instance && GameController.instance.isFinishGame)
        {
            return;
        }

        if (isPetSpawnCooldown)
        {
            petSpawnCooldown += Time.deltaTime;

            if (petSpawnCooldown >= 1f)
            {
                isPetSpawnCooldown = false;
            }
        }

        // Both health widgets are shown or hidden together, purely by the setting.
        if (Settings.IsEnabledGameHealthBar)
        {
            var p = 1;
            HealthWidget.alpha = p;
            EnemyHealthWidget.alpha = p;
        }
        else
        {
            var p = 0;
            HealthWidget.alpha = p;
            EnemyHealthWidget.alpha = p;
        }



        // PetDeadIcons and PetManager.Instance.petInfos are indexed in step with PetButtonFill, so
        // both need at least as many entries.
        for (int i = 0; i < PetButtonFill.Length; i++)
        {
            if (PetButtonFill[i].gameObject.activeSelf == true)
            {
                PetDeadIcons[i].gameObject.SetActive(PetManager.Instance.petInfos[i].hitPoints == 0);
            }
        }

        // Alpha is written only when it is not already near 1 or 0, so the chat widget is set once
        // per change of the setting, not every frame.
        if (Settings.showChat)
        {
            if (ChatWidget.alpha < 0.95f)
            {
                ChatWidget.alpha = 1;
            }
        }
        else
        {
            if (ChatWidget.alpha > 0.05f)
            {
                ChatWidget.alpha = 0;
            }
        }

        UpdateHealthBars();
        UpdatePetModButtons();
        UpdatePetAttackButtons();
        // The target widget gets the enemy count, or 0 while the enemy list is null.
        PetTargetWidget.instance.SetCount(GameController.enemyGameUnitPlayerList == null ? 0 : GameController.enemyGameUnitPlayerList.Count);
        // A Versus match lasts 180 seconds, which shows as 03:00 at the start.
        UpdateLevelTimer(180f);
        UpdateSummonButtonsState();
    }

    /// <summary>
    /// A slot's button is disabled once its pet has neither hit points nor lives left. It goes back
    /// to Normal when either is above zero again. Other button states are left to the button
    /// itself. The loop runs to PetManager.maxCountPets, so PetButtons and petInfos need that many
    /// entries.
    /// </summary>
    void UpdateSummonButtonsState()
    {
        for (int i = 0; i < PetManager.maxCountPets; i++)
        {
            if (PetButtons[i].state != UIButtonColor.State.Disabled && PetManager.Instance.petInfos[i].hitPoints == 0 && PetManager.Instance.petInfos[i].lifeCount == 0)
            {
                PetButtons[i].state = UIButtonColor.State.Disabled;
            }
            else if (PetButtons[i].state == UIButtonColor.State.Disabled)
            {
                if (PetManager.Instance.petInfos[i].hitPoints > 0 || PetManager.Instance.petInfos[i].lifeCount > 0)
                {
                    PetButtons[i].state = UIButtonColor.State.Normal;
                }
            }
        }
    }

    /// <summary>
    /// Clearing matchTime makes UpdateLevelTimer hide the label until a new start time is set.
    /// </summary>
    public override void Hide()
    {
        matchTime = 0.0;

        timerLabel.alpha = 0;
        base.Hide();
    }

    /// <summary>
    /// Switches all crosshair sprites between the normal and red sets, assigning a name only when
    /// it differs. On red, the IsAim animator bool follows aimReload; on normal it is always false.
    /// </summary>
    public void SetAimState(bool IsRed)
    {
        if (!gameObject.activeSelf)
        {
            // this can't be if we're not showing the game window
            return;
        }

        IsAimRed = IsRed;

        if (IsRed == false)
        {
            aimReload = false;
            animatorAim.SetBool("IsAim", false);
            if (aimSprite.spriteName != "aimcenter")
            {
                aimSprite.spriteName = "aimcenter";
            }
            if (aimGalo1.spriteName != "galo")
            {
                aimGalo1.spriteName = "galo";
            }
            if (aimGalo2.spriteName != "galo")
            {
                aimGalo2.spriteName = "galo";
            }
            if (aimLeftDown.spriteName != "aim")
            {
                aimLeftDown.spriteName = "aim";
            }
            if (aimLeftUp.spriteName != "aim")
            {
                aimLeftUp.spriteName = "aim";
            }
            if (aimRightDown.spriteName != "aim")
            {
                aimRightDown.spriteName = "aim";
            }
            if (aimRightUp.spriteName != "aim")
            {
                aimRightUp.spriteName = "aim";
            }
        }
        else
        {
            if (!aimReload)
            {
                animatorAim.SetBool("IsAim", false);
            }
            else
            {
                animatorAim.SetBool("IsAim", true);
            }
            aimReload = false;
            if (aimSprite.spriteName != "aimcenterRed")
            {
                aimSprite.spriteName = "aimcenterRed";
            }
            if (aimGalo1.spriteName != "galoRed")
            {
                aimGalo1.spriteName = "galoRed";
            }
            if (aimGalo2.spriteName != "galoRed")
            {
                aimGalo2.spriteName = "galoRed";
            }
            if (aimLeftDown.spriteName != "aimred")
            {
                aimLeftDown.spriteName = "aimred";
            }
            if (aimLeftUp.spriteName != "aimred")
            {
                aimLeftUp.spriteName = "aimred";
            }
            if (aimRightDown.spriteName != "aimred")
            {
                aimRightDown.spriteName = "aimred";
            }
            if (aimRightUp.spriteName != "aimred")
            {
                aimRightUp.spriteName = "aimred";
            }
        }
    }

    /// <summary>
    /// The finish flags are set first so Update and UpdateHealthBars stop reading the units. Versus
    /// then shows StatisticsWindow and other modes show PVEWindow, and this window is deactivated.
    /// Both units are destroyed through Photon online or locally offline. The static references are
    /// cleared last.
    /// </summary>
    public void StopGame()
    {
        GameController.instance.isFinishGame = true;
        GameController.instance.gameover = true;
        if (GameController.instance.gameMode == GameModes.Versus)
        {
            WindowManager.Instance.ShowWindow(typeof(StatisticsWindow), (WindowShowParams)null);
            base.gameObject.SetActive(false);
        }
        else
        {
            WindowManager.Instance.ShowWindow(typeof(PVEWindow), (WindowShowParams)null);
            base.gameObject.SetActive(false);
        }

        // ourGameUnitPlayer must still be set when this runs; only the other unit is checked for
        // null.
        if (!PhotonNetwork.offlineMode)
        {
            PhotonNetwork.Destroy(GameController.ourGameUnitPlayer.gameObject);
            if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.gameObject != null)
            {
                PhotonNetwork.Destroy(GameController.anotherGameUnitPlayer.gameObject);
            }
        }
        else
        {
            Destroy(GameController.ourGameUnitPlayer.gameObject);
            if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.gameObject != null)
            {
                Destroy(GameController.anotherGameUnitPlayer.gameObject);
            }
        }

        GameController.ourGameUnitPlayer = null;
        GameController.anotherGameUnitPlayer = null;
    }

    /// <summary>
    /// Returns early only when the match-time setting is off and the tutorial is not done; either
    /// one being true lets the timer run.
    /// </summary>
    private void UpdateLevelTimer(float time)
    {
        if (!Settings.isTimeMatchEnabled && !gameTutorialDone)
        {
            return;
        }

        if (GameController.instance.gameMode == GameModes.Versus)
        {
            if (matchTime > 0.0)
            {
                double elapsedTime;

                if (!PhotonNetwork.offlineMode)
                {
                    // A 1-second offset is taken off. With matchTime 100 and a clock of 150,
                    // elapsed is 49 seconds.
                    elapsedTime = PhotonNetwork.time - matchTime - 1.0;
                }
                else
                {
                    elapsedTime = Time.time - matchTime - 1.0;
                }

                // At or past the limit the match ends; StopGame deactivates the window, so this
                // branch runs once.
                if (elapsedTime >= time)
                {
                    elapsedTime = time;
                    StopGame();
                }
                else
                {
                    // Online, the step counter fires StatisticsUpdate plus the time-over sound at
                    // 175 seconds, then FinalStatistics at 176, 177, 178 and 179. The checks run
                    // in order, so a frame that jumps to 177.5 fires steps 5, 4 and 3 together.
                    // Offline, StatisticsUpdate runs every frame in this window and
                    // StatisticsPlayers.Instance is not checked for null.
                    if (elapsedTime >= time - 5f)
                    {
                        if (!PhotonNetwork.offlineMode)
                        {
                            if (stopMessageTimer == 5 && StatisticsPlayers.Instance != null)
                            {
                                StatisticsPlayers.Instance.StatisticsUpdate();
                                stopMessageTimer--;
                                AudioContainer.Instance.PlayTimeOverInBattle();
                            }
                            if (stopMessageTimer == 4 && elapsedTime >= time - 4f && StatisticsPlayers.Instance != null)
                            {
                                StatisticsPlayers.Instance.FinalStatistics();
                                stopMessageTimer--;
                            }
                            if (stopMessageTimer == 3 && elapsedTime >= time - 3f && StatisticsPlayers.Instance != null)
                            {
                                StatisticsPlayers.Instance.FinalStatistics();
                                stopMessageTimer--;
                            }
                            if (stopMessageTimer == 2 && elapsedTime >= time - 2f && StatisticsPlayers.Instance != null)
                            {
                                StatisticsPlayers.Instance.FinalStatistics();
                                stopMessageTimer--;
                            }
                            if (stopMessageTimer == 1 && elapsedTime >= time - 1f && StatisticsPlayers.Instance != null)
                            {
                                StatisticsPlayers.Instance.FinalStatistics();
                                stopMessageTimer--;
                            }
                        }
                        else
                        {
                            StatisticsPlayers.Instance.StatisticsUpdate();
                        }
                    }

                    // Worked example: elapsed 49.3 gives (int)130.7 = 130 seconds left, which is 2
                    // minutes and 10 seconds, shown as "02:10".
                    var secondsLeft = (int)(time - elapsedTime);
                    var minutes = secondsLeft / 60;
                    var seconds = ((int)(time - elapsedTime)) - (minutes * 60);

                    timerLabel.alpha = 1;
                    timerLabel.text = minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
                }
            }
            else
            {
                timerLabel.alpha = 0;
            }
        }
        else if (GameController.instance.gameMode == GameModes.PvE)
        {
            // PvE counts up from level load. TimeSpan.Minutes wraps at 60, so 75.4 seconds shows
            // "01:15" and hours are not shown.
            var sinceLoad = TimeSpan.FromSeconds(Time.timeSinceLevelLoad);
            timerLabel.text = string.Format("{0:D2}:{1:D2}", sinceLoad.Minutes, sinceLoad.Seconds);
        }
    }

    /// <summary>
    /// A bar whose unit is missing, or any bar once the game is finished, only has its health set
    /// to 0; its icon, name and level keep their last values.
    /// </summary>
    void UpdateHealthBars()
    {
        if (GameController.ourGameUnitPlayer == null || GameController.instance.isFinishGame)
        {
            ourPlayerStateBar.SetHealthProgress(0.0f);
        }
        else
        {
            ourPlayerStateBar.SetHealthProgress(GameController.ourGameUnitPlayer.gameUnitInfo.fractionHP);
            ourPlayerStateBar.SetArmorProgress(GameController.ourGameUnitPlayer.gameUnitInfo.fractionArmorHP);
            ourPlayerStateBar.SetLevelProgress(GameController.ourGameUnitPlayer.gameUnitInfo.PlayerLevel);
            ourPlayerStateBar.SetIcon("Skin/skinsIngame/" + GameController.ourGameUnitPlayer.characterAnimation.playerSkinIdItem);
            if (this.ourPlayerStateBar != null && GameController.ourGameUnitPlayer.gameUnitInfo.photonView.owner != null)
                this.ourPlayerStateBar.SetName(GameController.ourGameUnitPlayer.gameUnitInfo.photonView.owner.name);
        }

        if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.gameObject != null && !GameController.instance.isFinishGame)
        {
            ourPetStateBar.SetHealthProgress(GameController.anotherGameUnitPlayer.gameUnitInfo.fractionHP);
            ourPetStateBar.SetArmorProgress(GameController.anotherGameUnitPlayer.gameUnitInfo.fractionArmorHP);
            ourPetStateBar.SetLevelProgress(GameController.anotherGameUnitPlayer.level);
            // The icon key drops the last character of realPhotonName and appends gradeLevel + 1,
            // so "Abc1" at grade 2 becomes "Abc3"; an empty realPhotonName makes Substring throw.
            string name = GameController.anotherGameUnitPlayer.gameUnitInfo.realPhotonName.Substring(0, GameController.anotherGameUnitPlayer.gameUnitInfo.realPhotonName.Length - 1) + (GameController.anotherGameUnitPlayer.gameUnitInfo.gameUnit.baseMOBMotor.gradeLevel + 1).ToString();
            ourPetStateBar.SetIcon("Pet/Icon_" + name);
            // The key is the object name, plus levelPet only when it is not 0. The key must exist
            // in ShopPreloader.DisplayNames, or the dictionary indexer throws.
            ourPetStateBar.SetName(ShopPreloader.DisplayNames[GameController.anotherGameUnitPlayer.gameObject.name + (GameController.anotherGameUnitPlayer.baseMOBMotor.gradeLevel != 0 ? GameController.anotherGameUnitPlayer.baseMOBMotor.gradeLevel.ToString() : "")]);
        }
        else
            ourPetStateBar.SetHealthProgress(0.0f);

        GameUnitInfo playerTarget = null;
        if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.characterMotor != null && GameController.ourGameUnitPlayer.characterMotor.TargetGameUnit != null)
        {
            playerTarget = GameController.ourGameUnitPlayer.characterMotor.TargetGameUnit.gameUnitInfo;
        }
        // Our pet's target comes from its AI's instTarget, or null when there is no pet or no
        // target.
        GameUnitInfo petTarget = GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.baseMOBAI.instTarget != null ? GameController.anotherGameUnitPlayer.baseMOBAI.instTarget.gameUnitInfo : null;

        if (playerTarget == null || playerTarget.gameUnit == null || GameController.instance.isFinishGame)
        {
            enemyStateBars[0].SetHealthProgress(0.0f);
        }
        else
        {
            enemyStateBars[0].SetHealthProgress(playerTarget.fractionHP);
            enemyStateBars[0].SetArmorProgress(playerTarget.fractionArmorHP);
            // A unit with a characterMotor is a player and gets a skin icon; any other unit gets a
            // pet icon from the same name rule as our pet.
            if (playerTarget.gameUnit.characterMotor != null)
            {
                enemyStateBars[0].SetIcon("Skin/skinsIngame/" + playerTarget.gameUnit.characterAnimation.playerSkinIdItem);
            }
            else
            {
                string name = playerTarget.realPhotonName.Substring(0, playerTarget.realPhotonName.Length - 1) + (playerTarget.gameUnit.baseMOBMotor.gradeLevel + 1).ToString();
                enemyStateBars[0].SetIcon("Pet/Icon_" + name);
            }
            enemyStateBars[0].SetLevelProgress(playerTarget.gameUnit.level);
            // Mobs are named from ShopPreloader.DisplayNames, players by offlineName when offline or
            // by Photon owner name when online.
            if (playerTarget.gameUnit.baseMOBMotor != null)
            {
                enemyStateBars[0].SetName(ShopPreloader.DisplayNames[playerTarget.gameUnit.gameObject.name + (playerTarget.gameUnit.baseMOBMotor.gradeLevel != 0 ? playerTarget.gameUnit.baseMOBMotor.gradeLevel.ToString() : "")]);
            }
            else if (PhotonNetwork.offlineMode)
            {
                enemyStateBars[0].SetName(playerTarget.gameUnit.offlineName);
            }
            else
            {
                enemyStateBars[0].SetName(playerTarget.photonView.owner.name);
            }
        }

        if (petTarget == null || petTarget.gameUnit == null || GameController.instance.isFinishGame)
        {
            enemyStateBars[1].SetHealthProgress(0.0f);
        }
        else
        {
            enemyStateBars[1].SetHealthProgress(petTarget.fractionHP);
            enemyStateBars[1].SetArmorProgress(petTarget.fractionArmorHP);
            if (petTarget != null)
            {
                if (petTarget.gameUnit.characterMotor != null)
                {
                    enemyStateBars[1].SetIcon("Skin/skinsIngame/" + petTarget.gameUnit.characterAnimation.playerSkinIdItem);
                }
                else
                {
                    string name = petTarget.realPhotonName.Substring(0, petTarget.realPhotonName.Length - 1) + (petTarget.gameUnit.baseMOBMotor.gradeLevel + 1).ToString();
                    enemyStateBars[1].SetIcon("Pet/Icon_" + name);
                }
            }
            enemyStateBars[1].SetLevelProgress(petTarget.gameUnit.level);
            if (petTarget.gameUnit.baseMOBMotor != null)
            {
                enemyStateBars[1].SetName(ShopPreloader.DisplayNames[petTarget.gameUnit.gameObject.name + (petTarget.gameUnit.baseMOBMotor.gradeLevel != 0 ? petTarget.gameUnit.baseMOBMotor.gradeLevel.ToString() : "")]);
            }
            else if (PhotonNetwork.offlineMode)
            {
                enemyStateBars[1].SetName(petTarget.gameUnit.offlineName);
            }
            else
            {
                enemyStateBars[1].SetName(petTarget.photonView.owner.name);
            }
        }
    }

    /// <summary>
    /// Counts totalTime down each frame and runs twice as fast while our pet is absent or at zero
    /// HP. Starting from 30 seconds, 10 seconds with a live pet leaves 20 (fill 0.33); 10 seconds
    /// without one leaves 10 (fill 0.67). Clamping at 0 makes the last fill exactly 1 before the
    /// slot is marked ready. Deactivating the window stops it, and OnEnable restarts it.
    /// </summary>
    private IEnumerator UpdatePetChangeButtons(int idx, float totalTime)
    {
        petsReadyToSpawn[idx] = false;
        while (totalTime > 0f)
        {
            if (GameController.anotherGameUnitPlayer == null || GameController.anotherGameUnitPlayer.gameUnitInfo.fractionHP <= 0f)
            {
                totalTime -= Time.deltaTime * 2f;
            }
            else
            {
                totalTime -= Time.deltaTime;
            }
            if (totalTime <= 0f)
            {
                totalTime = 0f;
            }
            PetButtonFill[idx].fillAmount = (SPAWN_TIME - totalTime) / SPAWN_TIME;
            yield return null;
        }
        petsReadyToSpawn[idx] = true;
    }

    /// <summary>
    /// Adding an index that is already present does nothing.
    /// </summary>
    public static void AddFinger(int fingerIndex)
    {
        if (ignoreFingers == null)
        {
            ignoreFingers = new List<int>();
        }

        if (!ignoreFingers.Contains(fingerIndex))
        {
            ignoreFingers.Add(fingerIndex);
        }
    }

    public void OpenChat()
    {
        if (ChatController.instance == null)
        {
            return;
        }

        ChatController.instance.OpenKeyboard();
    }

    public void SetAimEnabled(bool enabled)
    {
        aimSprite.enabled = enabled;
    }

    public static bool IsFingerBusy(int fingerIndex)
    {
        if (ignoreFingers == null)
        {
            return false;
        }

        return ignoreFingers.Contains(fingerIndex);
    }

    /// <summary>
    /// Does nothing if no finger was ever added.
    /// </summary>
    public static void RemoveFinger(int fingerIndex)
    {
        if (ignoreFingers == null)
        {
            return;
        }

        ignoreFingers.Remove(fingerIndex);

        return;
    }

    /// <summary>
    /// Re-enables the menu button that OnBtnMenuClick turned off, and activating the window runs
    /// OnEnable again.
    /// </summary>
    public override void OnShow(object data)
    {
        btnMenu.enabled = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The menu is blocked until the tutorial is done. In PvE the window is also deactivated, which
    /// stops the running cooldown coroutines; OnEnable restarts them from their fills.
    /// </summary>
    public void OnBtnMenuClick()
    {
        if (!Settings.isGameTutorialDone())
        {
            return;
        }

        btnMenu.enabled = false;

        if (GameController.instance.gameMode == GameModes.Versus)
        {
            WindowManager.Instance.ShowWindow(typeof(PauseWindow), (WindowShowParams)null);
        }
        else
        {
            WindowManager.Instance.ShowWindow(typeof(PausePvEWindow), (WindowShowParams)null);
            base.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Swaps the PetsWindow panels and, if our player exists, puts its motor into defensive mode.
    /// </summary>
    public void OnBtnPetDefenseModeClick()
    {
        Debug.Log("Pet Defense Mode");

        PetsWindow.Instance.PetSelect.SetActive(false);
        PetsWindow.Instance.PetControl.SetActive(true);

        if (GameController.ourGameUnitPlayer != null)
        {
            GameController.ourGameUnitPlayer.characterMotor.SetMONDefensiveMode();
        }
    }

    public void OnBtnPetAttackModeClick()
    {
    }

    private IEnumerator DeactivateDamageAbility()
    {
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Presses within one second of the last accepted one are ignored. ourGameUnitPlayer must be
    /// set, as it is not checked.
    /// </summary>
    public void OnBtnPetRespawnClick()
    {
        if (isPetSpawnCooldown)
        {
            return;
        }

        isPetSpawnCooldown = true;
        petSpawnCooldown = 0f;

        GameController.ourGameUnitPlayer.characterMotor.CreateMON(-1);
    }

    /// <summary>
    /// Summons only if a player exists, the slot differs from the last one summoned, no cooldown is
    /// running, the pet has hit points or lives, and its fill is full. It then records the slot and
    /// starts a full 30-second cooldown.
    /// </summary>
    private void SummonPet(int id)
    {
        if (GameController.ourGameUnitPlayer != null)
        {
            if (lastPetIdx != id && petsReadyToSpawn[id] && (PetManager.Instance.petInfos[id].hitPoints != 0 || PetManager.Instance.petInfos[id].lifeCount != 0) && PetButtonFill[id].fillAmount >= 1f)
            {
                lastPetIdx = id;
                PetManager.Instance.StartSummon(id, GameController.ourGameUnitPlayer.characterMotor);
                StartCoroutine(UpdatePetChangeButtons(id, SPAWN_TIME));
            }
        }
    }

    /// <summary>
    /// Clamps value to 0..1 and bends it into an overshoot-and-settle curve that ends exactly at
    /// end. For example, 0.5 maps to about (0.721 × 0.218 + 0.5) × 1.6 ≈ 1.05, just past end,
    /// before settling.
    /// </summary>
    public static float Berp(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
        return start + (end - start) * value;
    }

    /// <summary>
    /// Smoothstep easing: value 0.25 becomes 0.0625 × 2.5 ≈ 0.156 before the Lerp, which also
    /// clamps to 0..1.
    /// </summary>
    public static float Hermite(float start, float end, float value)
    {
        return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
    }

    /// <summary>
    /// Waits two frames before reading the start height, then moves only the y axis. time is a
    /// rate, so time 2 finishes in about half a second; the last step reaches exactly
    /// targetPosition because Berp clamps.
    /// </summary>
    private IEnumerator SetPositionForPetButton(int i, float targetPosition, float time)
    {
        yield return null;
        yield return null;
        var startPos = PetButtons[i].transform.localPosition.y;
        var fract = 0f;
        float val;
        while (fract < 1f)
        {
            fract += Time.deltaTime * time;
            val = Berp(startPos, targetPosition, fract);
            PetButtons[i].transform.localPosition = new Vector3(PetButtons[i].transform.localPosition.x, val, PetButtons[i].transform.localPosition.z);
            yield return null;
        }
        yield break;
    }

    public void OnBtnSummonPet1()
    {
        SummonPet(0);
    }

    public void OnBtnSummonPet2()
    {
        SummonPet(1);
    }

    public void OnBtnSummonPet3()
    {
        SummonPet(2);
    }

    public void OnBtnSummonPet4()
    {
        SummonPet(3);
    }

    public void OnBtnSummonPet5()
    {
        SummonPet(4);
    }

    private void UpdatePetModButtons()
    {
    }

    /// <summary>
    /// The attack-mode button is shown only while our pet has a blockCount above zero.
    /// </summary>
    private void UpdatePetAttackButtons()
    {
        if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.gameUnitInfo.blockCount > 0)
        {
            btnPetAttackMode.gameObject.SetActive(true);
        }
        else
        {
            btnPetAttackMode.gameObject.SetActive(false);
        }
    }

    public void RotatePlayerToPet()
    {
        if (GameController.anotherGameUnitPlayer != null && GameController.ourGameUnitPlayer != null)
        {
            GameController.ourGameUnitPlayer.characterMotor.LookAt(GameController.anotherGameUnitPlayer.gameObject.transform.position);
        }
    }

    /// <summary>
    /// Turns toward the first enemy if there is one; ourGameUnitPlayer must be set in that case.
    /// </summary>
    public void RotatePlayerToEnemy()
    {
        var enemy = GameController.GetEnemyByNum(0);
        if (enemy != null)
        {
            GameController.ourGameUnitPlayer.characterMotor.LookAt(enemy.gameObject.transform.position);
        }
    }
    public void RotatePlayerToEnemyPet()
    {
        var enemy = GameController.GetEnemyPetByNum(0);
        if (enemy != null)
        {
            GameController.ourGameUnitPlayer.characterMotor.LookAt(enemy.gameObject.transform.position);
        }
    }
}
