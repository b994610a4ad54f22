using UnityEngine;

/// <summary>
/// What PetManager knows of one pet (MON) prefab: where to load it, its class, grade and stats,
/// the HP it keeps between summons, the lives left to revive it in a match, and the HUD widgets
/// of the summon slot it is in.
/// </summary>
[System.Serializable]
public class PetInfo
{
	// Lives a pet has in a match: at zero HP it may be revived this many times.
	public const int defaultLifeCount = 1;

	public string pathToPet;
	public string namePet;
	public string unitName;
	public TypeMON typePet;

	public float timeSummon;
	public float gradeKf;
	public float speedAttack = 1f;
	public float height = 1f;
	public float mobility = 1f;

	public int gradeLevel;
	public int maxHitPoints;
	public int hitPoints;
	public int armorPoints;
	public int lifeCount = defaultLifeCount;

	// HP fill and slot background of the summon button the pet was summoned from.
	public UISprite indicatorHP;
	public UISprite petActiveSprite;

	/// <summary>
	/// Heals the pet to full and gives back its lives, as at the start of a match.
	/// </summary>
	public void Reset()
	{
		hitPoints = maxHitPoints;
		lifeCount = defaultLifeCount;
	}
}
