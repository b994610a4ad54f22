using UnityEngine;

/// <summary>
/// The PvE islands (14, the island MultiplayerController.ConnectOfflinePvE loads; 15, the dungeon of ConnectOfflinePvEDungeon):
/// a battle map with its match, a MobSpawner near the resurrect points, the ExitPortal that tracks it, the loot HUD, the
/// quick items and the PvE windows; and the prefabs they load: the island's mobs (named as the pets of the catalogue, so a
/// pixel cube's catch finds the pet), the loot container, the pixel cube and the portal's HUD marker.
/// </summary>
public static partial class Scenes
{
	// The island's mobs: the pets' prefab names (Catalogue's "Dragon1", "Wolf1", "Golem1"), with a PvE boss's brain.
	const string PvEMobFolder = "MOB/Boss/";

	static GameObject pveLootContainer;
	static GameObject pveExitPortalHUD;

	static partial void RegisterPvE()
	{
		EngineHost.RegisterScene(14, "PvEIsland", () => PvEIsland(14));
		EngineHost.RegisterScene(15, "PvEDungeon", () => PvEIsland(15));
		pveLootContainer = PvELootContainer();
		pveExitPortalHUD = PvEExitPortalHUD();
		PvEMob("Wolf1", 100);
		PvEMob("Dragon1", 160);
		PvEMob("Golem1", 240);
		GameObject player = PlayerPrefab();
		player.GetComponent<LootController>().prefabLootContainer = pveLootContainer;
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		motor.PixelCubePrefab = PvEPixelCube();
		motor.PixelCubeStartPos = PvEChild("PixelCubeStartPos", player.transform).transform;
		motor.PixelCubeStartPos.localPosition = new Vector3(0f, 1.5f, 1.2f);
		player.AddComponent<PixelCubeThrowEvent>();
	}

	/// <summary>An island: the battle map and its match, then the spawner, the portal, the loot HUD and the PvE windows.</summary>
	static void PvEIsland(int index)
	{
		BattleMap(index);
		// The island's resurrect points stand close together before the spawner, so the mob comes up ahead of the player.
		LevelManager level = Object.FindObjectOfType<LevelManager>();
		for (int i = 0; i < level.ResurrectPoints.Length; i++)
		{
			level.ResurrectPoints[i].transform.localPosition = new Vector3(0.3f * i - 0.45f, 0f, 0f);
		}

		MobSpawner spawner = Make<MobSpawner>("MobSpawner", null);
		spawner.transform.position = new Vector3(0f, 0f, 8f);
		spawner.wayPoints = new Transform[0];
		spawner.mobSpawnerList.Add(PvESpawn("Wolf1", 100, 0, 30, 10, 1));
		spawner.mobSpawnerList.Add(PvESpawn("Dragon1", 50, 1, 50, 20, 2));
		if (index == 15)
		{
			spawner.mobSpawnerList.Add(PvESpawn("Golem1", 25, 1, 80, 40, 3));
		}

		ExitPortal portal = Make<ExitPortal>("ExitPortal", null);
		portal.transform.position = new Vector3(0f, 0f, -6f);
		portal.mobSpawnerTrack = spawner;
		portal.effectObject = PvEChild("effectObject", portal.transform);
		BoxCollider gate = portal.gameObject.AddComponent<BoxCollider>();
		gate.isTrigger = true;
		gate.size = new Vector3(3f, 3f, 3f);

		// The pause window's preview: the player's model stands on the platform's first child's first child, by the weapon stand.
		GameController controller = Object.FindObjectOfType<GameController>();
		PvEChild("point", PvEChild("stand", controller.playerPlatform.transform).transform);
		PlatformWeapon weaponStand = PvEChild<PlatformWeapon>("PlatformWeapon", controller.playerPlatform.transform);
		weaponStand.playerPlatform = controller.playerPlatform.transform;
		weaponStand.child = PvEChild("child", weaponStand.transform);

		Transform uiRoot = Object.FindObjectOfType<UIRoot>().transform;
		uiRoot.GetComponentInChildren<WorldHUD>(true).ExitPortalHUDPrefab = pveExitPortalHUD;
		PvEHUD(uiRoot.GetComponentInChildren<GameWindow>(true));
		PvEWindows(uiRoot);
	}

