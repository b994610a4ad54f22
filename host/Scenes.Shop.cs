using UnityEngine;

/// <summary>
/// The shop: its catalogue as the BaseStoredItem prefabs under Resources "Shop/..." (from Catalogue), each item's own
/// model (weapons, armour, pets, quick items), the item tile its list is made of, the go-to-bank dialog, and in the
/// menu its windows: WindowShopGun with the item list, the category tabs and one panel of widgets a kind of item.
/// </summary>
public static partial class Scenes
{
	/// <summary>The shop's item tile (ShopPreloader.loadedObjects.productItemPrefab, ItemLoader.buttonItemPrefab).</summary>
	public const string ShopTilePath = "UI/Shop/ProductItem";

	static partial void RegisterShop()
	{
		int[] order = new int[8];
		foreach (Catalogue.Item item in Catalogue.Items)
		{
			ShopStoredItem(item, item.type == ShopItemTypes.QuickItems ? item.order : order[(int)item.type]++);
		}
		ShopTile();
		ShopGoToBank();

		// The player holds the weapon the shop equips: the WeaponPlayer that makes it and the point it sits at.
		GameObject player = PlayerPrefab();
		if (player.GetComponent<WeaponPlayer>() == null)
		{
			player.AddComponent<WeaponPlayer>();
		}
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		if (motor.positionWeapon == null)
		{
			motor.positionWeapon = new GameObject("WeaponPoint");
			motor.positionWeapon.transform.SetParent(player.transform, false);
		}
	}

	/// <summary>One catalogue item: its BaseStoredItem prefab and the model its prefabFullPath names.</summary>
	static void ShopStoredItem(Catalogue.Item row, int orderNumber)
	{
		BaseStoredItem item = EngineHost.NewPrefab(BaseStoredItem.GetShopCategorySettings(row.type).shopCategoryPrefabFullPath + "/" + row.id).AddComponent<BaseStoredItem>();
		item.shopItemType = row.type;
		item.idItem = row.id;
		item.titleName = row.title;
		item.infoText = row.title;
		item.prefabName = row.prefab;
		item.price = row.price;
		item.typePrice = row.currency;
		item.playerMinimumLevel = row.level;
		item.orderNumber = orderNumber;
		item.isGiveOnFirstStart = row.starter;
		item.isIncremental = row.type == ShopItemTypes.QuickItems;
		item.isPvEOnly = row.pveOnly;
		item.abilityName = row.ability;
		item.abilityTextureName = row.ability;
		item.abilityDamage = row.abilityDamage;
		item.abilityChance = row.abilityChance;
		item.abilityCoolDown = row.abilityCoolDown;
		item.abilityDescription = row.ability;
		item.gradeSettings = new GradeSettings[row.grades.Length];
		for (int i = 0; i < row.grades.Length; i++)
		{
			Catalogue.Grade grade = row.grades[i];
			item.gradeSettings[i] = new GradeSettings { name = grade.name, infoText = grade.name, price = grade.price, typePrice = grade.currency, playerMinimumLevel = grade.level };
		}
		switch (row.type)
		{
		case ShopItemTypes.WeaponMelee:
		case ShopItemTypes.WeaponRange:
		case ShopItemTypes.WeaponPremium:
			item.prefabFullPath = ShopWeapon(BaseStoredItem.GetShopCategorySettings(row.type).categoryType, row.prefab);
			break;
		case ShopItemTypes.Armor:
			item.prefabFullPath = ShopArmor(row.id);
			break;
		case ShopItemTypes.Skin:
			// A skin is shown on a copy of the player's model.
			item.prefabFullPath = "Player/" + row.prefab;
			break;
		case ShopItemTypes.Pet:
			item.prefabFullPath = "MOB/MON/" + row.prefab;
			break;
		case ShopItemTypes.QuickItems:
			item.prefabFullPath = "Prefabs/QuickItems/" + row.id;
			if (Resources.Load<GameObject>(item.prefabFullPath) == null)
			{
				EngineHost.NewPrefab(item.prefabFullPath).AddComponent<RotateObject>();
			}
			break;
		}
	}

