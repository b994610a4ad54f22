using UnityEngine;

/// <summary>
/// One weapon of a mob: the prefab it is made from, the created weapon, and its weight when the
/// motor picks a weapon at random.
/// </summary>
[System.Serializable]
public class AddSettingsWeaponMod
{
	public Weapon weaponPref;
	public Weapon weapon;
	public int applyProbability = 1;
}
