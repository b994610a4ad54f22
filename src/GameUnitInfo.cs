/*
 * Holds a unit's hit points, armor, kill count, level and visibility, plus a list of timed
 * modifiers. Setters clamp a value and pass it to UpdateHitPoints or UpdateArmorPoints. On the
 * owning client online, these broadcast a buffered RPC to everyone; otherwise they apply locally.
 * The RPC handlers store the value, show floating numbers, update the pet HP indicator and, at
 * zero HP, run OnDead. OnDead credits the kill to the attacker's owner through UpKillCount.
 * ModificatorStateMachine ticks the timed effects each frame.
 */
using UnityEngine;
using System.Collections.Generic;
       

public class GameUnitInfo : Photon.MonoBehaviour
{
  #region info

  public PetInfo petInfo;
  public Transform modelRoot;
  public GameUnit gameUnit;
  public int maxHitPoints;
  /// <summary>
  /// Photon view id of the last attacker, written by DamageReciver. OnDead uses it to credit the
  /// kill.
  /// </summary>
  public int lastDied;
  public string unitName;
  public ModificatorStateMachine modificatorController;
  private int inKillCount;
  private int inArmorPoints;
  /// <summary>
  /// One-shot flag consumed by the next HP change, which then shows a gain on the HUD.
  /// </summary>
  public bool needChangeHPShowHUD;
  public int maxArmorPoints = 100;
  /// <summary>
  /// Starts at 1, so a fresh unit reads as alive until a real value arrives.
  /// </summary>
  private int inHitPoints = 1;
  // Point above the unit that its HUD (health bar, target indicator) follows.
  public Transform hpbarPos;
  // Set by GameUnit on pets and mobs.
  public bool isBase;
  // Hits a pet can block; the pet attack button shows while it is above zero.
  public int blockCount;
  // Level a bot plays at (the tutorial bot is set to 1).
  public int botLevel = 1;

  /// <summary>
  /// The prefab's name, without the "(Clone)" that instantiating adds.
  /// </summary>
  public string realPhotonName
  {
    get
    {
      return gameObject.name.Replace("(Clone)", string.Empty);
    }
  }

  /// <summary>
  /// Neither our player nor our pet.
  /// </summary>
  public bool isEnemy
  {
    get
    {
      // Also true when gameUnit is unset.
      return gameUnit == null || (gameUnit != GameController.ourGameUnitPlayer && gameUnit != GameController.anotherGameUnitPlayer);
    }
  }
  
  #region HP Armor
  
  #region health changed hud

  void ShowHealthChangeHUD(int delta, bool isIncrease)
  {
    // Losses always show. Gains show only when isIncrease is set.
    if (delta >= 0 && !isIncrease)
      return;

    if (WorldHUD.instance == null)
      return;

    string colorTxt = string.Empty;
    
    if (delta < 0)
      colorTxt = "[FF0000]";
    else
      colorTxt = "[00FF00]+";
    
    if (MainMenuController.instance == null)
      WorldHUD.instance.AddPlayerFlyHUD(gameUnit, colorTxt + delta.ToString(), 0.5f);
  }

  #endregion
  
  #region Armor

  public CharacterAnimation characterAudio;
  public BaseMOBAnimation   mobAudio;

  public int armorPoints
  {
    get
    {
      return inArmorPoints;
    }
    set
    {
      // Clamped to 0..maxArmorPoints and sent only on change, with the HUD enabled.
      int newArmor = Mathf.Clamp(value, 0, maxArmorPoints);
      if (newArmor != inArmorPoints)
      {
        UpdateArmorPoints(newArmor, true);
      }
    }
  }

  /// <summary>
  /// Unlike the setter, this does not clamp and never shows the HUD.
  /// </summary>
  public void SetArmorPoints(int _value)
  {
    UpdateArmorPoints(_value, false);
  }
  
  /// <summary>
  /// Damage %
  /// </summary>
  public float fractionArmorHP
  {
    get
    {
      if (maxArmorPoints <= 0)
      {
        return 0.0f;
      }
      
      return (float) inArmorPoints / (float) maxArmorPoints;
    }
  }

  #endregion

  #region HitPoints

  public int hitPoints
  {
    get
    {
      return inHitPoints;
    }
    set
    {
      // Clamped to 0..maxHitPoints. The HUD flag is cleared only when a change is actually sent.
      int newHp = Mathf.Clamp(value, 0, maxHitPoints);

      if (newHp != inHitPoints)
      {
        UpdateHitPoints(newHp, needChangeHPShowHUD);
        needChangeHPShowHUD = false;
      }

    }

  }

