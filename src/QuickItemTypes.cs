/// <summary>
/// Quick items, in the order of ShopPreloader.ShopCatInfo.
/// </summary>
public enum QuickItemTypes
{
	IncreaseDamage = 0,
	Invisibility = 1,
	Healing = 2,
	Portal = 3,
	PixelCube = 4
}