	/// <summary>A spawner's unit: the mob's path, its weight, grade, aggro and what killing it pays.</summary>
	static MobSpawnerUnit PvESpawn(string mob, int weight, int grade, int coins, int exp, int crystals)
	{
		return new MobSpawnerUnit { prefabMainPath = PvEMobFolder + mob, weight = weight, gradeLevel = grade, bonusCoins = coins, bonusExp = exp, bonusCrystals = crystals, agroDistance = 10f };
	}

	/// <summary>The match HUD's PvE parts: the loot widget, the quick items' scroll and rows.</summary>
	static void PvEHUD(GameWindow game)
	{
		Blank(game.lootWidget.AddComponent<LootWidget>());

		ScrollQuickItemsEvents scroll = Blank(game.scrollQuickItems.AddComponent<ScrollQuickItemsEvents>());
		scroll.Buttons = new[] { PvEChild<UITexture>("Button0", scroll.transform), PvEChild<UITexture>("Button1", scroll.transform) };
		scroll.labelCount = new[] { PvEChild<UILabel>("labelCount0", scroll.Buttons[0].transform), PvEChild<UILabel>("labelCount1", scroll.Buttons[1].transform) };
		// On the right of the screen, above the fire button: swiped to choose an item, tapped to use it.
		scroll.transform.localPosition = new Vector3(250f, 50f, 0f);
		scroll.center = scroll.transform;
		scroll.TopLeft = PvEChild("TopLeft", scroll.transform).transform;
		scroll.TopLeft.localPosition = new Vector3(-60f, 40f, 0f);
		scroll.TopRight = PvEChild("TopRight", scroll.transform).transform;
		scroll.TopRight.localPosition = new Vector3(60f, 40f, 0f);
		scroll.BottomLeft = PvEChild("BottomLeft", scroll.transform).transform;
		scroll.BottomLeft.localPosition = new Vector3(-60f, -40f, 0f);
		scroll.BottomRight = PvEChild("BottomRight", scroll.transform).transform;
		scroll.BottomRight.localPosition = new Vector3(60f, -40f, 0f);
		scroll.btnAttackAnimator = scroll.gameObject.AddComponent<Animator>();

		GameObject quickItem = PvEQuickItemButton();
		QuickItemsAnimated animated = game.QuickItemsAnimated.AddComponent<QuickItemsAnimated>();
		animated.QuickItemPrefab = quickItem;
		animated.previewIcon = PvEChild<UITexture>("previewIcon", animated.transform);
		game.QuickItemsBottom.AddComponent<QuickItemsWidgetInRow>().QuickItemPrefab = quickItem;
		game.QuickItemsBottom.AddComponent<QuickItemsWidget>();
	}

	/// <summary>A quick item's button of the rows: its icon, its count, OnBtnClick on a tap.</summary>
	static GameObject PvEQuickItemButton()
	{
		GameObject button = EngineHost.NewPrefab("UI/QuickItemBtnInRow");
		button.AddComponent<UITexture>();
		button.AddComponent<BoxCollider>();
		QuickItemBtnInRow item = button.AddComponent<QuickItemBtnInRow>();
		item.countLabel = PvEChild<UILabel>("countLabel", button.transform);
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnBtnClick"));
		return button;
	}

