using UnityEngine;

/// <summary>
/// The brain of a mob or pet; MeleeMOBAI and RangeMOBAI decide how it fights. Only the owner of
/// the unit runs it. A pet (one with a master: _mainPlayer or the motor's masterGameUnit) follows
/// its master, defends him and itself against attackers within forcedProgressRadius, and in
/// offensive mode fights the target its master gave (SetTarget). A wild mob walks its waypoints,
/// attacks whoever hurt it, and, when isAgressive, anyone who comes within agroDistance. While it
/// has a living target the fighting subclass's UpdateOffensiveMode runs, otherwise
/// UpdateDefensiveMode. A captured mob (pixel cube) stands still.
/// </summary>
public abstract class BaseMOBAI : MonoBehaviour
{
	public BaseMOBMotor MovementController;
	public GameUnitInfo baseMOBInfo;
	public CharacterMotor _mainPlayer;

	// The unit under attack and its object; OldTargetGameUnit is the one to go back to after it.
	public GameUnit instTarget;
	public GameObject myTarget;
	public GameUnit OldTargetGameUnit;

	// Set by the master: offensive (attack the given target) or defensive (follow and defend).
	public bool isOffensive;
	// Squared distance from the master within which a pet fights; farther away it comes back.
	public float forcedProgressRadius = 400f;
	// A pet stays about this far from its master.
	public float followDistance = 2.5f;

	public float attackDist = 3f;
	public float attack_distance_pow;
	public float distance_to_target_pow;
	public bool mob_near_friends;

	// Wild mobs.
	public Transform[] wayPonits;
	public bool isAgressive;
	public float agroDistance = 10f;
	public float distanceToDestinationDefault = 1f;

	public bool isStunned;
	private bool captured;
	private bool wasOffensive;
	private int currentWayPoint;

	protected virtual void Start()
	{
		if (MovementController == null)
		{
			MovementController = GetComponent<BaseMOBMotor>();
		}
		if (baseMOBInfo == null)
		{
			baseMOBInfo = GetComponent<GameUnitInfo>();
		}
		attack_distance_pow = attackDist * attackDist;
	}

	protected virtual void Update()
	{
		if (MainMenuController.instance != null || MovementController == null || baseMOBInfo == null)
		{
			return;
		}
		if (!PhotonNetwork.offlineMode && !MovementController.photonView.isMine)
		{
			return;
		}
		if (captured || baseMOBInfo.hitPoints <= 0)
		{
			return;
		}
		// Turning defensive drops the target the master gave.
		if (wasOffensive && !isOffensive)
		{
			OldTargetGameUnit = null;
			SetTarget(null);
		}
		wasOffensive = isOffensive;
		attack_distance_pow = attackDist * attackDist;

		GameUnit master = GetMaster();
		if (master != null && master.gameObject != null && (transform.position - master.gameObject.transform.position).sqrMagnitude > forcedProgressRadius)
		{
			// Too far from the master: the fight is dropped and the pet comes back.
			OldTargetGameUnit = null;
			SetTarget(null);
		}
		else
		{
			SelectTarget(master != null ? forcedProgressRadius : agroDistance * agroDistance, transform.position);
		}

		if (instTarget != null && !IsAlive(instTarget) && OldTargetGameUnit == null)
		{
			SetTarget(null);
		}
		if (isOffensive || instTarget != null)
		{
			UpdateOffensiveMode();
		}
		else
		{
			UpdateDefensiveMode();
		}
	}

	/// <summary>
	/// Fights instTarget; the subclasses say how.
	/// </summary>
	protected virtual void UpdateOffensiveMode(bool force = false)
	{
		if (instTarget == null || !IsAlive(instTarget))
		{
			if (!force)
			{
				UpdateDefensiveMode(true);
			}
			return;
		}
		distance_to_target_pow = (myTarget.transform.position - transform.position).sqrMagnitude;
		if (distance_to_target_pow > attack_distance_pow)
		{
			MovementController.destinationPoint = myTarget.transform.position;
		}
		else
		{
			LookAtOffensiveTarget();
			MovementController.Attack(instTarget);
		}
	}

	/// <summary>
	/// No target: a pet follows its master, a wild mob looks for trouble and walks its path.
	/// (force: called from UpdateOffensiveMode, so offensive mode is not called back.)
	/// </summary>
	protected virtual void UpdateDefensiveMode(bool force = false)
	{
		GameUnit master = GetMaster();
		if (master != null)
		{
			FollowMaster(master);
			return;
		}
		CheckAgressive();
		CheckForDamage();
		if (instTarget == null)
		{
			MoveByPath();
		}
		else if (!force)
		{
			UpdateOffensiveMode(true);
		}
	}

