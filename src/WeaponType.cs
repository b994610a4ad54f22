/// <summary>
/// Attacker ids for damage that no unit dealt; UNDEFINED (0) is the fall or environment.
/// </summary>
public static class WeaponType
{
	public const int UNDEFINED = 0;
}
