/*
 * Melee mob AI with no defensive update; it is flagged near friends every frame and picks a new
 * target only when it has none or its target has died.
 */
using UnityEngine;

public class BossMeleeMOBAI : MeleeMOBAI
{
	protected override void Update()
	{
		mob_near_friends = true;
		base.Update();
	}

	protected override void UpdateDefensiveMode(bool force = false)
	{
	}

	protected override void SelectTarget(float distancePow, Vector3 selfPosition)
	{
		bool needNewTarget = myTarget == null;
		needNewTarget |= instTarget != null && instTarget.gameUnitInfo.hitPoints == 0;
		if (needNewTarget)
		{
			// The SelectFromAllPokemons pool is tried before players.
			SelectFromAllPokemons();
			if (myTarget == null)
			{
				SelectFromAllPlayers();
			}
			if (myTarget == null)
			{
				instTarget = null;
			}
		}
	}
}
