/*
 * Melee offensive behaviour: it recovers a lost target from OldTargetGameUnit or falls back to
 * defensive mode, closes to just inside attack range, then attacks a target whose AI is not
 * stunned.
 */
using UnityEngine;

public class MeleeMOBAI : BaseMOBAI
{
	protected override void UpdateOffensiveMode(bool force = false)
	{
		if (instTarget == null || instTarget.gameUnitInfo.hitPoints == 0 || !instTarget.gameUnitInfo.isVisible)
		{
			if (OldTargetGameUnit == null || OldTargetGameUnit.gameUnitInfo.hitPoints == 0 || !OldTargetGameUnit.gameUnitInfo.isVisible)
			{
				if (!force)
				{
					// With force set, the defensive update is skipped.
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
		attack_distance_pow = attackDist * attackDist;
		// The squared distance is measured from a point one unit above the mob.
		distance_to_target_pow = (myTarget.transform.position - (base.transform.position + Vector3.up)).sqrMagnitude;
		if (distance_to_target_pow > attack_distance_pow || distance_to_target_pow < 2f)
		{
			Vector3 direction = (myTarget.transform.position - base.transform.position).normalized;
			// The goal sits 0.9 of attackDist short of the target, so with attackDist 3 it is 2.7
			// units away; the mob also repositions when it is closer than about 1.41 units.
			MovementController.destinationPoint = myTarget.transform.position - direction * attackDist * 0.9f;
		}
		else
		{
			MovementController.destinationPoint = base.transform.position;
			MovementController.navMeshAgent.Stop();
		}
		if (distance_to_target_pow <= attack_distance_pow)
		{
			bool targetNotStunned = instTarget.baseMOBAI == null || !instTarget.baseMOBAI.isStuned();
			LookAtOffensiveTarget();
			if (targetNotStunned)
			{
				MovementController.Attack(instTarget);
			}
		}
	}
}