  /// <summary>
  /// Unlike the setter, this does not clamp and never shows the HUD.
  /// </summary>
  public void SetHitPoints(int _value)
  {
    UpdateHitPoints(_value, false);
  }

  public float fractionHP
  {
    get
    {
      return (float)inHitPoints / (float)maxHitPoints;
    }
  }
  
  #endregion

  #region PlayerLevel
  
  /// <summary>
  /// Scales a base stat by 10% per level above 1, rounded. For example, 100 at level 3 gives 100 *
  /// 1.21 = 121.
  /// </summary>
  public static int CalcLevelParams(int _value, int _level)
  {
    return Mathf.RoundToInt(_value * Mathf.Pow(1.1f, _level - 1));
  }
  
  /// <summary>
  /// The current level of the player
  /// </summary>
  private static int playerLevel;
  
  /// <summary>
  /// Highest level seen so far; -1 until LoadPlayerExp runs. AddExp compares against it to detect a
  /// level-up.
  /// </summary>
  private static int maxPlayerLevelStatic = -1;

  public ExpTableType typeExpBar = ExpTableType.Player;

  public int PlayerLevel
  {
    get
    {
      return playerLevel;
    }
  }
  
  void Start()
  {
    // A unit with mob audio is a pet, so it switches to the pet table. Only the owner looks up its
    // PetInfo and shows the HP indicator, and only when the parent is not a bot.
    if (mobAudio != null && typeExpBar == ExpTableType.Player)
    {
      typeExpBar = ExpTableType.Pet;

      if (PhotonNetwork.offlineMode || photonView.isMine)
      {
        petInfo = PetManager.Instance.GetPetInfoByName(gameObject.name);
        if (petInfo.indicatorHP != null && gameUnit.parentGameUnit != null && !gameUnit.parentGameUnit.characterMotor.isBot)
        {
          petInfo.indicatorHP.gameObject.SetActive(true);

          petInfo.petActiveSprite.spriteName = "pet_CallSelector";
        }
      }
    }
    
    if (photonView.isMine && characterAudio != null)
    {
      LoadPlayerExp();
    }

    // Created here because Update calls it every frame.
    modificatorController = new ModificatorStateMachine();
  }
  
