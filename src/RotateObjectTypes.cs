/// <summary>
/// The menu platforms that can be turned by touch.
/// </summary>
public enum RotateObjectTypes
{
	PetPlatform,
	PlayerPlatform,
	WeaponPlatform
}