	/// <summary>
	/// A pet without a living target takes on whoever hurt it or its master, if that unit is
	/// within distancePow (squared) of selfPosition. Wild mobs choose in UpdateDefensiveMode.
	/// </summary>
	protected virtual void SelectTarget(float distancePow, Vector3 selfPosition)
	{
		GameUnit master = GetMaster();
		if (master == null || (instTarget != null && IsAlive(instTarget)))
		{
			return;
		}
		GameUnit attacker = FindAttacker(baseMOBInfo);
		if (attacker == null)
		{
			attacker = FindAttacker(master.gameUnitInfo);
		}
		if (attacker != null && (attacker.gameObject.transform.position - selfPosition).sqrMagnitude <= distancePow)
		{
			SetTarget(attacker);
		}
	}

	public void SetTarget(GameUnit target)
	{
		instTarget = target;
		myTarget = target != null ? target.gameObject : null;
	}

	/// <summary>
	/// A player target defended by his pet: the pet, when it is nearer, is fought first and the
	/// player is kept to go back to.
	/// </summary>
	protected void FindDefencePet()
	{
		if (instTarget == null || instTarget.gameUnitType != GameUnitType.Player)
		{
			return;
		}
		GameUnit pet = instTarget.childGameUnit;
		if (pet == null || pet.gameObject == null || !IsEnemy(pet))
		{
			return;
		}
		float toPlayer = (instTarget.gameObject.transform.position - transform.position).sqrMagnitude;
		float toPet = (pet.gameObject.transform.position - transform.position).sqrMagnitude;
		if (toPet < toPlayer)
		{
			OldTargetGameUnit = instTarget;
			SetTarget(pet);
		}
	}

	protected void LookAtOffensiveTarget()
	{
		if (myTarget != null)
		{
			MovementController.LookAt(myTarget);
		}
	}

	/// <summary>
	/// True when nothing on GameController's mob ray layers stands between this mob and its
	/// target (distancePow: the squared distance to it).
	/// </summary>
	protected bool IsTargetVisible(float distancePow)
	{
		if (myTarget == null)
		{
			return false;
		}
		Vector3 origin = transform.position + Vector3.up;
		Vector3 direction = myTarget.transform.position + Vector3.up - origin;
		int layers = GameController.instance != null ? (int)GameController.instance.LayerCastForMOBAI : Physics.DefaultRaycastLayers;
		RaycastHit[] hits = Physics.RaycastAll(origin, direction, Mathf.Sqrt(distancePow), layers);
		for (int i = 0; i < hits.Length; i++)
		{
			Transform hitTransform = hits[i].collider.transform;
			// The mob's own colliders do not block its view.
			if (hitTransform.IsChildOf(transform))
			{
				continue;
			}
			return hitTransform.IsChildOf(myTarget.transform);
		}
		return true;
	}

	/// <summary>
	/// An aggressive mob without a target takes the nearest enemy within agroDistance.
	/// </summary>
	protected void CheckAgressive()
	{
		if (!isAgressive || (instTarget != null && IsAlive(instTarget)))
		{
			return;
		}
		GameUnit nearest = null;
		float nearestPow = agroDistance * agroDistance;
		FindNearest(GameController.ourGameUnitPlayer, ref nearest, ref nearestPow);
		FindNearest(GameController.anotherGameUnitPlayer, ref nearest, ref nearestPow);
		FindNearest(GameController.enemyGameUnitPlayerList, ref nearest, ref nearestPow);
		FindNearest(GameController.enemyGameUnitPokemonList, ref nearest, ref nearestPow);
		if (nearest != null)
		{
			SetTarget(nearest);
		}
	}

	/// <summary>
	/// A mob without a target turns on the last unit that hurt it.
	/// </summary>
	protected void CheckForDamage()
	{
		if (instTarget != null && IsAlive(instTarget))
		{
			return;
		}
		GameUnit attacker = FindAttacker(baseMOBInfo);
		if (attacker != null)
		{
			SetTarget(attacker);
		}
	}

	/// <summary>
	/// Walks the waypoints in a loop; with none the mob stays where it is.
	/// </summary>
	protected void MoveByPath()
	{
		if (wayPonits == null || wayPonits.Length == 0)
		{
			return;
		}
		if (currentWayPoint >= wayPonits.Length)
		{
			currentWayPoint = 0;
		}
		Transform point = wayPonits[currentWayPoint];
		if (point == null)
		{
			currentWayPoint++;
			return;
		}
		Vector3 toPoint = point.position - transform.position;
		toPoint.y = 0f;
		if (toPoint.sqrMagnitude <= distanceToDestinationDefault * distanceToDestinationDefault)
		{
			currentWayPoint++;
			return;
		}
		MovementController.destinationPoint = point.position;
	}

	public bool isStuned()
	{
		return isStunned;
	}

	public bool isCaptured()
	{
		return captured;
	}