	/// <summary>The PvE windows under the UI Root: the results with the caught pets' cards, the pause, its settings and exit.</summary>
	static void PvEWindows(Transform uiRoot)
	{
		PVEWindow results = Window<PVEWindow>(uiRoot);
		PvEButton(results.btn.transform, results, "OnBtnAgaineClick");
		PvEButton(results.btnExit.transform, results, "OnBtnExitClick");
		MonListLoader cards = PvEChild<MonListLoader>("MonListLoader", results.transform);
		cards.Grid = PvEChild<UIGrid>("Grid", cards.transform);
		PixelMonInfo card = Blank(PvEChild<PixelMonInfo>("PixelMonCard", cards.transform));
		PvEButton(PvEChild<UIButton>("btnSell", card.transform).transform, card, "SellClick");
		card.gameObject.SetActive(false);
		cards.PixelMonCard = card;
		results.gameObject.SetActive(false);

		PausePvEWindow pause = Window<PausePvEWindow>(uiRoot);
		pause.itemLoader = Blank(PvEChild<ItemLoader>("itemLoader", pause.transform));
		pause.petWidget = PvEChild<PetWidget>("petWidget", pause.transform);
		pause.renderMaterial = new Material(Shader.Find("Diffuse"));
		PvEButton(pause.ResumeButton.transform, pause, "OnBtnResumeClick");
		PvEButton(PvEChild<UIButton>("btnSetting", pause.transform).transform, pause, "OnBtnSettingClick");
		PvEButton(pause.btnExit.transform, pause, "OnBtnExitClick");
		pause.gameObject.SetActive(false);

		Window<SettingsWindowPVE>(uiRoot).gameObject.SetActive(false);
		Window<ExitPVEWindow>(uiRoot).gameObject.SetActive(false);
	}

	/// <summary>A mob of the islands: a pet's body and prefab name with the PvE boss's brain and a loot bag.</summary>
	static void PvEMob(string name, int hitPoints)
	{
		GameObject mob = EngineHost.NewPrefab(PvEMobFolder + name);
		mob.tag = "Pokemon";
		// A trigger, so a pixel cube thrown at it falls through to the ground.
		CapsuleCollider body = mob.AddComponent<CapsuleCollider>();
		body.center = Vector3.up;
		body.isTrigger = true;
		mob.AddComponent<PhotonView>();
		GameUnitInfo info = mob.AddComponent<GameUnitInfo>();
		info.unitName = name;
		info.maxHitPoints = hitPoints;
		info.maxArmorPoints = 0;
		info.hpbarPos = PvEChild("hpbarPos", mob.transform).transform;
		NavMeshAgent agent = mob.AddComponent<NavMeshAgent>();
		DamageReciver damage = mob.AddComponent<DamageReciver>();
		damage.mainObject = info;

		BaseMOBAnimation animation = mob.AddComponent<BaseMOBAnimation>();
		GameObject model = PvEChild("model", mob.transform);
		animation.animator = model.AddComponent<Animator>();
		model.AddComponent<FXAnimator>();
		model.AddComponent<AnimationEvents>();
		PvEChild("root", PvEChild("body", model.transform).transform);

		BaseMOBMotor motor = mob.AddComponent<BaseMOBMotor>();
		motor.gameUnitInfo = info;
		motor.baseMOBAnimation = animation;
		motor.navMeshAgent = agent;
		motor.damageReciver = damage;
		motor.positionWeapon = PvEChild("positionWeapon", mob.transform);
		motor.positionWeapon.transform.localPosition = Vector3.up;
		motor.isWithoutParent = true;
		motor.pathToPref = PvEMobFolder.TrimEnd('/');

		// It strikes with the pet's own claws (the match's "Prefabs/Weapons/Pet/" weapon) at whoever hurts it.
		motor.weapons = new[] { new AddSettingsWeaponMod { weaponPref = (Resources.Load("Prefabs/Weapons/Pet/" + name) as GameObject).GetComponent<Weapon>(), applyProbability = 100 } };

		PrimeBossMOBAI ai = mob.AddComponent<PrimeBossMOBAI>();
		ai.MovementController = motor;
		ai.baseMOBInfo = info;
		ai.attackDist = 10f;

		LootController loot = mob.AddComponent<LootController>();
		loot.gameUnitInfo = info;
		loot.prefabLootContainer = pveLootContainer;
	}