	/// <summary>A weapon model as WeaponPlayer loads it ("Prefabs/Weapons/Melee|Range/name"); a range one shoots a projectile.</summary>
	static string ShopWeapon(string kind, string name)
	{
		string path = "Prefabs/Weapons/" + kind + "/" + name;
		if (Resources.Load<GameObject>(path) != null)
		{
			return path;
		}
		Weapon weapon = ShopWeaponPrefab(path);
		if (kind == "Melee")
		{
			weapon.howUse = HowUseWeapon.Melee;
			weapon.typeMaleBot = TypeMaleBot.MaleMelee;
			weapon.rangeProjectile = 3f;
		}
		else
		{
			weapon.howUse = HowUseWeapon.SendProjectile;
			weapon.typeMaleBot = TypeMaleBot.MaleRange;
			weapon.weaponProjectilePref = ShopWeaponPrefab("Prefabs/Weapons/Projectiles/" + name);
			weapon.speedProjectile = 3f;
		}
		return path;
	}

	static Weapon ShopWeaponPrefab(string path)
	{
		GameObject go = EngineHost.NewPrefab(path);
		go.AddComponent<PhotonView>();
		Weapon weapon = go.AddComponent<Weapon>();
		weapon.ability = go.AddComponent<Ability>();
		return weapon;
	}

	/// <summary>An armour model as CharacterAnimation loads it ("Prefabs/Armors/id"): the body mesh it dresses the player in.</summary>
	static string ShopArmor(string id)
	{
		string path = "Prefabs/Armors/" + id;
		GameObject go = EngineHost.NewPrefab(path);
		Armor armor = go.AddComponent<Armor>();
		GameObject body = new GameObject("armorBody");
		body.transform.SetParent(go.transform, false);
		armor.armorBody = body.AddComponent<SkinnedMeshRenderer>();
		return path;
	}

	/// <summary>The item tile: its icon (tapped to choose the item), the lock with its level, the owned and equipped signs.</summary>
	static void ShopTile()
	{
		GameObject go = EngineHost.NewPrefab(ShopTilePath);
		go.AddComponent<UIPanel>();
		ProductItem tile = go.AddComponent<ProductItem>();
		Blank(tile);
		tile.itemIcon.gameObject.AddComponent<BoxCollider>();
		tile.itemIcon.gameObject.AddComponent<BtnChooseProductItem>();
		// The signs lie on the icon.
		tile.lockSign.transform.SetParent(tile.itemIcon.transform, false);
		tile.lockLevel.transform.SetParent(tile.lockSign.transform, false);
		tile.equippedSign.transform.SetParent(tile.itemIcon.transform, false);
		tile.ownerObject.transform.SetParent(tile.itemIcon.transform, false);
		tile.labelPVE.transform.SetParent(tile.itemIcon.transform, false);
		tile.labelOwnerCount.transform.SetParent(tile.itemIcon.transform, false);
		tile.equippedSign.AddComponent<UILabel>().text = "EQUIPPED";
		tile.ownerObject.AddComponent<UILabel>().text = "OWNED";
		tile.labelPVE.text = "PVE";
		tile.equippedSign.SetActive(false);
		tile.ownerObject.SetActive(false);
	}

	/// <summary>The "not enough money" dialog BankController.ShowGoToBank puts up, with its Bank and Exit buttons.</summary>
	static void ShopGoToBank()
	{
		GameObject go = EngineHost.NewPrefab("UI/GoToBank/GoToBank");
		WindowGoToBank dialog = go.AddComponent<WindowGoToBank>();
		Make<UILabel>("GoToBankText", go.transform).text = "Not enough money. Go to the bank?";
		ShopButton(go.transform, "GoToBankBank", dialog, "OnBtnBank");
		ShopButton(go.transform, "GoToBankExit", dialog, "OnBtnExit");
	}