  public void LoadPlayerExp()
  {
    // Both start at the saved level, so AddExp raises a level-up only for levels beyond it.
    maxPlayerLevelStatic = GameUnitExp.GetLevelByExp(Settings.playerExp, typeExpBar);
    playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, typeExpBar);
  }
  
  void OnDestroy()
  {
    // Reverses the pet indicator changes made in Start.
    if (typeExpBar == ExpTableType.Pet)
    {
      if (PhotonNetwork.offlineMode || photonView.isMine)
      {
        if (petInfo.indicatorHP != null && gameUnit.parentGameUnit != null && !gameUnit.parentGameUnit.characterMotor.isBot)
        {
          petInfo.indicatorHP.gameObject.SetActive(false);

          petInfo.petActiveSprite.spriteName = "healthShield";
        }
      }
    }
  }
  
  /// <summary>
  /// Last seen size of the enemy pet list.
  /// </summary>
  int _childUnitsCount = 0;
  
  void Update()
  {
    int tChildCount = 0;
    if (GameController.enemyGameUnitPokemonList != null )
      tChildCount = GameController.enemyGameUnitPokemonList.Count;
    
    if (_childUnitsCount != tChildCount)
    {
      _childUnitsCount = tChildCount;
      // When that count changes, our player re-sends its current HP. The receiving handler takes
      // maxHitPoints before checking for a change, so this also resyncs the maximum.
      if ( photonView.isMine && GameController.ourGameUnitPlayer.gameUnitInfo == this )
        UpdateHitPoints( inHitPoints, false);
    }

    modificatorController.Update();
  }
  
  #region Exp
  
  /// <summary>
  /// Works from the saved value in ProtectedPrefs, not Settings.playerExp, and needs GameUnitExp
  /// initialised for MaxExpOnTable. For example, 550 saved plus 100 gives 650, level 3. If the
  /// highest level seen was 2, GetNewLevel(3) runs.
  /// </summary>
  public static void AddExp(int _exp, ExpTableType _typeExpBar)
  {
    Settings.playerExp = Mathf.Clamp(ProtectedPrefs.LoadInt("PlayerExp") + _exp, 0, GameUnitExp.MaxExpOnTable[(int)_typeExpBar]);
    
    playerLevel = GameUnitExp.GetLevelByExp(Settings.playerExp, _typeExpBar);
    
    if (maxPlayerLevelStatic < playerLevel)
      GetNewLevel(playerLevel);

    maxPlayerLevelStatic = playerLevel;
  }

  #region GetNewLevel
  
  /// <summary>
  /// playerLevel already holds the new level, so at level 3 the reward is ExperienceStep[3] = 200
  /// coins, plus 10 crystals. The window's static fields are filled before it is shown.
  /// </summary>
  private static void GetNewLevel(int _level)
  {
    LevelUpWindow.earnedCoins = GameUnitExp.ExperienceStep[playerLevel];
    LevelUpWindow.earnExp = 10;
    LevelUpWindow.levelDone = _level;
    
    Settings.CoinsCount = ProtectedPrefs.LoadInt("CoinsCount_") + GameUnitExp.ExperienceStep[playerLevel];

    Settings.CrystalCount = ProtectedPrefs.LoadInt("CrystalCount_") + 10;

    PlayerActionStatistics.LevelUp();
        
    WindowManager.Instance.ShowWindow(typeof(LevelUpWindow), false);
  }

  #endregion
  
  #endregion
  
  #endregion

  [RPC]
  private void UpdateLevelRPC(int oldVal, int newVal)
  {
    playerLevel = newVal;
  }
  #endregion

  #endregion

  #region visible
  
  public bool isVisible                       = true;
  
  /// <summary>
  /// Will excecute SetVisible function when we change the visibility for every clone object
  /// </summary>
  /// <param name="_isVisible">If set to <c>true</c> is visible.</param>
  public void SetVisible(bool _isVisible)
  {
    // Acts only on a change. Online it sends OthersBuffered, because the local copy is already
    // updated and late joiners still get the state.
    if (isVisible != _isVisible)
    {
      isVisible = _isVisible;
      if (modelRoot != null)
        modelRoot.gameObject.SetActive(isVisible);

      if (!PhotonNetwork.offlineMode)
        photonView.RPC("SetVisibleRPC", PhotonTargets.OthersBuffered, _isVisible);
      else
        SetVisibleRPC(_isVisible);
    }
  }

  [RPC]
  public void SetVisibleRPC(bool _isVisible)
  {
    isVisible = _isVisible;
    if (modelRoot != null)
      modelRoot.gameObject.SetActive(isVisible);
  }
  
  #endregion

#region Revive
  public void ResetHitPoints()
  {
    hitPoints = maxHitPoints;
    armorPoints = maxArmorPoints;
  }
  
  #endregion