	/// <summary>"Prefabs/Loot/LootContainer": the bag a dead mob drops; children backpack, coins, crystals, exp.</summary>
	static GameObject PvELootContainer()
	{
		GameObject bag = EngineHost.NewPrefab("Prefabs/Loot/LootContainer");
		// It hangs where it is made until it is thrown up (LootContainerOnArena turns gravity on), its box above the ground.
		bag.AddComponent<Rigidbody>().useGravity = false;
		BoxCollider box = bag.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 0.6f, 0f);
		box.size = new Vector3(0.8f, 0.8f, 0.8f);
		bag.AddComponent<PhotonView>();
		bag.AddComponent<LootContainerOnArena>();
		foreach (string look in new[] { "backpack", "coins", "crystals", "exp" })
		{
			PvEChild(look, bag.transform).SetActive(false);
		}
		return bag;
	}

	/// <summary>The pixel cube CharacterMotor throws: it flies, opens ("OpenAction"), takes the soul in and closes.</summary>
	static GameObject PvEPixelCube()
	{
		GameObject cube = EngineHost.NewPrefab("Prefabs/PixelCube");
		cube.AddComponent<Rigidbody>();
		cube.AddComponent<BoxCollider>();
		cube.AddComponent<Animation>();
		PixelCube script = cube.AddComponent<PixelCube>();
		script.PixelCube_FX = EngineHost.NewPrefab("Prefabs/PixelCube_FX");
		script.soulmon = EngineHost.NewPrefab("Prefabs/Soulmon");
		script.soulmon_fly = EngineHost.NewPrefab("Prefabs/Soulmon_fly");
		PvEChild<SetTextureFromAtlas>("face", cube.transform);
		return cube;
	}

	/// <summary>The exit portal's marker on the HUD: the arrow and the message, placed by its HUDcontrol.</summary>
	static GameObject PvEExitPortalHUD()
	{
		GameObject marker = EngineHost.NewPrefab("UI/ExitPortalHUD");
		ExitPortalHUD hud = marker.AddComponent<ExitPortalHUD>();
		hud.container = PvEChild("container", marker.transform);
		hud.arrow = PvEChild("arrow", hud.container.transform);
		hud.message = PvEChild<UILabel>("message", hud.container.transform);
		hud.message.text = "EXIT";
		marker.AddComponent<HUDcontrol>().container = hud.container.AddComponent<UIWidget>();
		return marker;
	}

	static GameObject PvEChild(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static T PvEChild<T>(string name, Transform parent) where T : Component
	{
		return PvEChild(name, parent).AddComponent<T>();
	}

	/// <summary>The button object calls the handler on a tap, as the scene wires it.</summary>
	static void PvEButton(Transform button, MonoBehaviour target, string handler)
	{
		if (button.GetComponent<BoxCollider>() == null)
		{
			button.gameObject.AddComponent<BoxCollider>();
		}
		UIButton uiButton = button.GetComponent<UIButton>() ?? button.gameObject.AddComponent<UIButton>();
		uiButton.onClick.Add(new EventDelegate(target, handler));
	}
}

/// <summary>
/// The event that the player's throw clip sends: the animator entering "throw_pixelcube" (CharacterMotor.ThrowPixelCubeStart)
/// is followed by ThrowPixelCube (WaitForAnimation's, which hands it to the motor), which lets the cube fly.
/// </summary>
public class PixelCubeThrowEvent : MonoBehaviour
{
	Animator animator;
	CharacterMotor motor;
	bool throwing;
	float lastTime;

	void Awake()
	{
		animator = GetComponent<Animator>();
		motor = GetComponent<CharacterMotor>();
	}

	void Update()
	{
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		bool throwState = state.IsName("Base Layer.throw_pixelcube");
		// A new throw plays the clip again, so a replayed state counts as another throw.
		if (throwState && (!throwing || state.normalizedTime < lastTime))
		{
			motor.ThrowPixelCube();
		}
		throwing = throwState;
		lastTime = state.normalizedTime;
	}
}
