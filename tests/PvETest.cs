using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The PvE island: entered from the menu's adventure button, a mob, its loot, the pixel cube, the exit portal and the
/// results; and the rules they rest on.
/// </summary>
public class PvETest
{
	[Fact]
	public void AnIslandFromItsMobToTheBankedLoot()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// A player past the island's tutorial, with pixel cubes bought in the shop.
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGamePvETutotialDone", true));
			game.Do(() => ProtectedPrefs.SaveInt(CubeCountKey(), 10));
			// The menu seeds Random from the clock; a fixed seed makes the mobs' hits and the cube's chance repeat.
			game.Do(() => Random.seed = 7);
			string screen = game.Type("tap BtnPvEBattle", "run 4", "show");
			Assert.Contains("scene: 14", screen);

			// A mob stands near the player; the portal stays shut while it lives.
			Assert.True(game.Read(MobDistance) < 15f);
			Assert.False(game.Read(PortalOpen));

			// Held fire kills it; it drops its coins, exp and crystals, which the player walks over and the loot widget counts.
			game.Do(() => Touch(5, "FireButton"));
			for (int i = 0; i < 100 && game.Read(MobAlive); i++)
			{
				game.Type("run 0.1");
			}
			game.Do(() => Input.TouchEnd(5));
			game.Type("run 2");
			Assert.Equal(3, game.Read(() => Object.FindObjectsOfType<LootContainerOnArena>().Length));
			Assert.True(game.Read(PortalOpen));
			Walk(game, true, 2f);
			Assert.Equal(0, game.Read(() => Object.FindObjectsOfType<LootContainerOnArena>().Length));
			Walk(game, false, 2f);
			screen = game.Type("show");
			Assert.Matches("labelCoins: COINS: [1-9]", screen);
			Assert.Matches("labelExp: EXP: [1-9]", screen);

			// The next mob, shot by single taps down to a fifth of its hit points, stands stunned; the pixel cube, chosen on
			// the quick items' scroll and thrown until it catches the mob, lists the pet. (A hard hit may kill a mob before it
			// is stunned; then the next one comes.)
			game.Do(() => Touch(7, "scrollQuickItems"));
			game.Type("run 0.1");
			game.Do(() => Input.TouchMove(7, ScreenOf("scrollQuickItems") + new Vector2(-50f, 0f)));
			game.Type("run 0.5");
			game.Do(() => Input.TouchEnd(7));
			game.Type("run 0.5");
			for (int round = 0; round < 3 && game.Read(() => LootController.inst.container.petIdItemCollectList.Count) == 0; round++)
			{
				for (int i = 0; i < 400 && !game.Read(MobAlive); i++)
				{
					game.Type("run 0.1");
				}
				Assert.True(game.Read(MobDistance) < 15f);
				for (int i = 0; i < 12 && game.Read(MobAlive) && !game.Read(MobStunned); i++)
				{
					game.Do(() => Touch(5, "FireButton"));
					game.Type("run 0.1");
					game.Do(() => Input.TouchEnd(5));
					game.Type("run 0.6");
				}
				for (int i = 0; i < 10 && game.Read(MobAlive) && game.Read(MobStunned) && game.Read(() => LootController.inst.container.petIdItemCollectList.Count) == 0; i++)
				{
					game.Do(() => Touch(8, "scrollQuickItems"));
					game.Type("run 0.1");
					game.Do(() => Input.TouchEnd(8));
					game.Type("run 0.5");
				}
			}
			// The catching cube lands, tells of the catch, and takes the mob in.
			screen = game.Type("show");
			for (int i = 0; i < 40 && !screen.Contains("Nice catch!"); i++)
			{
				screen = game.Type("run 0.1", "show");
			}
			Assert.True(screen.Contains("Nice catch!"), screen);
			Assert.Matches(@"labelPets: PETS: \[\w+ c=1", screen);
			game.Type("run 8");
			Assert.False(game.Read(() => GameController.enemyGameUnitPokemonList.Any()));
			Assert.True(game.Read(() => ProtectedPrefs.LoadInt(CubeCountKey()) < 10));