#region Health Changed
 
  void UpdateArmorPoints(int newArmorPoints, bool toShowHUD)
  {
    // Only the owner broadcasts, buffered to all including itself. Non-owner online changes stay
    // local.
    if(photonView.isMine && ! PhotonNetwork.offlineMode)
      photonView.RPC("UpdateArmorPointsRPC", PhotonTargets.AllBuffered, newArmorPoints, toShowHUD);
    else 
      UpdateArmorPointsRPC(newArmorPoints, toShowHUD);
  }
  
  [RPC]
  public void UpdateArmorPointsRPC(int armorPoints, bool showHUD)
  {
    if (inArmorPoints == armorPoints)
      return;

    int delta = armorPoints - inArmorPoints;
    // Armor shows only losses, and only when showHUD is set.
    if (showHUD && delta < 0)
      ShowHealthChangeHUD(delta, showHUD);
    
    inArmorPoints = armorPoints;
  }

  void UpdateHitPoints(int hitPoints, bool showHUD)
  {
    if (photonView.isMine && !PhotonNetwork.offlineMode)
      photonView.RPC("UpdateHitPointsRPC", PhotonTargets.AllBuffered, hitPoints, maxHitPoints, showHUD);
    else
      UpdateHitPointsRPC(hitPoints, maxHitPoints, showHUD);
  }

  [RPC]
  public void UpdateHitPointsRPC(int hitPoints, int maxHitPoints, bool showHUD)
  {
    // Stored before the equality check, so a resend with the same HP still updates the maximum.
    this.maxHitPoints = maxHitPoints;

    if (inHitPoints == hitPoints)
      return;

    int delta = hitPoints - inHitPoints;

    if (delta != 0 )
    {
      ShowHealthChangeHUD(delta, showHUD);
    }

    inHitPoints = hitPoints;

    if (typeExpBar == ExpTableType.Pet && photonView.isMine && petInfo.indicatorHP != null && gameUnit.parentGameUnit != null && !gameUnit.parentGameUnit.characterMotor.isBot)
    {
      // The pet's HP fraction fills the indicator, for example 30 of 120 gives 0.25.
      petInfo.indicatorHP.fillAmount = inHitPoints / (1.0f * maxHitPoints);
    }

    if (inHitPoints <= 0)
    {
      // Runs on every client that receives the RPC, but only the owner credits the kill.
      OnDead();

      if (gameUnit != null && gameUnit.parentGameUnit != null && gameUnit.parentGameUnit.gameUnitInfo != null && gameUnit.parentGameUnit.gameUnitInfo.lastDied == photonView.viewID)
      {
        // If the parent's last attacker was this unit, clear it so the parent's own death credits
        // nobody for it.
        gameUnit.parentGameUnit.gameUnitInfo.lastDied = 0;
      }
    }
  }
  #endregion

  #region Death

  public void OnDead()
  {
    if (gameUnit.characterMotor != null && !gameUnit.characterMotor.isBot )
    {
      GameWindow.Instance.lastPetIdx = -1;
    }
    
    // Resolves the attacker's view to a unit and sends UpKillCount to that view's owner, so the
    // count is raised where it is owned.
    if (photonView.isMine && lastDied > 0)
    {
      PhotonView opponentView = PhotonView.Find(lastDied);
      
      if (opponentView != null)
      {
        GameUnit opponentUnit = FindParentByPhotonView(opponentView);
        
        if (opponentUnit != null)
        {

          if ( ! PhotonNetwork.offlineMode )
            opponentUnit.photonView.RPC("UpKillCount", opponentUnit.photonView.owner);
          else
            opponentUnit.gameUnitInfo.UpKillCount();
        }
      }  
    }
  }

  /// <summary>
  /// Checks GameController's player fields first, then the enemy pet and enemy player lists. A list
  /// match that has a parent returns the parent, so a pet's kill goes to its owner. Returns null
  /// when nothing matches.
  /// </summary>
  GameUnit FindParentByPhotonView(PhotonView pView)
  {
    if (GameController.ourGameUnitPlayer != null && GameController.ourGameUnitPlayer.photonView == pView)
    {
      return GameController.ourGameUnitPlayer;
    }
    if (GameController.anotherGameUnitPlayer != null && GameController.anotherGameUnitPlayer.photonView == pView)
    {
      return GameController.ourGameUnitPlayer;
    }
    
    if (GameController.enemyGameUnitPokemonList != null)
    {
      foreach (var child in GameController.enemyGameUnitPokemonList)
      {
        if (child.photonView == pView)
        {
          return child.parentGameUnit != null ? child.parentGameUnit : child;
        }
      }
    }
    
    if (GameController.enemyGameUnitPlayerList != null)
    {
      foreach (var enemy in GameController.enemyGameUnitPlayerList)
      {
        if (enemy.photonView == pView)
        {
          return enemy.parentGameUnit != null ? enemy.parentGameUnit : enemy;
        }
      }
    }
    
    
    
    return null;
  }
  #endregion
  
  #region KillCount

  public int killCount
  {
    get
    {
      return inKillCount;
    }
    set
    {
      // The owner pushes the new count to the others, buffered, and a non-bot player's count also
      // updates the kill label.
      inKillCount = value;
      
      if (photonView.isMine)
      {
        if ( ! PhotonNetwork.offlineMode)
          gameUnit.photonView.RPC("UpKillCountOtherPlayer", PhotonTargets.OthersBuffered, inKillCount);
        else
          UpKillCountOtherPlayer(inKillCount);
      }
      
      if (typeExpBar == ExpTableType.Player && photonView.isMine && !gameUnit.characterMotor.isBot)
      {
        if (GameWindow.Instance != null)
        {
          GameWindow.Instance.lbCountOurKill.text = inKillCount.ToString();
        }
      }
    }
  }

[RPC]
    private void UpKillCountOtherPlayer(int count)
    {
      inKillCount = count;
    }

    [RPC]
    private void UpKillCount()
    {
      // Goes through the setter, so propagation and the label update happen on the owner.
      killCount++;
    }
