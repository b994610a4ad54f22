using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The battle: the prefabs a match loads (weapons and their projectiles, the pets, the effects) and the match's own objects
/// in each battle map (the controllers, the cameras, the HUD and its windows, the ground).
/// </summary>
public static partial class Scenes
{
	// The maps that MultiplayerController's offline PvE entries load; every other battle map is a PvP (Versus) match.
	static readonly int[] PvEIslands = { 14, 15 };

	static partial void RegisterMatch()
	{
		GameObject player = PlayerPrefab();
		BattlePlayer(player);
		// The pets that the pet-respawn button brings in turn: the motor's own list, then the one it falls back to past its end.
		var respawnPets = (List<string>)typeof(CharacterMotor).GetField("prefabsMOB", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player.GetComponent<CharacterMotor>());
		foreach (string path in respawnPets.Concat(new[] { "MOB/MON/Batterfly/Batterfly_1" }))
		{
			PetPrefab(path.Substring("MOB/MON/".Length));
		}
		foreach (string name in WeaponPlayer.namesWeapon)
		{
			WeaponPrefab(name);
		}
		foreach (Catalogue.Item item in Catalogue.Items)
		{
			if (item.type == ShopItemTypes.Pet)
			{
				PetPrefab(item.prefab);
			}
		}
		foreach (EffectTypes type in System.Enum.GetValues(typeof(EffectTypes)))
		{
			EngineHost.NewPrefab("FX/" + type);
		}
	}

	/// <summary>
	/// What the battle reads of the player besides the lobby's model: its controller and weapon hand, the fields of its
	/// scripts wired to each other, the camera pivot and the health bar's point, the attack clip's events.
	/// </summary>
	static void BattlePlayer(GameObject player)
	{
		CharacterMotor motor = player.GetComponent<CharacterMotor>();
		GameUnitInfo info = player.GetComponent<GameUnitInfo>();
		CharacterAnimation animation = player.GetComponent<CharacterAnimation>();
		motor.CharacterController = player.AddComponent<CharacterController>();
		motor.CharacterController.center = new Vector3(0f, 1f, 0f);
		motor.gameUnitInfo = info;
		motor.damageReciver = player.GetComponent<DamageReciver>();
		motor.damageReciver.mainObject = info;
		motor.CharacterAnimation = animation;
		motor.weaponPlayer = Ensure<WeaponPlayer>(player);
		motor.Speed = 6f;
		motor.Gravity = 10f;
		motor.defensivePetRadius = 5f;
		motor.offensivePetRadius = 20f;
		motor.TPSCameraPivot = Child("CameraPivot", player.transform, new Vector3(0f, 2f, 0f)).transform;
		if (motor.positionWeapon == null)
		{
			motor.positionWeapon = Child("WeaponPoint", player.transform, Vector3.zero);
		}
		motor.positionWeapon.transform.localPosition = new Vector3(0.3f, 1.2f, 0.3f);
		player.GetComponent<CharacterInputController>().motor = motor;
		info.maxHitPoints = 100;
		info.modelRoot = animation.FullBody.transform;
		info.hpbarPos = Child("HpBar", player.transform, new Vector3(0f, 2.5f, 0f)).transform;
		player.GetComponent<LootController>().gameUnitInfo = info;
		BotAI bot = player.GetComponent<BotAI>();
		bot.characterMotor = motor;
		bot.gameUnitInfo = info;
		bot.navMeshAgent = player.GetComponent<NavMeshAgent>();
		bot.weaponPlayer = motor.weaponPlayer;
		animation.waitForAnimation = player.AddComponent<WaitForAnimation>();
		animation.waitForAnimation.characterMotor = motor;
		animation.waitForAnimation.audioPlayer = player.GetComponent<AudioPlayer>();
		animation.shieldSphere = Child("Shield", player.transform, Vector3.zero);
		animation.shieldSphere.SetActive(false);
		animation.deathFX = EngineHost.NewPrefab("Player/DeathFX");
		animation.RespawnFX = EngineHost.NewPrefab("Player/RespawnFX");
		player.AddComponent<AnimationEvents>();
	}

