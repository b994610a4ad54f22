/*
 * Ranged offensive behaviour: after the same target recovery as the melee AI, it walks toward a
 * target it cannot see and holds position once it can, attacking only in range, with sight and
 * against an unstunned target.
 */
using UnityEngine;

public class RangeMOBAI : BaseMOBAI
{
	public float GhostMOBAttackDistance;

	private float sqrDistanceG;

	private bool isVisible;

	protected override void Start()
	{
		base.Start();
		sqrDistanceG = GhostMOBAttackDistance * GhostMOBAttackDistance;
	}

	protected override void UpdateOffensiveMode(bool force = false)
	{
		if (instTarget == null || instTarget.gameUnitInfo.hitPoints == 0 || !instTarget.gameUnitInfo.isVisible)
		{
			if (OldTargetGameUnit == null || OldTargetGameUnit.gameUnitInfo.hitPoints == 0 || !OldTargetGameUnit.gameUnitInfo.isVisible)
			{
				if (!force)
				{
					UpdateDefensiveMode(true);
				}
				mob_near_friends = false;
				return;
			}
			SetTarget(OldTargetGameUnit);
			OldTargetGameUnit = null;
		}
		FindDefencePet();
		if (myTarget == null)
		{
			mob_near_friends = false;
			return;
		}
		distance_to_target_pow = (myTarget.transform.position - base.transform.position).sqrMagnitude;
		// Within one unit the target counts as visible without calling IsTargetVisible.
		isVisible = !(distance_to_target_pow > 1f) || IsTargetVisible(distance_to_target_pow);
		if (!isVisible)
		{
			// An offset in [-0.25, 0.25) is added to x and z alike; for example, 0.1 gives (+0.1,
			// 0, +0.1).
			float offset = Random.value * 0.5f - 0.25f;
			MovementController.destinationPoint = myTarget.transform.position + new Vector3(offset, 0f, offset);
		}
		else
		{
			MovementController.navMeshAgent.Stop();
		}
		if (distance_to_target_pow <= attack_distance_pow)
		{
			// It turns toward the target even when its sight is blocked.
			LookAtOffensiveTarget();
			if (isVisible)
			{
				bool targetNotStunned = instTarget.baseMOBAI == null || !instTarget.baseMOBAI.isStuned();
				if (targetNotStunned)
				{
					MovementController.Attack(instTarget);
				}
			}
		}
	}
}