	/// <summary>Scene 1's part: the shop controller, the shop's windows, and the start window's button into the shop.</summary>
	static partial void MenuShop(Transform uiRoot)
	{
		ShopController shop = Make<ShopController>("ShopController", uiRoot);
		// The menu's weapon manager makes the weapon the shop equips on the display player.
		Make<WeaponManager>("WeaponManager", null);
		// The pets' stats the pet panels show, with the pet slots' entries as the scene holds them.
		PetManager pets = Make<PetManager>("PetManager", null);
		for (int i = 0; i < pets.petInfos.Length; i++)
		{
			pets.petInfos[i] = new PetInfo();
		}

		WindowShopCategory categories = Window<WindowShopCategory>(uiRoot);
		ShopCategoryTabs(categories.transform, categories);
		ShopButton(categories.transform, "ShopCategoryBack", categories, "BackToMenu");
		categories.gameObject.SetActive(false);

		WindowShopGun gun = Window<WindowShopGun>(uiRoot);
		ItemLoader loader = Make<ItemLoader>("ItemLoader", gun.transform);
		loader.grid = Make<UIGrid>("ItemGrid", gun.transform);
		loader.panel = gun.GetComponent<UIPanel>();
		loader.buttonItemPrefab = Resources.Load(ShopTilePath) as GameObject;
		shop.itemLoader = loader;
		ShopCategoryTabs(gun.transform, categories);
		ShopButton(gun.transform, "ShopBack", gun, "BackToMenu");

		gun.categoryWidgets = new GameObject[7];
		GameObject weapons = ShopWeaponPanel(gun.transform);
		gun.categoryWidgets[(int)ShopItemTypes.WeaponMelee] = weapons;
		gun.categoryWidgets[(int)ShopItemTypes.WeaponRange] = weapons;
		gun.categoryWidgets[(int)ShopItemTypes.WeaponPremium] = weapons;
		gun.categoryWidgets[(int)ShopItemTypes.Armor] = ShopArmorPanel(gun.transform);
		gun.categoryWidgets[(int)ShopItemTypes.Skin] = ShopSkinPanel(gun.transform);
		gun.categoryWidgets[(int)ShopItemTypes.Pet] = ShopPetPanel(gun.transform, gun);
		gun.categoryWidgets[(int)ShopItemTypes.QuickItems] = ShopQuickItemPanel(gun.transform);
		gun.gameObject.SetActive(false);

		// The start window's shop button opens the shop at its first category.
		StartGameWindow start = uiRoot.GetComponentInChildren<StartGameWindow>(true);
		ShopCategoryButton(start.transform, "Shop", ShopItemTypes.WeaponMelee, categories);
	}

	/// <summary>One tab a category, each opening it (a button whose call carries the category, as NGUI's inspector sets one).</summary>
	static void ShopCategoryTabs(Transform parent, WindowShopCategory categories)
	{
		for (int i = 0; i < (int)ShopItemTypes.All; i++)
		{
			ShopItemTypes type = (ShopItemTypes)i;
			ShopCategoryButton(parent, "Shop" + type, type, categories);
		}
	}