	/// <summary>
	/// A weapon as WeaponPlayer loads it (the shop's model when it made one): a ranged one sends a tracking projectile that
	/// deals its ability to the target on reaching it, a melee one deals it at once.
	/// </summary>
	static void WeaponPrefab(string name)
	{
		GameObject prefab = Prefab("Prefabs/Weapons/" + name);
		Weapon weapon = Ensure<Weapon>(prefab);
		bool melee = name.StartsWith("Melee/");
		weapon.typeMaleBot = melee ? TypeMaleBot.MaleMelee : TypeMaleBot.MaleRange;
		weapon.weaponID = WeaponPlayer.namesWeapon.IndexOf(name) + 1;
		weapon.cooldown = 0.5f;
		weapon.rangeProjectile = melee ? 4f : 20f;
		weapon.ability = Ensure<Ability>(prefab);
		if (melee)
		{
			weapon.howUse = HowUseWeapon.ApplyOnMe;
			return;
		}
		weapon.howUse = HowUseWeapon.SendProjectile;
		weapon.typeShootProjectile = TypeShootProjectile.ShootWithTracking;
		weapon.placeToRunDuplicate = Child("Muzzle", prefab.transform, new Vector3(0f, 0f, 0.5f)).transform;
		GameObject bullet = Prefab("Prefabs/Weapons/Projectiles/" + name);
		bullet.tag = "Projectile";
		SphereCollider reach = Ensure<SphereCollider>(bullet);
		reach.radius = 0.5f;
		reach.isTrigger = true;
		Weapon projectile = Ensure<Weapon>(bullet);
		projectile.howUse = HowUseWeapon.ApplyOnMe;
		projectile.typeShootProjectile = TypeShootProjectile.ShootWithTracking;
		projectile.typeTrackingProjectile = TypeTrackingProjectile.TrackUpdate;
		projectile.speedProjectile = 30f;
		projectile.rangeProjectile = 25f;
		projectile.targetHeightOffset = 1f;
		projectile.ability = Ensure<Ability>(bullet);
		projectile.ability.arrConfigAbility = new[] { new AbilityModification { minValue = 20, maxValue = 30 } };
		weapon.weaponProjectilePref = projectile;
	}

	/// <summary>A pet (MON) as PetManager reads it and CharacterMotor.CreateMON spawns it, at the path its shop item names.</summary>
	static void PetPrefab(string pet)
	{
		GameObject prefab = Prefab("MOB/MON/" + pet);
		prefab.tag = "Pokemon";
		Ensure<CapsuleCollider>(prefab);
		// The motor starts first: its Start makes the pet's unit, which the info's Start reads.
		BaseMOBMotor motor = Ensure<BaseMOBMotor>(prefab);
		GameUnitInfo info = Ensure<GameUnitInfo>(prefab);
		info.maxHitPoints = 100;
		info.unitName = pet;
		info.hpbarPos = Child("HpBar", prefab.transform, new Vector3(0f, 2f, 0f)).transform;
		GameObject model = Child("Model", prefab.transform, Vector3.zero);
		Child("Bone", Child("Root", model.transform, Vector3.zero).transform, Vector3.up);
		BaseMOBAnimation animation = Ensure<BaseMOBAnimation>(prefab);
		animation.animator = model.AddComponent<Animator>();
		model.AddComponent<FXAnimator>();
		model.AddComponent<AnimationEvents>();
		info.mobAudio = animation;
		motor.pathToPref = "MOB/MON";
		motor.typeMON = TypeMON.CloseDD;
		motor.TimeBetweenAttacks = 1f;
		motor.positionWeapon = Child("Weapon", prefab.transform, new Vector3(0f, 1f, 0.5f));
		motor.gameUnitInfo = info;
		motor.baseMOBAnimation = animation;
		motor.navMeshAgent = Ensure<NavMeshAgent>(prefab);
		motor.damageReciver = Ensure<DamageReciver>(prefab);
		motor.damageReciver.mainObject = info;
		GameObject claws = Prefab("Prefabs/Weapons/Pet/" + pet);
		Weapon weapon = Ensure<Weapon>(claws);
		weapon.howUse = HowUseWeapon.ApplyOnMe;
		weapon.isWeaponByItSelf = true;
		weapon.rangeProjectile = 3f;
		weapon.ability = Ensure<Ability>(claws);
		motor.weapons = new[] { new AddSettingsWeaponMod { weaponPref = weapon } };
		MeleeMOBAI ai = Ensure<MeleeMOBAI>(prefab);
		ai.MovementController = motor;
		ai.baseMOBInfo = info;
	}

