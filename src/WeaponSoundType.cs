/// <summary>
/// The sound a weapon plays through AudioContainer.
/// </summary>
public enum WeaponSoundType
{
	None = 0,
	Melee,
	Shot,
	Magic
}