	static void ShopCategoryButton(Transform parent, string name, ShopItemTypes type, WindowShopCategory categories)
	{
		CategoryButton button = Make<CategoryButton>(name, parent);
		button.shopItemType = type;
		Blank(button);
		button.itemIcon = Make<UITexture>("itemIcon", button.transform);
		button.gameObject.AddComponent<BoxCollider>();
		button.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(delegate { categories.ShowCategory(type); }));
	}

	/// <summary>The weapons' panel: the equipped weapon's stats with the equip button, and the chosen one's next grade with buy or upgrade.</summary>
	static GameObject ShopWeaponPanel(Transform parent)
	{
		GameObject panel = ShopPanel(parent, "WeaponPanel");
		WeaponWidget widget = Make<WeaponWidget>("WeaponWidget", panel.transform);
		WeaponSetButton set = Make<WeaponSetButton>("WeaponEquip", widget.transform);
		set.gameObject.AddComponent<BoxCollider>();
		set.setButton = set.gameObject.AddComponent<UIButton>();
		set.label = Make<UILabel>("WeaponEquipLabel", set.transform);
		set.equipText = "EQUIP";
		set.equippedText = "EQUIPPED";
		widget.weaponSetButton = set;
		Blank(widget);

		GameObject upgradeObject = new GameObject("WeaponUpgradeWidget");
		upgradeObject.transform.SetParent(panel.transform, false);
		upgradeObject.AddComponent<UIWidget>();
		WeaponUpgradeWidget upgrade = upgradeObject.AddComponent<WeaponUpgradeWidget>();
		upgrade.textBuy = "BUY";
		upgrade.textUpgrade = "UPGRADE";
		upgrade.buyOrUpgradeButton = ShopButton(upgradeObject.transform, "WeaponBuyOrUpgrade", upgrade, "OnBtnBuyOrUpgrade");
		upgrade.labelBlockUpgrade = Make<UILabel>("WeaponBlockUpgrade", upgradeObject.transform);
		Blank(upgrade);
		ShopNextGradeLabels(upgrade.weaponNameLabel, upgrade.damageLabel, upgrade.speedLabel, upgrade.mobilityLabel, upgrade.distanceLabel);
		return panel;
	}

	/// <summary>The armour's panel: the equipped armour with the equip button, and the chosen one's next grade with buy or upgrade.</summary>
	static GameObject ShopArmorPanel(Transform parent)
	{
		GameObject panel = ShopPanel(parent, "ArmorPanel");
		ArmorWidget widget = Make<ArmorWidget>("ArmorWidget", panel.transform);
		widget.armorSetButton = ShopButton(widget.transform, "ArmorEquip", widget, "OnBtnEquip");
		widget.buttonTextLabel = Make<UILabel>("ArmorEquipLabel", widget.armorSetButton.transform);
		Blank(widget);

		GameObject upgradeObject = new GameObject("ArmorUpgradeWidget");
		upgradeObject.transform.SetParent(panel.transform, false);
		upgradeObject.AddComponent<UIWidget>();
		ArmorUpgradeWidget upgrade = upgradeObject.AddComponent<ArmorUpgradeWidget>();
		upgrade.textBuy = "BUY";
		upgrade.textUpgrade = "UPGRADE";
		upgrade.buyOrUpgradeButton = ShopButton(upgradeObject.transform, "ArmorBuyOrUpgrade", upgrade, "OnBtnBuyOrUpgrade");
		upgrade.labelBlockUpgrade = Make<UILabel>("ArmorBlockUpgrade", upgradeObject.transform);
		Blank(upgrade);
		ShopNextGradeLabels(upgrade.armorNameLabel, upgrade.descriptionLabel);
		return panel;
	}

	static GameObject ShopSkinPanel(Transform parent)
	{
		GameObject panel = ShopPanel(parent, "SkinPanel");
		SkinWidget widget = Make<SkinWidget>("SkinWidget", panel.transform);
		widget.skinButton = ShopButton(widget.transform, "SkinBuyOrEquip", widget, "OnBtnBuyOrEquip");
		widget.buttonTextLabel = Make<UILabel>("SkinButtonLabel", widget.skinButton.transform);
		Blank(widget);
		return panel;
	}

	/// <summary>
	/// The pets' panel: the chosen pet (PetWidget with its buy or set button and its ability's popup), its next grade
	/// (PetUpgradeWidget), and the unlock of a locked pet platform (PetLockWidget).
	/// </summary>
	static GameObject ShopPetPanel(Transform parent, WindowShopGun gun)
	{
		GameObject panel = ShopPanel(parent, "PetPanel");
		gun.petWidgets = new GameObject("PetWidgets");
		gun.petWidgets.transform.SetParent(panel.transform, false);

		PetWidget widget = Make<PetWidget>("PetWidget", gun.petWidgets.transform);
		PetSetButton set = Make<PetSetButton>("PetBuyOrSet", widget.transform);
		set.gameObject.AddComponent<BoxCollider>();
		set.setButton = set.gameObject.AddComponent<UIButton>();
		set.labelText = Make<UILabel>("PetBuyOrSetLabel", set.transform);
		set.priceObject = new GameObject("PetPrice");
		set.priceObject.transform.SetParent(set.transform, false);
		set.textBuy = "BUY";
		set.textSet = "SET";
		set.textEquipped = "EQUIPPED";
		widget.petSetButton = set;
		widget.priceLabel = Make<UILabel>("PetPriceLabel", set.priceObject.transform);
		ShopButton(widget.transform, "PetAbilityInfo", widget, "OnAbilityInfoButtonClick");

		AbilityWidget ability = Make<AbilityWidget>("AbilityWidget", widget.transform);
		Blank(ability);
		ShopButton(ability.transform, "AbilityOK", ability, "OnOKButtonClick");
		widget.abilityWidget = ability.gameObject;
		Blank(widget);
		ability.gameObject.SetActive(false);

		GameObject upgradeObject = new GameObject("PetUpgradeWidget");
		upgradeObject.transform.SetParent(gun.petWidgets.transform, false);
		upgradeObject.AddComponent<UIWidget>();
		PetUpgradeWidget upgrade = upgradeObject.AddComponent<PetUpgradeWidget>();
		upgrade.buttonUpgrade = ShopButton(upgradeObject.transform, "PetUpgrade", upgrade, "OnBtnUpgrade");
		upgrade.labelBlockUpgrade = Make<UILabel>("PetBlockUpgrade", upgradeObject.transform);
		Blank(upgrade);
		ShopNextGradeLabels(upgrade.labelPetName, upgrade.labelType, upgrade.labelHealth, upgrade.labelDamage, upgrade.labelMobility, upgrade.labelAbility, upgrade.labelUpgradePrice);

		PetLockWidget petLock = Make<PetLockWidget>("PetLockWidget", panel.transform);
		petLock.buyButton = ShopButton(petLock.transform, "PetPlatformUnlock", petLock, "Unlock");
		Blank(petLock);
		return panel;
	}

	static GameObject ShopQuickItemPanel(Transform parent)
	{
		GameObject panel = ShopPanel(parent, "QuickItemPanel");
		QuickItemWidget widget = Make<QuickItemWidget>("QuickItemWidget", panel.transform);
		ShopButton(widget.transform, "QuickItemBuy", widget, "BtnBuyClick");
		Blank(widget);

		GameObject upgradeObject = new GameObject("QuickItemUpgradeWidget");
		upgradeObject.transform.SetParent(panel.transform, false);
		upgradeObject.AddComponent<UIWidget>();
		QuickItemUpgradeWidget upgrade = upgradeObject.AddComponent<QuickItemUpgradeWidget>();
		ShopButton(upgradeObject.transform, "QuickItemUpgrade", upgrade, "BtnUpgradeClick");
		Blank(upgrade);
		ShopNextGradeLabels(upgrade.labelItemName, upgrade.labelDescription, upgrade.priceLabel);
		return panel;
	}

	/// <summary>A panel of one kind of item's widgets, hidden until an item of that kind is chosen.</summary>
	static GameObject ShopPanel(Transform parent, string name)
	{
		GameObject panel = new GameObject(name);
		panel.transform.SetParent(parent, false);
		panel.SetActive(false);
		return panel;
	}

	/// <summary>The next-grade widgets' labels are named apart from the current ones', so that `show` tells them apart.</summary>
	static void ShopNextGradeLabels(params UILabel[] labels)
	{
		foreach (UILabel label in labels)
		{
			label.name = "next " + label.name;
		}
	}

	/// <summary>A new child button calling the handler, as the scene wires one.</summary>
	static UIButton ShopButton(Transform parent, string name, MonoBehaviour target, string handler)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target, handler));
		return button;
	}
}