	/// <summary>The prefab registered at the path (made by another part, such as the shop's model), or a new one; with its PhotonView.</summary>
	static GameObject Prefab(string path)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null)
		{
			prefab = EngineHost.NewPrefab(path);
		}
		Ensure<PhotonView>(prefab);
		return prefab;
	}

	/// <summary>The object's component of the type, added when it has none.</summary>
	static T Ensure<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	/// <summary>
	/// The match in a battle map: called by the map's scene after its LevelManager and resurrect points.
	/// </summary>
	static partial void MatchScene(int index)
	{
		GameObject ground = new GameObject("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<RPG_Camera>();
		PromoSettings();

		GameController controller = Make<GameController>("GameController", null);
		controller.gameMode = System.Array.IndexOf(PvEIslands, index) >= 0 ? GameModes.PvE : GameModes.Versus;
		controller.highlightPrefab = EngineHost.NewPrefab("Match/Highlight");
		controller.highlightPrefab.AddComponent<Highlighter>().topTransform = Child("Top", controller.highlightPrefab.transform, Vector3.zero).transform;
		controller.highlightOurPetPrefab = EngineHost.NewPrefab("Match/HighlightOurPet");
		controller.attackPrefabIndic = EngineHost.NewPrefab("Match/AttackIndicator");
		controller.cameraBG = Child("cameraBG", controller.transform, Vector3.zero);
		controller.playerPlatform = Child("playerPlatform", controller.transform, Vector3.zero);
		controller.lineMOBMaterial = new Material(Shader.Find("Diffuse"));
		Make<ManagerFX>("ManagerFX", null);
		Make<DrawLineController>("DrawLineController", null);
		AudioContainer sounds = Make<AudioContainer>("AudioContainer", null);
		sounds.audioSource = sounds.gameObject.AddComponent<AudioSource>();
		Make<WeaponManager>("WeaponManager", null);
		PetManager pets = Make<PetManager>("PetManager", null);
		for (int i = 0; i < pets.petInfos.Length; i++)
		{
			pets.petInfos[i] = new PetInfo();
		}

		// NGUI scales the UI Root so that its manual height spans the orthographic camera's view (two units high).
		UIRoot root = new GameObject("UI Root").AddComponent<UIRoot>();
		Transform uiRoot = root.transform;
		uiRoot.localScale = Vector3.one * (2f / root.manualHeight);
		GameObject uiCamera = Child("Camera", uiRoot, new Vector3(0f, 0f, -10f));
		Camera camera = uiCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		uiCamera.AddComponent<UICamera>();
		GameWindow game = Window<GameWindow>(uiRoot);
		GameHud(game);
		PauseWindow pause = Window<PauseWindow>(uiRoot);
		Wire(pause.ResumeButton, pause, "OnBtnResumeClick");
		Wire(pause.btnExit, pause, "OnBtnExitClick");
		StatisticsWindow statistics = Window<StatisticsWindow>(uiRoot);
		for (int i = 0; i < 5; i++)
		{
			statistics.PlayersName.Add(Make<UILabel>("PlayerName" + i, statistics.transform));
			statistics.PlayersPoint.Add(Make<UILabel>("PlayerPoint" + i, statistics.transform));
			statistics.PlayersBgs.Add(Make<UISprite>("PlayerBg" + i, statistics.transform));
		}
		Button(statistics.gameObject, "btnAgain", "BtnAgaine_Click");
		Button(statistics.gameObject, "btnExit", "ExitBtnClick");
		LevelUpWindow levelUp = Window<LevelUpWindow>(uiRoot);
		levelUp.previousLvl = new[] { Make<UILabel>("previousLvl", levelUp.transform) };
		Button(levelUp.gameObject, "btnContinue", "BtnContinue");
		RewardWindow reward = Window<RewardWindow>(uiRoot);
		Button(reward.gameObject, "btnRewardOk", "Hide");
		BankPacks(uiRoot);
		foreach (BaseWindow hidden in uiRoot.GetComponentsInChildren<BaseWindow>())
		{
			hidden.gameObject.SetActive(false);
		}
		// The pets' panel is part of the HUD, shown with it.
		Window<PetsWindow>(game.transform).IsVisible = true;
		uiRoot.gameObject.AddComponent<WindowManager>();
	}

	/// <summary>The game window's HUD: state bars, aim, the stick and buttons at their places on screen, the pet buttons, the world HUD.</summary>
	static void GameHud(GameWindow window)
	{
		Transform hud = window.transform;
		window.ourPlayerStateBar = Bar("OurPlayerBar", hud);
		window.ourPetStateBar = Bar("OurPetBar", hud);
		window.enemyStateBars = new[] { Bar("EnemyBar", hud), Bar("EnemyPetBar", hud) };
		window.animatorAim = window.aimSprite.gameObject.AddComponent<Animator>();
		window.PetButtons = new UIButton[5];
		window.PetButtonFill = new UITexture[5];
		window.PetDeadIcons = new UISprite[5];
		window.PetButtonBg = new UISprite[5];
		window.PetButtonIconBg = new UITexture[5];
		window.PetHPBacks = new UISprite[5];
		BtnEvents summon = Make<BtnEvents>("PetButtons", hud);
		for (int i = 0; i < 5; i++)
		{
			GameObject slot = Button(summon.gameObject, "BtnSummonPet" + (i + 1), "OnBtnSummonPet" + (i + 1), window);
			slot.AddComponent<UISprite>();
			summon.Btns.Add(slot);
			window.PetButtons[i] = slot.GetComponent<UIButton>();
			window.PetButtonFill[i] = Make<UITexture>("Fill", slot.transform);
			window.PetButtonFill[i].fillAmount = 1f;
			window.PetDeadIcons[i] = Make<UISprite>("Dead", slot.transform);
			window.PetButtonBg[i] = Make<UISprite>("Bg", slot.transform);
			window.PetButtonIconBg[i] = Make<UITexture>("IconBg", slot.transform);
			window.PetHPBacks[i] = Make<UISprite>("HP", slot.transform);
		}
		Wire(window.btnMenu, window, "OnBtnMenuClick");
		Wire(window.btnPetDefenseMode, window, "OnBtnPetDefenseModeClick");
		Wire(window.btnPetAttackMode, window, "OnBtnPetAttackModeClick");

		JoystickController stick = Blank(Make<JoystickController>("Joystick", hud));
		stick.transform.localPosition = new Vector3(-300f, -150f, 0f);
		stick.OuterSprite.width = 200;
		stick.InnerSprite.width = 60;
		FireButton fire = ScreenButton<FireButton>("FireButton", hud, new Vector3(250f, -150f, 0f));
		fire.FireAnimator = Child("FireAnimator", fire.transform, Vector3.zero).AddComponent<Animator>();
		fire.IsContinuesClick = true;
		JumpButton jump = ScreenButton<JumpButton>("JumpButton", hud, new Vector3(300f, -50f, 0f));
		jump.JumpAnimator = Child("JumpAnimator", jump.transform, Vector3.zero).AddComponent<Animator>();
		ScreenButton<CameraChangeButton>("CameraChangeButton", hud, new Vector3(300f, 100f, 0f));
		PetAttackButton petAttack = ScreenButton<PetAttackButton>("PetAttackButton", hud, new Vector3(150f, -150f, 0f));
		petAttack.PetAttackAnimator = Child("PetAttackAnimator", petAttack.transform, Vector3.zero).AddComponent<Animator>();
		ScrollEvents weapons = Blank(Make<ScrollEvents>("WeaponScroll", hud));
		weapons.transform.localPosition = new Vector3(0f, -150f, 0f);
		weapons.Buttons = new[] { Make<UITexture>("Weapon0", weapons.transform), Make<UITexture>("Weapon1", weapons.transform) };
		weapons.TopLeft = Child("TopLeft", weapons.transform, new Vector3(-60f, 40f, 0f)).transform;
		weapons.TopRight = Child("TopRight", weapons.transform, new Vector3(60f, 40f, 0f)).transform;
		weapons.BottomLeft = Child("BottomLeft", weapons.transform, new Vector3(-60f, -40f, 0f)).transform;
		weapons.BottomRight = Child("BottomRight", weapons.transform, new Vector3(60f, -40f, 0f)).transform;
		// The buttons that turn the player to the first enemy, the first enemy pet or our pet, that bring the next pet, and the
		// chat's, which opens the keyboard.
		Button(window.gameObject, "btnRotateToEnemy", "RotatePlayerToEnemy");
		Button(window.gameObject, "btnRotateToEnemyPet", "RotatePlayerToEnemyPet");
		Button(window.gameObject, "btnRotateToPet", "RotatePlayerToPet");
		Button(window.gameObject, "btnPetRespawn", "OnBtnPetRespawnClick");
		Button(window.gameObject, "btnChat", "OpenChat");
		// A button a foe, with the foe's colour: it sends our pet at him.
		PetTargetWidget targets = Make<PetTargetWidget>("PetTargetWidget", hud);
		targets.buttons = new UIButton[4];
		targets.sprites = new UISprite[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject target = Button(targets.gameObject, "BtnPetAttackEnemy" + (i + 1), "OnBtnPetAttackEnemy" + (i + 1), targets);
			targets.buttons[i] = target.GetComponent<UIButton>();
			targets.sprites[i] = target.AddComponent<UISprite>();
		}
		HitMarks marks = Blank(Make<HitMarks>("HitMarks", hud));
		marks.marks = new UIWidget[8];
		for (int i = 0; i < marks.marks.Length; i++)
		{
			marks.marks[i] = Make<UISprite>("Mark" + i, marks.transform);
		}
		Blank(Make<RespawnFadeEffect>("RespawnFade", hud));

		WorldHUD world = Make<WorldHUD>("WorldHUD", hud.parent);
		world.playerInfoPrefab = EngineHost.NewPrefab("Match/PlayerInfoHUD");
		Blank(world.playerInfoPrefab.AddComponent<PlayerInfoHUD>());
		world.playerInfoPrefab.AddComponent<HUDcontrol>().container = world.playerInfoPrefab.AddComponent<UIWidget>();
		world.playerFlyPrefab = EngineHost.NewPrefab("Match/PlayerFlyHUD");
		Blank(world.playerFlyPrefab.AddComponent<PlayerFlyHUD>());
		world.playerFlyPrefab.AddComponent<HUDcontrol>().container = world.playerFlyPrefab.AddComponent<UIWidget>();
	}

	/// <summary>A state bar: icon, health, armour, level and name.</summary>
	static StateBar Bar(string name, Transform parent)
	{
		return Blank(Make<StateBar>(name, parent));
	}

	/// <summary>A touch button of the HUD at its place on the UI, with its outer sprite.</summary>
	static T ScreenButton<T>(string name, Transform parent, Vector3 position) where T : BaseGameButton
	{
		T button = Blank(Make<T>(name, parent));
		button.transform.localPosition = position;
		button.OuterSprite.width = 100;
		return button;
	}

	/// <summary>An NGUI button wired to the public handler of the target (the parent's window by default), as the scene wires it.</summary>
	static GameObject Button(GameObject parent, string name, string handler, MonoBehaviour target = null)
	{
		GameObject go = Child(name, parent.transform, Vector3.zero);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(target != null ? target : parent.GetComponent<BaseWindow>(), handler));
		return go;
	}

	/// <summary>The button calls the handler on a tap, as the scene wires it.</summary>
	static void Wire(UIButton button, MonoBehaviour target, string handler)
	{
		Ensure<BoxCollider>(button.gameObject);
		button.onClick.Add(new EventDelegate(target, handler));
	}

	/// <summary>A blank child at a local position.</summary>
	static GameObject Child(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = localPosition;
		return go;
	}
}

/// <summary>
/// The events that the attack clips send at their strike frame: the model's animator starting an attack (the "IsAttack"
/// bool for a player, an attack state for a pet) is followed by StrikeFX and Attack (WaitForAnimation's) and
/// PlayAnimation (FXAnimator's) to the model's scripts.
/// </summary>
public class AnimationEvents : MonoBehaviour
{
	Animator animator;
	bool attacking;
	float lastTime;

	void Awake()
	{
		animator = GetComponent<Animator>();
	}

	void Update()
	{
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		bool attack = animator.GetBool("IsAttack") || state.IsName("Base Layer.attackSuperAbility");
		for (int i = 1; i <= 3; i++)
		{
			attack |= state.IsName("Base Layer.attack" + i);
		}
		// A new attack starts the clip again, so a replayed attack state counts as another strike.
		if (attack && (!attacking || state.normalizedTime < lastTime))
		{
			SendMessage("StrikeFX", SendMessageOptions.DontRequireReceiver);
			SendMessage("Attack", SendMessageOptions.DontRequireReceiver);
			SendMessage("PlayAnimation", SendMessageOptions.DontRequireReceiver);
		}
		attacking = attack;
		lastTime = state.normalizedTime;
	}
}
