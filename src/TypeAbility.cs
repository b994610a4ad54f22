/// <summary>
/// What a HUD ability does for the pet.
/// </summary>
public enum TypeAbility
{
	PetDamage = 0,
	PetProtection = 1,
	PetDamAndProtect = 2
}
