/// <summary>
/// Shop categories. The order must match BaseStoredItem.shopCategorySettings (indexed by value),
/// and the value is also the equipped slot index ("SlotNumber" + value).
/// </summary>
public enum ShopItemTypes
{
	WeaponMelee = 0,
	WeaponRange = 1,
	WeaponPremium = 2,
	Armor = 3,
	Skin = 4,
	Pet = 5,
	QuickItems = 6,
	All = 7
}
