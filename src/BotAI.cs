/*
 * Drives a computer-controlled character as a three-state machine: find the nearest living,
 * visible unit, walk toward it on the navmesh, then shoot once it is in range and a ray cast to it
 * succeeds. Start removes the component unless bots are enabled and the motor is flagged as a bot,
 * then equips a random weapon and picks a random pet. Each frame, Update first re-rolls that
 * loadout when hit points climb back from zero, then runs the handler for the current mode. The
 * pet is summoned at most once per loadout and is then sent after the current target, no more than
 * once every 15 seconds.
 */
using UnityEngine;

public class BotAI : Photon.MonoBehaviour
{
	public CharacterMotor characterMotor;
	public GameUnitInfo gameUnitInfo;
	public NavMeshAgent navMeshAgent;
	public WeaponPlayer weaponPlayer;
	
	BotAIModes mode = BotAIModes.LookingForTarget;
	GameUnit target;
	/// <summary>
	/// Shared by two timers: the 2-second repath interval while moving and the 30-second attack
	/// timeout, which counts from the moment attack mode began.
	/// </summary>
	float lastMoveTime;
	float lastFireTime;
	PetInfo petInfo;
	/// <summary>
	/// Hit points seen on the previous frame, used to detect a respawn.
	/// </summary>
	int lastHealth;
	int summonsLeft;
	float lastPetCommandTime;

	void Start() {
		if (!RoomData.botsEnabled || !characterMotor.isBot) {
			Destroy (this);
			return;
		}
		SelectRandomPetAndWeapon ();
		mode = BotAIModes.LookingForTarget;
		lastHealth = gameUnitInfo.hitPoints;
		lastPetCommandTime = Time.time;
	}

	void SelectRandomPetAndWeapon() {
		int idInShop = Random.Range (0, ShopPreloader.primaryItems.Count);
		// Tries the item id under each of the first three ShopItemTypes values in turn and stops
		// at the first that leaves a current weapon equipped.
		for (int i=0; i < 3; i++) {
			weaponPlayer.CreateWeapon(ShopPreloader.primaryItems[idInShop].idItem, (ShopItemTypes)i);
			if (characterMotor.curWeaponPlayer != null) {
				break;
			}
		}
		if (characterMotor.curWeaponPlayer == null) {
			Debug.LogError("Weapon problem=" + ShopPreloader.primaryItems[idInShop]);
		}

		// == Pet ==
		petInfo = null;
		summonsLeft = 1;
		idInShop = Random.Range (0, ShopPreloader.petItems.Count);
		// The pet is looked up by prefab name plus "(Clone)", the name Unity gives instantiated
		// copies.
		petInfo = PetManager.Instance.GetPetInfoByName (ShopPreloader.PrefabNames[ShopPreloader.petItems[idInShop].idItem] +"(Clone)");
	}

	void OnDestroy() {
		Destroy (navMeshAgent);
	}

	void Update() {
		if (!RoomData.botsEnabled) {
			return;
		}
		if (GameController.instance != null && GameController.instance.isFinishGame) {
			return;
		}
		CheckForPetChange ();
		switch (mode) {
		case BotAIModes.LookingForTarget:
			LookingForTarget ();
			break;
		case BotAIModes.MovingToTarget:
			MovingToTarget ();
			break;
		case BotAIModes.AttackingTarget:
			AttackingTarget ();
			break;
		}
	}

	void CheckForPetChange() {
		// A change from 0 to, say, 100 means the bot came back to life, so it gets a new weapon
		// and pet and its one summon is restored.
		if(lastHealth == 0 && gameUnitInfo.hitPoints > 0) {
			SelectRandomPetAndWeapon();
		}
		lastHealth = gameUnitInfo.hitPoints;
	}

	void CheckForPetState() {
		if (target == null) {
			return;
		}
		// With no live pet, spend the summon if one is left; otherwise point the existing pet at
		// the target.
		if (characterMotor.gameUnitInfo.gameUnit.childGameUnit == null || characterMotor.gameUnitInfo.gameUnit.childGameUnit.gameObject == null) {
			if (summonsLeft > 0) {
				PetManager.Instance.StartSummon (petInfo, characterMotor);
				summonsLeft--;
			}
		} else {
			SendPetToAttack();
		}
	}

	void SendPetToAttack() {
		if (target == null || target.gameUnitInfo.hitPoints == 0) {
			return;
		}
		// The pet is re-aimed only when it is chasing something else and 15 seconds have passed;
		// since Start sets the timestamp, no command goes out in the first 15 seconds.
		if (characterMotor.gameUnitInfo.gameUnit.childGameUnit.baseMOBAI.myTarget != target.gameObject && (lastPetCommandTime+15.0f) < Time.time) {
			lastPetCommandTime = Time.time;
			characterMotor.gameUnitInfo.gameUnit.childGameUnit.baseMOBAI.SetTarget(target);
		}
	}

