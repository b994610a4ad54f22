using UnityEngine;

/// <summary>
/// One level of an ability's effect: the damage (or heal) range at level 1 and grade 0, and how
/// much each grade adds. GetValueKf gives the factor the range is multiplied by.
/// </summary>
[System.Serializable]
public class AbilityModification
{
	public int minValue = 10;
	public int maxValue = 15;
	// Factor each grade multiplies the value by (PetManager hands it on as a pet's grade factor, which
	// PetUpgradeWidget multiplies the health by): 1.25 makes grade 2 deal 1.5625 times the base.
	public float damageGradeProgress = 1.25f;

	/// <summary>
	/// The factor for a level (1-based, +10% a level, as GameUnitInfo.CalcLevelParams) and a
	/// grade (0-based). For example level 1, grade 2 with progress 1.25 gives 1.5625.
	/// </summary>
	public static float GetValueKf(AbilityModification config, int level, int grade)
	{
		float levelKf = Mathf.Pow(1.1f, Mathf.Max(level, 1) - 1);
		float gradeProgress = config != null ? config.damageGradeProgress : 1f;
		return levelKf * Mathf.Pow(gradeProgress, Mathf.Max(grade, 0));
	}

	/// <summary>
	/// A value in the range scaled by the factor.
	/// </summary>
	public int GetValue(int level, int grade)
	{
		return Mathf.RoundToInt(Random.Range(minValue, maxValue + 1) * GetValueKf(this, level, grade));
	}
}
