/*
 * Ranged boss bound to a spawner. It stuns itself for 17 seconds whenever its hit points drop to
 * 20% of maximum, regenerates outside the tutorial, and drops its targets after spending more than
 * spawnTimeMax seconds outside the spawner's control radius. Update runs the stun logic first and
 * lets the inherited AI run only when no stun time remains. On death it adds coins, experience and
 * keys to its loot and drops that loot, provided the killer, or the killer's parent unit, has a
 * loot controller.
 */
using UnityEngine;

public class PrimeBossMOBAI : RangeMOBAI
{
	public MobSpawner myMobSpawner;

	public int XP_forKill;

	public int coins_forKill;

	public int keyCount;

	public float spawnTimeMax;

	private float spawnTimeCounter;

	private float LastlifeAdd;

	private float stunTime;

	private int regenHP;

	private int stunParticle;

	protected override void Start()
	{
		base.Start();
		// Starting stunned lets the first Update clear the flag through the normal path while hit
		// points are above 20%.
		isStunned = true;
	}

	protected override void Update()
	{
		if (stunTime <= 0f && isStunned && baseMOBInfo.hitPoints > baseMOBInfo.maxHitPoints * 0.2f)
		{
			isStunned = false;
			StopStunEffect();
		}
		if (!isStunned && baseMOBInfo.hitPoints <= baseMOBInfo.maxHitPoints * 0.2f)
		{
			isStunned = true;
			// Each stun lasts 17 seconds; in the tutorial the stun is renewed when one second is
			// left, so the boss stays stunned there.
			stunTime = 17f;
			if (baseMOBInfo.gameUnit.navMeshAgent != null)
			{
				baseMOBInfo.gameUnit.navMeshAgent.Stop();
			}
			Vector3 position = base.transform.position + Vector3.up * MovementController.positionWeapon.transform.localPosition.y;
			stunParticle = ManagerFX.instance.PlayEffect(EffectTypes.Stun, position, Vector3.zero, 0f);
		}
		if (!GamePvETutorialController.isStartedTutorial)
		{
			LifeUpdate();
		}
		if (stunTime > 0f)
		{
			stunTime -= Time.deltaTime;
			if (GamePvETutorialController.isStartedTutorial && stunTime <= 1f)
			{
				stunTime = 17f;
				ManagerFX.instance.StopEffect(stunParticle);
				Vector3 position = base.transform.position + Vector3.up * MovementController.positionWeapon.transform.localPosition.y;
				stunParticle = ManagerFX.instance.PlayEffect(EffectTypes.Stun, position, Vector3.zero, 0f);
			}
		}
		else
		{
			// The leash timer and the base AI run only while no stun time remains.
			CheckControlZone();
			base.Update();
		}
	}

	private void OnDestroy()
	{
		StopStunEffect();
	}

	private void StopStunEffect()
	{
		if (stunParticle >= 0)
		{
			ManagerFX.instance.StopEffect(stunParticle);
			stunParticle = -1;
		}
	}

	private void LifeUpdate()
	{
		// Adds regenHP every five seconds while the boss is alive and below full health.
		if (!(Time.time - LastlifeAdd < 5f) && baseMOBInfo.hitPoints != 0 && baseMOBInfo.hitPoints != baseMOBInfo.maxHitPoints)
		{
			LastlifeAdd = Time.time;
			if (regenHP == 0)
			{
				// Regen is set once: 1% of maximum, at least 2, rounded; a maximum of 1000 gives
				// 10 and a maximum of 150 gives 2.
				regenHP = Mathf.RoundToInt(Mathf.Max(2f, baseMOBInfo.maxHitPoints * 0.01f));
			}
			baseMOBInfo.hitPoints += regenHP;
		}
		else if (baseMOBInfo.hitPoints == 0)
		{
			StopStunEffect();
		}
	}

	public override void Death()
	{
		base.Death();
		if (baseMOBInfo.lastDied == 0)
		{
			return;
		}
		// lastDied is looked up as a PhotonView id; a value of 0 skips the rewards.
		PhotonView killerView = PhotonView.Find(baseMOBInfo.lastDied);
		if (killerView == null)
		{
			return;
		}
		GameUnitInfo killer = killerView.GetComponent<GameUnitInfo>();
		if (killer == null)
		{
			return;
		}
		// Credit passes to the killer's parent unit when it has one.
		if (killer.gameUnit.parentGameUnit != null)
		{
			killer = killer.gameUnit.parentGameUnit.gameUnitInfo;
		}
		if (killer != null && killer.gameUnit.lootController != null)
		{
			if (coins_forKill > 0)
			{
				baseMOBInfo.gameUnit.lootController.AddCoins(coins_forKill);
				baseMOBInfo.gameUnit.lootController.DropLoot(isNotify: false, base.transform.position, baseMOBInfo.gameUnit.lootController.container.GetData());
			}
			if (XP_forKill > 0)
			{
				baseMOBInfo.gameUnit.lootController.AddExp(XP_forKill);
				baseMOBInfo.gameUnit.lootController.DropLoot(isNotify: false, base.transform.position, baseMOBInfo.gameUnit.lootController.container.GetData());
			}
			if (keyCount > 0)
			{
				baseMOBInfo.gameUnit.lootController.AddCristals(keyCount);
				baseMOBInfo.gameUnit.lootController.DropLoot(isNotify: false, base.transform.position, baseMOBInfo.gameUnit.lootController.container.GetData());
			}
		}
	}

	protected override void UpdateOffensiveMode(bool force = false)
	{
		if (spawnTimeCounter <= spawnTimeMax)
		{
			base.UpdateOffensiveMode(force);
			return;
		}
		// Past the leash time the boss forgets both its current and its remembered targets.
		OldTargetGameUnit = null;
		SetTarget(null);
	}

	protected override void UpdateDefensiveMode(bool force = false)
	{
		if (spawnTimeCounter <= spawnTimeMax)
		{
			CheckAgressive();
			CheckForDamage();
		}
		else
		{
			OldTargetGameUnit = null;
			SetTarget(null);
		}
		MoveByPath();
		if (instTarget != null && instTarget.parentGameUnit != null && instTarget.parentGameUnit.gameUnitInfo != null && instTarget.parentGameUnit.gameUnitInfo.hitPoints > 0)
		{
			// Remembers the target's living parent so that offensive mode can fall back to it.
			OldTargetGameUnit = instTarget.parentGameUnit;
		}
	}

	private void CheckControlZone()
	{
		if ((base.transform.position - myMobSpawner.transform.position).sqrMagnitude <= myMobSpawner.squaredControlRadius)
		{
			spawnTimeCounter = 0f;
		}
		else
		{
			spawnTimeCounter += Time.deltaTime;
		}
	}
}