	/// <summary>
	/// Caught by a pixel cube: the mob stops where it is and fights no more.
	/// </summary>
	public void CaptureByPixelcube()
	{
		captured = true;
		OldTargetGameUnit = null;
		SetTarget(null);
		MovementController.destinationPoint = transform.position;
		if (MovementController.navMeshAgent != null)
		{
			MovementController.navMeshAgent.Stop();
		}
	}

	/// <summary>
	/// The unit died (BaseMOBMotor): it lets go of its targets.
	/// </summary>
	public virtual void Death()
	{
		isOffensive = false;
		OldTargetGameUnit = null;
		SetTarget(null);
	}

	/// <summary>
	/// Takes the nearest living pet (ours or another's) that is an enemy.
	/// </summary>
	protected void SelectFromAllPokemons()
	{
		GameUnit nearest = null;
		float nearestPow = float.MaxValue;
		FindNearest(GameController.anotherGameUnitPlayer, ref nearest, ref nearestPow);
		FindNearest(GameController.enemyGameUnitPokemonList, ref nearest, ref nearestPow);
		if (nearest != null)
		{
			SetTarget(nearest);
		}
	}

	/// <summary>
	/// Takes the nearest living player (ours or another, bots included) that is an enemy.
	/// </summary>
	protected void SelectFromAllPlayers()
	{
		GameUnit nearest = null;
		float nearestPow = float.MaxValue;
		FindNearest(GameController.ourGameUnitPlayer, ref nearest, ref nearestPow);
		FindNearest(GameController.enemyGameUnitPlayerList, ref nearest, ref nearestPow);
		if (nearest != null)
		{
			SetTarget(nearest);
		}
	}

	void FollowMaster(GameUnit master)
	{
		if (master.gameObject == null)
		{
			return;
		}
		Vector3 masterPosition = master.gameObject.transform.position;
		Vector3 fromMaster = transform.position - masterPosition;
		fromMaster.y = 0f;
		if (fromMaster.sqrMagnitude > followDistance * followDistance)
		{
			MovementController.destinationPoint = masterPosition + fromMaster.normalized * followDistance;
		}
	}

	GameUnit GetMaster()
	{
		if (_mainPlayer != null && _mainPlayer.gameUnitInfo != null && _mainPlayer.gameUnitInfo.gameUnit != null)
		{
			return _mainPlayer.gameUnitInfo.gameUnit;
		}
		if (MovementController != null && MovementController.masterGameUnit != null && MovementController.masterGameUnit.gameObject != null)
		{
			return MovementController.masterGameUnit;
		}
		if (baseMOBInfo != null && baseMOBInfo.gameUnit != null)
		{
			return baseMOBInfo.gameUnit.parentGameUnit;
		}
		return null;
	}

	/// <summary>
	/// The living enemy unit that last hurt the given unit, or null.
	/// </summary>
	GameUnit FindAttacker(GameUnitInfo victim)
	{
		if (victim == null || victim.lastDied == 0)
		{
			return null;
		}
		PhotonView attackerView = PhotonView.Find(victim.lastDied);
		if (attackerView == null)
		{
			return null;
		}
		GameUnitInfo attackerInfo = attackerView.GetComponent<GameUnitInfo>();
		if (attackerInfo == null || !IsEnemy(attackerInfo.gameUnit))
		{
			return null;
		}
		return attackerInfo.gameUnit;
	}

	void FindNearest(System.Collections.Generic.List<GameUnit> units, ref GameUnit nearest, ref float nearestPow)
	{
		if (units == null)
		{
			return;
		}
		for (int i = 0; i < units.Count; i++)
		{
			FindNearest(units[i], ref nearest, ref nearestPow);
		}
	}

	void FindNearest(GameUnit unit, ref GameUnit nearest, ref float nearestPow)
	{
		if (!IsEnemy(unit))
		{
			return;
		}
		float pow = (unit.gameObject.transform.position - transform.position).sqrMagnitude;
		if (pow <= nearestPow)
		{
			nearestPow = pow;
			nearest = unit;
		}
	}

	static bool IsAlive(GameUnit unit)
	{
		return unit != null && unit.gameObject != null && unit.gameUnitInfo != null && unit.gameUnitInfo.hitPoints > 0 && unit.gameUnitInfo.isVisible;
	}

	/// <summary>
	/// A living, visible unit that is not this one, not its master and not the master's; a wild
	/// mob's enemies are players and their pets.
	/// </summary>
	bool IsEnemy(GameUnit unit)
	{
		if (!IsAlive(unit) || unit.gameObject == gameObject)
		{
			return false;
		}
		GameUnit master = GetMaster();
		if (master != null)
		{
			return unit != master && unit.parentGameUnit != master;
		}
		return unit.gameUnitType == GameUnitType.Player || unit.parentGameUnit != null;
	}
}