#endregion
}


	#region Modificator State

	[System.Serializable]
	public class ModificatorState
	{
		public ModificatorTypes modificatorType;
		public float timer;
		public float value;
		public float startTime;
		public int level;
		
		public ModificatorState(ModificatorTypes _modificatorType, float _timer, float _value, int _level)
		{
			modificatorType = _modificatorType;
			timer = _timer;
			value = _value;
			level = _level;

			startTime = _timer;

		  // Invisibility plays the respawn effect at the local player's position on start and on
		  // completion, which requires ourGameUnitPlayer.
		  if (modificatorType == ModificatorTypes.Invisibility)
				ManagerFX.instance.PlayEffect(EffectTypes.Respawn, GameController.ourGameUnitPlayer.gameObject.transform.position);
		}
		
		public void Update()
		{
			timer -= Time.deltaTime;
		}
		
		public void OnComplete()
		{
		  if (modificatorType == ModificatorTypes.Invisibility)
				ManagerFX.instance.PlayEffect(EffectTypes.Respawn, GameController.ourGameUnitPlayer.gameObject.transform.position);
		}
	}

	#endregion

	#region Modificator State Machine

	[System.Serializable]
	public class ModificatorStateMachine
	{
		public List<ModificatorState> _modificatorStateList = new List<ModificatorState>();
		
		public ModificatorStateMachine()
		{

		}
		
		/// <summary>
		/// Keeps at most one entry per type. Adding an existing type restarts its timer but keeps
		/// the old value and level.
		/// </summary>
		public void AddModificator(ModificatorTypes _modificatorType, float _timer, float _value, int _level)
		{
			if (_modificatorStateList == null)
				_modificatorStateList = new List<ModificatorState>();
			
			ModificatorState task = null;
			
			for (int i = 0; i < _modificatorStateList.Count; i ++)
			{
				if (_modificatorStateList[i].modificatorType == _modificatorType)
				{
					task = _modificatorStateList[i];
					break;
				}
			}
			
			if (task == null)
			{
				_modificatorStateList.Add(new ModificatorState(_modificatorType, _timer, _value, _level));
			}
			else
			{
				task.timer = _timer;
				task.startTime = _timer;
			}
		}

		public void Update()
		{
			if (_modificatorStateList == null )
				return;

			for (int i = 0; i < _modificatorStateList.Count; i ++)
			{
				_modificatorStateList[i].Update();
				
				if (_modificatorStateList[i].timer <= 0)
				{
					_modificatorStateList[i].OnComplete();
					// The index steps back so the entry shifted into this slot is not skipped.
					_modificatorStateList.RemoveAt(i);
					--i;
				}
			}
		}

		/// <summary>
		/// Sums IncreaseDamage values and subtracts DecreaseDamage values. For example, +0.2 and
		/// -0.05 give 0.15.
		/// </summary>
		public float GetIncreaseDamage()
		{
			float modificator = 0.0f;

			if (_modificatorStateList == null)
				return modificator;

			for (int i = 0; i < _modificatorStateList.Count; i ++)
			{
				if (_modificatorStateList[i].modificatorType != ModificatorTypes.IncreaseDamage && 
						_modificatorStateList[i].modificatorType != ModificatorTypes.DecreaseDamage)
					continue;

				modificator += (_modificatorStateList[i].value * (_modificatorStateList[i].modificatorType == ModificatorTypes.DecreaseDamage? -1 : 1));
			}

			return modificator;
		}

		/// <summary>
		/// Remaining time of the first Invisibility entry, or 0 if there is none.
		/// </summary>
		public float GetInvisibility()
		{
			float modificator = 0.0f;

			if (_modificatorStateList == null)
				return modificator;
			
			for (int i = 0; i < _modificatorStateList.Count; i ++)
			{
				if (_modificatorStateList[i].modificatorType != ModificatorTypes.Invisibility)
					continue;
				
				modificator = _modificatorStateList[i].timer;

				break;
			}
			
			return modificator;
		}

		/// <summary>
		/// Fraction of the duration left, from 1 down to 0. For example, 3 s left of 10 gives 0.3.
		/// An absent type gives 0/1, which is 0.
		/// </summary>
		public float GetVisibilityPercent(ModificatorTypes _modificatorTypes)
		{
			float modificator = 0.0f;

			float startTime = 1.0f;
			
			if (_modificatorStateList == null)
				return modificator;
			
			for (int i = 0; i < _modificatorStateList.Count; i ++)
			{
				if (_modificatorStateList[i].modificatorType != _modificatorTypes)
					continue;
				
				modificator = _modificatorStateList[i].timer;

				startTime = _modificatorStateList[i].startTime;

				break;
			}
			
			return modificator/startTime;
		}
	}
	#endregion
