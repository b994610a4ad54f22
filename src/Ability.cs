using UnityEngine;

/// <summary>
/// The effect a weapon applies to what it hits: damage (or, with isRegeneration, healing) taken
/// from arrConfigAbility and scaled by level and grade, dealt through the target's DamageReciver.
/// A mob's super ability also carries its cool-down, chances, duration, radius and buff type.
/// </summary>
public class Ability : MonoBehaviour
{
	public AbilityModification[] arrConfigAbility = new AbilityModification[] { new AbilityModification() };

	public TypeAbility typeHUD;
	public DamageType damageType;
	public bool isRegeneration;

	// Super-ability settings (BaseMOBMotor).
	public float CoolDownDuration = 10f;
	public float FirstTimeUseProbability = 0.5f;
	public float[] afterFirstTimeUsageProbability = new float[] { 0.2f };
	public float Duration = 5f;
	public float Radius;
	public float Period;

	/// <summary>
	/// Chance of the super ability after its first use, by the mob's grade; grades past the
	/// table use its last entry.
	/// </summary>
	public float GetAfterFirstTimeUsageProbabilityByGradeIndex(int gradeIndex)
	{
		if (afterFirstTimeUsageProbability == null || afterFirstTimeUsageProbability.Length == 0)
		{
			return 0f;
		}
		return afterFirstTimeUsageProbability[Mathf.Clamp(gradeIndex, 0, afterFirstTimeUsageProbability.Length - 1)];
	}

	/// <summary>
	/// Deals the ability's value to the target on behalf of the attacker's view id; healing when
	/// isRegeneration is set. A target without a DamageReciver is left alone.
	/// </summary>
	public void ApplyAbility(GameObject target, int attackerViewId, int level, int grade)
	{
		if (target == null || arrConfigAbility == null || arrConfigAbility.Length == 0)
		{
			return;
		}
		DamageReciver damageReciver = NGUITools.FindInParents<DamageReciver>(target.transform);
		if (damageReciver == null)
		{
			return;
		}
		int value = arrConfigAbility[0].GetValue(level, grade);
		if (isRegeneration)
		{
			damageReciver.Heal(value, attackerViewId);
		}
		else
		{
			damageReciver.ApplyDamage(value, attackerViewId);
		}
	}
}