	void LookingForTarget() {
		if (gameUnitInfo.hitPoints == 0) {
			return;
		}
		int countTarget = 0;
		if (GameController.ourGameUnitPlayer != null) {
			countTarget ++;
		}
		if(GameController.enemyGameUnitPlayerList != null) {
			countTarget += GameController.enemyGameUnitPlayerList.Count;
		}
		if (countTarget == 0) {
			return;
		}
		// One slot per enemy, plus one when the player unit exists.
		GameUnit[] unitsAI = new GameUnit[countTarget];
		if(GameController.enemyGameUnitPlayerList != null) {
			for (int i = 0; i < GameController.enemyGameUnitPlayerList.Count; i++) {
				unitsAI[i] = GameController.enemyGameUnitPlayerList[i];
			}
		}
		if (GameController.ourGameUnitPlayer != null) {
			// The single unit from GameController.ourGameUnitPlayer takes the last slot, after every entry of enemyGameUnitPlayerList,
			// which is why the count was raised by one for it.
			unitsAI[unitsAI.Length - 1] = GameController.ourGameUnitPlayer;
		}
		
		target = null;
		// Acts as a cut-off: units whose squared distance reaches 1,000,000, meaning 1000 units or
		// more away, are never chosen.
		float dist = 1000000.0f;
		for (int i = 0; i < unitsAI.Length; i++) {
			float length = (unitsAI[i].gameObject.transform.position - transform.position).sqrMagnitude;
			// Skips the bot's own unit, dead units and invisible units.
			if ( length < dist && unitsAI[i] != gameUnitInfo.gameUnit && unitsAI[i].gameUnitInfo.hitPoints > 0 && unitsAI[i].gameUnitInfo.isVisible) {
				dist = length;
				target = unitsAI[i];
			}
		}
		if (target != null) {
			mode = BotAIModes.MovingToTarget;
		}
	}
	
	void MovingToTarget() {
		if (target == null || target.gameObject == null || target.gameUnitInfo.hitPoints == 0 || !target.gameUnitInfo.isVisible) {
			mode = BotAIModes.LookingForTarget;
			target = null;
			return;
		}
		if (gameUnitInfo.hitPoints == 0) {
			navMeshAgent.Stop();
			return;
		}
		float dist = (target.gameObject.transform.position - transform.position).sqrMagnitude;
		// Both sides are squared, so the range check needs no square root. A rangeProjectile of 20 allows up to
		// 400.
		if (dist <= characterMotor.curWeaponPlayer.rangeProjectile * characterMotor.curWeaponPlayer.rangeProjectile && characterMotor.IsRayCast(target.gameObject, dist + 1.0f)) {
			mode = BotAIModes.AttackingTarget;
			lastMoveTime = Time.time;
			navMeshAgent.Stop();
		} else {
			// The destination is refreshed at most every 2 seconds, and the pet check runs on the
			// same schedule.
			if (lastMoveTime+2.0f <= Time.time) {
				lastMoveTime = Time.time;
				navMeshAgent.SetDestination(target.gameObject.transform.position);
				CheckForPetState();
			}
		}
	}
	
	void AttackingTarget() {
		// After 30 seconds the bot drops the target and searches again, even if the target is
		// still valid.
		if (lastMoveTime+30.0f < Time.time || target == null || target.gameObject == null || target.gameUnitInfo.hitPoints == 0 || !target.gameUnitInfo.isVisible) {
			mode = BotAIModes.LookingForTarget;
			target = null;
			return;
		}
		
		if (gameUnitInfo.hitPoints == 0) {
			mode = BotAIModes.LookingForTarget;
			return;
		}

		float dist = (target.gameObject.transform.position - transform.position).sqrMagnitude;
		// Leaving range or losing line of sight returns to moving but keeps the same target.
		if (dist > characterMotor.curWeaponPlayer.rangeProjectile * characterMotor.curWeaponPlayer.rangeProjectile || !characterMotor.IsRayCast(target.gameObject, dist + 1.0f)) {
			mode = BotAIModes.MovingToTarget;
			return;
		}

		CheckForPetState();
		// Fires at one third of the weapon's rate. A cooldown of 0.5 gives one shot every 1.5 seconds.
		if ((lastFireTime + characterMotor.curWeaponPlayer.cooldown * 3.0f) <= Time.time) {
			lastFireTime = Time.time;
			characterMotor.LookAt(target.gameObject.transform.position);
			characterMotor.TargetGameUnit = target;
			characterMotor.Fire ();
		}
	}
}
