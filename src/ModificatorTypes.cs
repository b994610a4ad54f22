/// <summary>
/// Timed modifiers a unit can carry (see ModificatorStateMachine).
/// </summary>
public enum ModificatorTypes
{
	IncreaseDamage = 0,
	Invisibility = 1,
	DecreaseDamage = 2
}