			// Through the open portal the match ends in the results; a sold card adds its coins, and leaving banks the loot.
			int coins = game.Read(() => LootController.inst.container.coins);
			int crystals = game.Read(() => LootController.inst.container.crystals);
			int exp = game.Read(() => LootController.inst.container.exp);
			Assert.True(crystals > 0);
			Walk(game, false, 2f);
			screen = game.Type("run 1", "show");
			Assert.Contains("windows: PVEWindow", screen);
			Assert.Contains("coins: +" + coins, screen);
			screen = game.Type("tap btnSell", "show");
			Assert.Contains("coins: +" + (coins + 70), screen);
			screen = game.Type("tap btnExit", "run 3", "show");
			Assert.Contains("scene: 1 Menu", screen);
			Assert.Equal(coins + 70, game.Read(() => Settings.CoinsCount));
			Assert.Equal(crystals, game.Read(() => Settings.CrystalCount));
			Assert.Equal(exp, game.Read(() => Settings.playerExp));
		}
	}

	[Fact]
	public void TheSpawnerChoosesItsMobsByWeight()
	{
		using (HostRunner.Game game = Island())
		{
			// The island's spawner: Wolf1 weighs 100, Dragon1 50, so two draws in three are wolves.
			float wolves = game.Read(() => SpawnShare("Wolf1(Clone)", 300));
			Assert.InRange(wolves, 0.58f, 0.75f);
		}
	}

	[Fact]
	public void ThePixelCubeCatchesByAChanceThatFallsWithTheMobsLevel()
	{
		using (HostRunner.Game game = Island())
		{
			// 41 in 100 up to level 5, 10 fewer each 5 levels more, none from level 26.
			Assert.InRange(game.Read(() => CatchShare(1, 200)), 0.31f, 0.51f);
			Assert.InRange(game.Read(() => CatchShare(11, 200)), 0.12f, 0.30f);
			Assert.Equal(0f, game.Read(() => CatchShare(26, 60)));
		}
	}

	[Fact]
	public void BankingTurnsANewPetIntoItsGradeAndDuplicatesIntoCoins()
	{
		using (HostRunner.Game game = Island())
		{
			// Three wolves of grade 1 (not owned), two dragons of grade 0 (owned from the start), a golem (locked until
			// level 3): the wolf is unlocked at grade 1, and the other two wolves, both dragons and the golem pay 70 each.
			game.Do(() => LootController.inst.AddPetIdItem("pet_wolf", 3, 1));
			game.Do(() => LootController.inst.AddPetIdItem("PetGolem_1", 2, 0));
			game.Do(() => LootController.inst.AddPetIdItem("pet_golem", 1, 0));
			game.Do(() => GameWindow.Instance.StopGame());
			game.Type("run 1", "tap btnExit", "run 3");
			Assert.True(game.Read(() => ProtectedPrefs.LoadBool("pet_wolf")));
			Assert.Equal(1, game.Read(() => ProtectedPrefs.LoadInt("pet_wolfGrade")));
			Assert.Equal(0, game.Read(() => ProtectedPrefs.LoadInt("PetGolem_1Grade")));
			Assert.False(game.Read(() => ProtectedPrefs.LoadBool("pet_golem")));
			Assert.Equal(5 * 70, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void ACardSellsAllItsPetsOnceForTheirPrice()
	{
		using (HostRunner.Game game = Island())
		{
			// Two wolves on one card sell for 2 × 70 coins and are gone: banking neither unlocks a wolf nor pays again.
			game.Do(() => LootController.inst.AddPetIdItem("pet_wolf", 2, 0));
			game.Do(() => GameWindow.Instance.StopGame());
			string screen = game.Type("run 1", "tap btnSell", "show");
			Assert.Contains("coins: +140", screen);
			game.Type("tap btnExit", "run 3");
			Assert.Equal(140, game.Read(() => Settings.CoinsCount));
			Assert.False(game.Read(() => ProtectedPrefs.LoadBool("pet_wolf")));
		}
	}

	[Fact]
	public void APetsCooldownEndsAfterThePauseMenu()
	{
		using (HostRunner.Game game = Island())
		{
			// A player past the training camp (the menu button's rule), the pet summoned, then the pause menu opened and
			// closed during its cooldown: the cooldown still ends.
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("tap BtnSummonPet1", "run 2", "tap btnMenu", "run 1", "tap ResumeButton", "run 35");
			Assert.Equal(1f, game.Read(() => GameWindow.Instance.PetButtonFill[0].fillAmount));
		}
	}

	/// <summary>A new game in the first island, its PvE tutorial done, its mob spawned.</summary>
	static HostRunner.Game Island()
	{
		HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs());
		game.Type("run 2");
		game.Do(() => ProtectedPrefs.SaveBool("IsGamePvETutotialDone", true));
		game.Do(() => Random.seed = 7);
		game.Type("tap BtnPvEBattle", "run 4");
		return game;
	}

	static string CubeCountKey()
	{
		return ShopPreloader.ShopCatInfo[(int)QuickItemTypes.PixelCube] + "Count";
	}

	static MobSpawner Spawner()
	{
		return Object.FindObjectOfType<MobSpawner>();
	}

	static float MobDistance()
	{
		return (Spawner().mainGO.transform.position - GameController.ourGameUnitPlayer.gameObject.transform.position).magnitude;
	}

	static bool MobAlive()
	{
		return Spawner().mainGO != null && Spawner().mainGO.GetComponent<GameUnitInfo>().hitPoints > 0;
	}

	static bool MobStunned()
	{
		return Spawner().mainGO != null && Spawner().mainGO.GetComponent<BaseMOBAI>().isStuned();
	}

	static bool PortalOpen()
	{
		return Object.FindObjectOfType<ExitPortal>().effectObject.activeSelf;
	}

	/// <summary>Of so many draws of the spawner, the share that spawned the mob of that name.</summary>
	static float SpawnShare(string mob, int draws)
	{
		int hits = 0;
		for (int i = 0; i < draws; i++)
		{
			Spawner().InitRandom();
			EngineHost.Step();
			hits += Spawner().mainGO.name == mob ? 1 : 0;
		}
		return (float)hits / draws;
	}

	/// <summary>Of so many pixel cubes, each thrown at a new stunned mob of that level beside the player, the share that caught it.</summary>
	static float CatchShare(int level, int throws)
	{
		int caught = 0;
		for (int i = 0; i < throws; i++)
		{
			Spawner().InitRandom();
			EngineHost.Step();
			EngineHost.Step();
			GameObject mob = Spawner().mainGO;
			mob.GetComponent<BaseMOBMotor>().startLevel = level;
			mob.GetComponent<BaseMOBAI>().isStunned = true;
			int before = LootController.inst.container.petIdItemCollectList.Sum(p => p.count);
			QuickItemsController.UseItem(QuickItemTypes.PixelCube, false);
			caught += LootController.inst.container.petIdItemCollectList.Sum(p => p.count) - before;
		}
		return (float)caught / throws;
	}

	/// <summary>Pushes the stick (lower left of the screen) up (forward) or down for so many seconds.</summary>
	static void Walk(HostRunner.Game game, bool forward, float seconds)
	{
		game.Do(() => Input.TouchBegin(1, new Vector2(200f, 150f)));
		game.Type("run 0.1");
		if (forward)
		{
			game.Do(() => Input.TouchMove(1, new Vector2(200f, 250f)));
		}
		else
		{
			game.Do(() => Input.TouchMove(1, new Vector2(200f, 50f)));
		}
		game.Type("run " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
		game.Do(() => Input.TouchEnd(1));
	}

	static Vector2 ScreenOf(string name)
	{
		Vector3 point = UICamera.mainCamera.WorldToScreenPoint(GameObject.Find(name).transform.position);
		return new Vector2(point.x, point.y);
	}

	/// <summary>A finger put down on the HUD object of that name, where the UI camera shows it.</summary>
	static void Touch(int finger, string name)
	{
		Input.TouchBegin(finger, ScreenOf(name));
	}

	// ---- The pixel cube's landing, the stun's effect, the pets' list ----

	[Fact]
	public void EachPixelCubeOpensOnceThoughItLandsAgainstAnother()
	{
		using (HostRunner.Game game = Island())
		{
			// Two cubes thrown in a row at a stunned mob of level 26 (no catch): the second lands against the first, yet each
			// opens once, with one effect.
			for (int i = 0; i < 2; i++)
			{
				game.Do(() => Spawner().mainGO.GetComponent<BaseMOBMotor>().startLevel = 26);
				game.Do(() => Spawner().mainGO.GetComponent<BaseMOBAI>().isStunned = true);
				game.Do(() => QuickItemsController.UseItem(QuickItemTypes.PixelCube, false));
				game.Type("run 0.7");
			}
			game.Type("run 1.5");
			Assert.Equal(2, game.Read(() => Object.FindObjectsOfType<PixelCube>().Length));
			Assert.Equal(2, game.Read(() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "PixelCube_FX(Clone)")));
		}
	}

	[Fact]
	public void TheStunEffectGoesWhenTheMobRecovers()
	{
		using (HostRunner.Game game = Island())
		{
			// Wounded below a fifth of its hit points, the mob stands stunned under the stun effect; when the stun has run out and
			// it has healed past a fifth, it fights again and the effect is gone.
			game.Do(() => Spawner().mainGO.GetComponent<GameUnitInfo>().hitPoints = Spawner().mainGO.GetComponent<GameUnitInfo>().maxHitPoints / 5 - 2);
			game.Type("run 1");
			Assert.True(game.Read(MobStunned));
			Assert.Equal(1, game.Read(StunEffects));
			game.Type("run 20");
			Assert.False(game.Read(MobStunned));
			Assert.Equal(0, game.Read(StunEffects));
		}
	}

	[Fact]
	public void APrefabWithoutAMotorLeavesThePetsListed()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// A MON prefab that is no pet (no motor) among the pets: the others are still listed and the chosen pet set.
			game.Type("run 2");
			game.Do(() => EngineHost.NewPrefab("MOB/MON/Egg").AddComponent<GameUnitInfo>());
			game.Do(() => ProtectedPrefs.SaveBool("IsGamePvETutotialDone", true));
			game.Type("tap BtnPvEBattle", "run 4");
			Assert.True(game.Read(() => PetManager.Instance.listPetInfoAll.Count) > 0);
			Assert.NotNull(game.Read(() => PetManager.Instance.petInfos[0].namePet));
		}
	}

	static int StunEffects()
	{
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == "Stun(Clone)");
	}
}
