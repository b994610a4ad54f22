/// <summary>
/// The shop's catalogue, as the game's BaseStoredItem prefabs under Resources "Shop/..." held it: a few items a
/// category with plain names, prices, currencies, level gates and grades. Grade 0 is the item as bought; each
/// further grade is an upgrade with its own price and level gate. Scenes.Shop makes the prefabs from it.
/// </summary>
public static class Catalogue
{
	public class Item
	{
		public ShopItemTypes type;
		public string id;
		public string title;
		// The model's prefab name (weapons: as WeaponPlayer.namesWeapon lists it after "Melee/" or "Range/").
		public string prefab;
		public int price;
		public TypePrice currency;
		public int level;
		public Grade[] grades;
		// Handed out on the first start, while the tutorial is not done.
		public bool starter;
		// Quick items: the QuickItemTypes value, which is also their place in the shop's list (others follow the table).
		public int order;
		public bool pveOnly;
		// Pets: their special ability, its damage, its chance in percent and its cool-down in seconds.
		public string ability;
		public float abilityDamage;
		public int abilityChance;
		public int abilityCoolDown;
	}

	public class Grade
	{
		public string name;
		public int price;
		public TypePrice currency;
		public int level;
	}

	const TypePrice Coins = TypePrice.Coins;
	const TypePrice Crystal = TypePrice.Crystal;

	public static readonly Item[] Items =
	{
		// type, id, title, prefab, price, currency, level gate, then the grades after the first
		I(ShopItemTypes.WeaponMelee, "WeaponMeleeKirka", "Cudgel", "Cudgel", 0, Coins, 0, true,
			G("Cudgel II", 150, Coins, 0), G("Cudgel III", 400, Coins, 2)),
		I(ShopItemTypes.WeaponMelee, "melee_axe", "Ice Axe", "Axe_ice", 500, Coins, 0, false,
			G("Ice Axe II", 300, Coins, 1), G("Ice Axe III", 700, Coins, 3)),
		I(ShopItemTypes.WeaponMelee, "melee_firesword", "Fire Sword", "Fire_Sword", 1500, Coins, 5, false,
			G("Fire Sword II", 900, Coins, 6)),

		I(ShopItemTypes.WeaponRange, "range_fire", "Fire Staff", "staff_fire", 0, Coins, 0, true,
			G("Fire Staff II", 200, Coins, 1)),
		I(ShopItemTypes.WeaponRange, "range_ice", "Ice Staff", "staff_ice", 800, Coins, 2, false,
			G("Ice Staff II", 500, Coins, 3)),
		I(ShopItemTypes.WeaponRange, "range_electro", "Electro Staff", "staff_electro", 20, Crystal, 4, false,
			G("Electro Staff II", 10, Crystal, 5)),

		I(ShopItemTypes.WeaponPremium, "premium_tesla", "Tesla Gun", "staff_teslagun", 50, Crystal, 0, false,
			G("Tesla Gun II", 25, Crystal, 2)),
		I(ShopItemTypes.WeaponPremium, "premium_mortar", "Mortar", "staff_mortira", 80, Crystal, 3, false,
			G("Mortar II", 40, Crystal, 4)),

		I(ShopItemTypes.Armor, "armor_leather", "Leather Armor", "armor_leather", 300, Coins, 0, false,
			G("Leather Armor II", 200, Coins, 1), G("Leather Armor III", 450, Coins, 2)),
		I(ShopItemTypes.Armor, "armor_iron", "Iron Armor", "armor_iron", 1000, Coins, 3, false,
			G("Iron Armor II", 600, Coins, 4)),
		I(ShopItemTypes.Armor, "armor_dragon", "Dragon Armor", "armor_dragon", 40, Crystal, 6, false,
			G("Dragon Armor II", 20, Crystal, 7)),

		I(ShopItemTypes.Skin, "skin00017", "Recruit", "MaleNew2", 0, Coins, 0, true),
		I(ShopItemTypes.Skin, "skin_knight", "Knight", "MaleNew2", 400, Coins, 0, false),
		I(ShopItemTypes.Skin, "skin_ninja", "Ninja", "MaleNew2", 15, Crystal, 2, false),

		P("PetGolem_1", "Dragon", "Dragon1", 0, Coins, 0, true, "Fire Breath", 30, 20, 10,
			G("Dragon II", 300, Coins, 1), G("Dragon III", 30, Crystal, 3)),
		P("pet_wolf", "Wolf", "Wolf1", 600, Coins, 0, false, "Howl", 15, 30, 8,
			G("Wolf II", 400, Coins, 2)),
		P("pet_golem", "Golem", "Golem1", 30, Crystal, 3, false, "Stone Skin", 0, 25, 15,
			G("Golem II", 20, Crystal, 4)),

		// Quick items are bought again and again (a count); their grades raise what one does.
		Q("quick_damage", "Damage Boost", QuickItemTypes.IncreaseDamage, 100, Coins, false,
			G("Damage Boost II", 300, Coins, 2)),
		Q("quick_invisibility", "Invisibility", QuickItemTypes.Invisibility, 5, Crystal, false,
			G("Invisibility II", 10, Crystal, 3)),
		Q("quick_healing", "Healing", QuickItemTypes.Healing, 150, Coins, false,
			G("Healing II", 400, Coins, 2)),
		Q("quick_portal", "Portal", QuickItemTypes.Portal, 200, Coins, true),
		Q("quick_pixelcube", "Pixel Cube", QuickItemTypes.PixelCube, 100, Coins, true),
	};

	static Item I(ShopItemTypes type, string id, string title, string prefab, int price, TypePrice currency, int level, bool starter, params Grade[] grades)
	{
		Grade[] all = new Grade[grades.Length + 1];
		all[0] = G(title, price, currency, level);
		grades.CopyTo(all, 1);
		return new Item { type = type, id = id, title = title, prefab = prefab, price = price, currency = currency, level = level, starter = starter, grades = all };
	}

	static Item P(string id, string title, string prefab, int price, TypePrice currency, int level, bool starter, string ability, float damage, int chance, int coolDown, params Grade[] grades)
	{
		Item item = I(ShopItemTypes.Pet, id, title, prefab, price, currency, level, starter, grades);
		item.ability = ability;
		item.abilityDamage = damage;
		item.abilityChance = chance;
		item.abilityCoolDown = coolDown;
		return item;
	}

	static Item Q(string id, string title, QuickItemTypes kind, int price, TypePrice currency, bool pveOnly, params Grade[] grades)
	{
		Item item = I(ShopItemTypes.QuickItems, id, title, id, price, currency, 0, false, grades);
		item.order = (int)kind;
		item.pveOnly = pveOnly;
		return item;
	}

	static Grade G(string name, int price, TypePrice currency, int level)
	{
		return new Grade { name = name, price = price, currency = currency, level = level };
	}
}
