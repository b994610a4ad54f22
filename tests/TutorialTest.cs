using UnityEngine;
using Xunit;

/// <summary>
/// The three tutorials of a new player, through the host's scenes: the training camp (map 8), the menu guide and the
/// first PvE island's.
/// </summary>
public class TutorialTest
{
	// Where a finger presses the HUD object of that name.
	static Vector2 OnScreen(string name)
	{
		return UICamera.mainCamera.WorldToScreenPoint(GameObject.Find(name).transform.position);
	}

	static int CampStep()
	{
		return GameTutorialController.Instance.tutorialCurrentStep;
	}

	[Fact]
	public void TheTrainingCampRunsFromItsFirstMessageToItsExitAndASecondStartSkipsIt()
	{
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			string screen = game.Type("run 3", "tap BtnTraining", "run 1", "show");
			Assert.Contains("scene: 8 Tutorial", screen);
			Assert.Contains("WELCOME TO THE TRAINING CAMP", screen);

			// The stick: a finger held on it and slid up (forward) to the first checkpoint, then right to the second, then
			// up to the platform, where a second finger holds Jump while the first stays down.
			game.Type("run 2", "hold Joystick 0 60", "run 1");
			Assert.Equal(3, game.Read(() => CampStep()));
			game.Type("lift 1", "hold Joystick 60 0", "run 1", "lift");
			Assert.Equal(4, game.Read(() => CampStep()));
			Assert.Contains("finger 2 is down", game.Type("hold Joystick 0 60", "run 0.6", "hold JumpButton"));
			game.Type("run 0.5");
			Assert.Equal(5, game.Read(() => CampStep()));
			game.Type("lift", "run 2");

			// Closer to the dummy bot, then fire at it until it falls.
			game.Type("touch Joystick 0.4 0 60", "touch FireButton 0.3");
			Assert.Contains("lbCountOurKill: 1", game.Type("run 5", "show"));
			Assert.Equal(6, game.Read(() => CampStep()));
			game.Type("run 4");

			// The weapon swipe, the pet's summon, and the pet sent at the second bot.
			Assert.Equal(7, game.Read(() => CampStep()));
			game.Type("touch WeaponScroll 0.1 40 0", "run 1");
			Assert.Equal(8, game.Read(() => CampStep()));
			Assert.Contains("SEND YOUR PET TO FIGHT", game.Type("tap BtnSummonPet1", "run 2", "show"));
			for (int i = 0; i < 12 && game.Read(() => CampStep()) == 9; i++)
			{
				game.Type("touch PetAttackButton 0.3", "run 0.7");
			}
			Assert.Contains("TRAINING IS COMPLETED", game.Type("show"));

			screen = game.Type("run 8", "show");
			Assert.Contains("scene: 1 Menu", screen);
			Assert.True(game.Read(() => Settings.isGameTutorialDone()));
			Assert.False(game.Read(() => PhotonNetwork.offlineMode));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			Assert.Contains("scene: 1 Menu", game.Type("run 3", "tap BtnTraining", "run 3", "show"));
		}
	}
	[Fact]
	public void TheMenuGuideShowsItsFirstMessageAndMovesOnAsItsStepsAreDone()
	{
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// Before the training camp the guide waits, and a shop item's tap leaves it unstarted.
			Assert.DoesNotContain("TextInfo", game.Type("run 3", "tap Shop", "run 1", "tap melee_axe", "run 1", "show"));
			Assert.Equal(0, game.Read(() => TutorialMenu.NumberCurentStep));
			// The player back from the camp.
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			string screen = game.Type("run 3", "show");
			Assert.Contains("TextInfo: First, visit Pets shop to find yourself a new pet", screen);
			Assert.Contains("LabelCoins: 230", screen);

			// The pets' shop opens: the message gives way to the arrow on its first item, whose tap moves on to its buy.
			screen = game.Type("tap BtnPet", "run 1", "show");
			Assert.Contains("WindowShopGun", screen);
			Assert.DoesNotContain("TextInfo", screen);
			Assert.Equal(2, game.Read(() => TutorialMenu.NumberSavedStep));
			game.Type("tap Icon_Dragon1", "run 1");
			Assert.Equal(3, game.Read(() => TutorialMenu.NumberSavedStep));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// A restart resumes the guide at the start of its phase, and its end button ends it.
			Assert.Contains("TextInfo: First, visit Pets shop", game.Type("run 3", "show"));
			game.Type("tap BtnTutorFinished", "run 1");
			Assert.True(game.Read(() => Settings.isMenuTutorialDone()));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			Assert.DoesNotContain("TextInfo", game.Type("run 3", "show"));
		}
	}
	static int PvEStep()
	{
		return GamePvETutorialController.Instance.tutorialCurrentStep;
	}

	// A mob stands to be shot: none of the live ones is weakened to a fifth of its hit points yet.
	static bool NoMobWeakened()
	{
		foreach (GameUnit mob in GameController.enemyGameUnitPokemonList)
		{
			if (mob.gameUnitInfo.hitPoints > 0 && mob.gameUnitInfo.hitPoints <= mob.gameUnitInfo.maxHitPoints * 0.2f)
			{
				return false;
			}
		}
		return true;
	}

	[Fact]
	public void ThePvETutorialRunsToItsCatchAndSavesItsFlag()
	{
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			string screen = game.Type("run 3", "tap BtnPvEBattle", "run 2", "show");
			Assert.Contains("scene: 14", screen);
			Assert.Contains("WELCOME TO PIXEL ISLAND", screen);
			game.Type("run 6");

			WeakenAMob(game);
			Assert.Contains("CHOOSE PIXELCUBE", game.Type("run 0.5", "show"));

			// A swipe on the quick items brings the pixel cube (one is granted), whose tap throws it.
			SwipeToThePixelCube(game);
			Assert.Contains("NOW TRY TO CATCH HIM", game.Type("show"));

			// The catch step waits for the catch however long it takes.
			game.Type("run 7");
			Assert.Equal(3, game.Read(() => PvEStep()));
			Assert.False(game.Read(() => Settings.isGamePvETutorialDone()));

			game.Do(() => Input.TouchBegin(2, OnScreen("scrollQuickItems")));
			game.Type("run 0.1");
			game.Do(() => Input.TouchEnd(2));
			Assert.Contains("PIXELMON WAS CATCHED", game.Type("run 1", "show"));
			Assert.True(game.Read(() => Settings.isGamePvETutorialDone()));
			Assert.Contains("TRAINING IS COMPLETED", game.Type("run 6", "show"));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			Assert.DoesNotContain("PIXEL ISLAND", game.Type("run 3", "tap BtnPvEBattle", "run 2", "show"));
			Assert.False(game.Read(() => GamePvETutorialController.isStartedTutorial));
		}
	}

	[Fact]
	public void ThePvETutorialWithThePixelCubeChosenBeforeTheMobIsWeakenedAsksForTheCatch()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 3", "tap BtnPvEBattle", "run 8");
			SwipeToThePixelCube(game);
			WeakenAMob(game);
			Assert.Contains("NOW TRY TO CATCH HIM", game.Type("run 0.5", "show"));
		}
	}

	// Shots, one at a time, until a mob is weakened (a mob shot down is replaced by the next one the spawner sends).
	static void WeakenAMob(HostRunner.Game game)
	{
		for (int i = 0; i < 400 && game.Read(() => PvEStep()) == 1; i++)
		{
			if (game.Read(() => NoMobWeakened()))
			{
				game.Do(() => Input.TouchBegin(1, OnScreen("FireButton")));
				game.Type("run 0.1");
				game.Do(() => Input.TouchEnd(1));
			}
			game.Type("run 0.5");
		}
	}

	static void SwipeToThePixelCube(HostRunner.Game game)
	{
		game.Do(() => Input.TouchBegin(2, OnScreen("scrollQuickItems")));
		game.Type("run 0.1");
		game.Do(() => Input.TouchMove(2, OnScreen("scrollQuickItems") - new Vector2(40f, 0f)));
		game.Type("run 0.1");
		game.Do(() => Input.TouchEnd(2));
		game.Type("run 1");
		Assert.Equal(QuickItemTypes.PixelCube, game.Read(() => ScrollQuickItemsEvents.instance.CurrentItemType));
	}
}
