using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle: an offline match entered from the menu's single battle, with a bot; and the rules it rests on.
/// </summary>
public class BattleTest
{
	[Fact]
	public void AnOfflineBattleFromSpawnToTheRoundsReward()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// A player past the training camp (bots come only then) and the menu guide (so the x3 offer's banner is up), in the
			// leather armour; the room's bots stand still.
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Do(() => ProtectedPrefs.SaveInt("TutorialMenuStatus", 4));
			game.Do(() => RoomData.botsEnabled = false);
			game.Do(() => Settings.equippedItems[(int)ShopItemTypes.Armor] = "armor_leather");
			int coins = game.Read(() => Settings.CoinsCount);
			string screen = game.Type("tap BtnSingleBattle", "tap btnPlay", "run 2", "show");
			Assert.Contains("scene: 3", screen);
			Assert.Contains("windows: GameWindow", screen);
			Assert.DoesNotContain("X3Banner", screen);

			// Our player spawned; the HUD shows its health, armour and level.
			Assert.Equal(1f, game.Read(() => GameWindow.Instance.ourPlayerStateBar.HealthBar.fillAmount));
			Assert.Equal(1f, game.Read(() => GameWindow.Instance.ourPlayerStateBar.ArmorBar.fillAmount));
			Assert.Equal("0", game.Read(() => GameWindow.Instance.ourPlayerStateBar.Level.text));

			// The stick, pushed up in the lower left of the screen, walks the player forward.
			float start = game.Read(() => GameController.ourGameUnitPlayer.gameObject.transform.position.z);
			game.Do(() => Input.TouchBegin(1, new Vector2(200f, 150f)));
			game.Type("run 0.1");
			game.Do(() => Input.TouchMove(1, new Vector2(200f, 250f)));
			game.Type("run 1");
			game.Do(() => Input.TouchEnd(1));
			Assert.True(game.Read(() => GameController.ourGameUnitPlayer.gameObject.transform.position.z) > start + 3f);

			// A bot comes, and with it the one pet-target button for it; standing before us, it loses armour and hit points to
			// the held fire button, and its death counts.
			screen = game.Type("run 10", "show");
			Assert.Contains("BtnPetAttackEnemy1", screen);
			Assert.DoesNotContain("BtnPetAttackEnemy2", screen);
			game.Do(PlaceBotAhead);
			int life = game.Read(BotLife);
			game.Do(() => Touch(5, "FireButton"));
			game.Type("run 1");
			Assert.True(game.Read(BotLife) < life);
			for (int i = 0; i < 20 && game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.killCount) == 0; i++)
			{
				game.Type("run 0.5");
			}
			game.Do(() => Input.TouchEnd(5));
			Assert.Equal(1, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.killCount));
			Assert.Contains("lbCountOurKill: 1", game.Type("show"));

			// A summoned pet, sent with the pet attack button at the bot (back from its death) before us, attacks it.
			game.Type("run 5", "tap BtnSummonPet1", "run 1");
			game.Do(PlaceBotAhead);
			game.Type("run 0.1");
			life = game.Read(BotLife);
			game.Do(() => Touch(6, "PetAttackButton"));
			game.Type("run 0.1");
			game.Do(() => Input.TouchEnd(6));
			game.Type("run 4");
			Assert.True(game.Read(() => GameController.anotherGameUnitPlayer.baseMOBAI.instTarget == GameController.enemyGameUnitPlayerList[0]));
			Assert.True(game.Read(BotLife) < life);

			// Our player's death fades the screen out, then it respawns, whole, at a resurrect point as the screen fades in.
			// (The first blow takes what armour is left, the second the hit points.)
			game.Do(() => GameController.ourGameUnitPlayer.damageReciver.ApplyDamage(1000, 0));
			game.Type("run 0.1");
			game.Do(() => GameController.ourGameUnitPlayer.damageReciver.ApplyDamage(1000, 0));
			game.Type("run 4");
			Assert.Equal(0, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints));
			Assert.True(game.Read(() => RespawnFadeEffect.Instance.PlayerRespawnFadeEffectSprite.alpha) > 0.5f);
			game.Type("run 2");
			Assert.Equal(100, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints));
			Assert.True(game.Read(() => RespawnFadeEffect.Instance.PlayerRespawnFadeEffectSprite.alpha) < 0.1f);
			Assert.True(game.Read(AtResurrectPoint));

			// The round's end shows the results; the won round pays its coins and exp, and the new level shows its window.
			screen = game.Type("run 170", "show");
			Assert.Contains("StatisticsWindow", screen);
			Assert.Contains("StateWindow: YOU WIN", screen);
			Assert.Contains("RewardWindow", screen);
			Assert.Contains("LevelUpWindow", screen);
			Assert.Contains("previousLvl: 1 LVL", screen);
			Assert.Equal(100, game.Read(() => Settings.playerExp));
			Assert.Equal(coins + 50, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void ArmourTakesTheHitsBeforeHitPointsAndAKillByAPetCountsForItsOwner()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("tap BtnSingleBattle", "tap btnPlay", "run 12");
			game.Do(() => RoomData.botsEnabled = false);
			game.Do(FreshBot);
			game.Do(() => Bot().damageReciver.ApplyDamage(30, 0));
			game.Type("run 0.1");
			Assert.Equal(70, game.Read(() => Bot().gameUnitInfo.armorPoints));
			Assert.Equal(100, game.Read(() => Bot().gameUnitInfo.hitPoints));
			game.Do(() => Bot().damageReciver.ApplyDamage(90, 0));
			game.Type("run 0.1");
			Assert.Equal(0, game.Read(() => Bot().gameUnitInfo.armorPoints));
			Assert.Equal(100, game.Read(() => Bot().gameUnitInfo.hitPoints));
			game.Do(() => Bot().damageReciver.ApplyDamage(40, 0));
			game.Type("run 0.1");
			Assert.Equal(60, game.Read(() => Bot().gameUnitInfo.hitPoints));

			// The bot's death by our pet's blow is our player's kill.
			game.Type("tap BtnSummonPet1", "run 1");
			game.Do(() => Bot().damageReciver.ApplyDamage(1000, GameController.anotherGameUnitPlayer.photonView.viewID));
			game.Type("run 0.2");
			Assert.Equal(1, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.killCount));
		}
	}

	[Fact]
	public void TheChatButtonOpensTheKeyboardWhoseLineReachesTheChatAfterOurColouredName()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Do(() => Settings.PlayerName = "Hero");
			game.Type("tap BtnSingleBattle", "tap btnPlay", "run 3", "tap btnChat", "type keyboard hello", "run 0.1");
			string line = game.Read(() => "[" + ChatController.instance.GetPlayerColorById(GameController.ourGameUnitPlayer.photonView.viewID) + "]Hero[-]: hello");
			Assert.Equal(line, game.Read(() => ChatController.instance.messages.Last()));

			// An empty line sends nothing.
			int count = game.Read(() => ChatController.instance.messages.Count);
			game.Type("tap btnChat", "type keyboard", "run 0.1");
			Assert.Equal(count, game.Read(() => ChatController.instance.messages.Count));
		}
	}

	[Fact]
	public void ExpGivesTheLevelByTheTable()
	{
		Assert.Equal(0, GameUnitExp.GetLevelByExp(99, ExpTableType.Player));
		Assert.Equal(1, GameUnitExp.GetLevelByExp(100, ExpTableType.Player));
		Assert.Equal(2, GameUnitExp.GetLevelByExp(300, ExpTableType.Player));
		Assert.Equal(15, GameUnitExp.GetLevelByExp(50000, ExpTableType.Player));
		Assert.Equal(3, GameUnitExp.GetLevelByExp(50000, ExpTableType.Pet));
	}

	[Fact]
	public void TheBotsInAnOfflineBattleAreCappedByThePlayersLevel()
	{
		Assert.Equal(1, BotsAfterAWhile(() => Settings.playerExp = 0));
		Assert.Equal(2, BotsAfterAWhile(() => Settings.playerExp = 300));
		Assert.Equal(3, BotsAfterAWhile(() => Settings.playerExp = 1000));
	}

	[Fact]
	public void InAnOnlineMatchOurWeaponIsSpawnedOverTheNetworkIntoOurHand()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// The battle button's room is online: our weapon is made through Photon, so the others see it, and is put in our hand.
			game.Type("run 3", "tap btnBattle", "run 0.5", "tap btnPlay", "run 3");
			Assert.False(game.Read(() => PhotonNetwork.offlineMode));
			Assert.True(game.Read(() => GameController.ourGameUnitPlayer.characterMotor.curWeaponPlayer.photonView.viewID) > 0);
			Assert.True(game.Read(() => GameController.ourGameUnitPlayer.characterMotor.curWeaponPlayer.transform.parent == GameController.ourGameUnitPlayer.characterMotor.positionWeapon.transform));
		}
	}

	[Fact]
	public void OurPlayerRespawnsWhenItsKillerIsGoneBeforeItsDeathIsHandled()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("tap BtnSingleBattle", "tap btnPlay", "run 12");
			game.Do(() => RoomData.botsEnabled = false);
			// The bot leaves the match, and its last blow (a shot still on its way) takes our hit points.
			game.Do(() =>
			{
				goneKillerViewId = Bot().photonView.viewID;
				Object.Destroy(Bot().gameObject);
			});
			game.Type("run 0.1");
			game.Do(() => GameController.ourGameUnitPlayer.damageReciver.ApplyDamage(1000, goneKillerViewId));
			game.Type("run 0.1");
			Assert.Equal(0, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints));
			game.Type("run 6");
			Assert.Equal(100, game.Read(() => GameController.ourGameUnitPlayer.gameUnitInfo.hitPoints));
		}
	}

	/// <summary>The bots in an offline battle a minute after it begins, for a player of the exp that the action sets.</summary>
	static int BotsAfterAWhile(System.Action setExp)
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 2");
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Do(() => RoomData.botsEnabled = false);
			game.Do(setExp);
			game.Type("tap BtnSingleBattle", "tap btnPlay", "run 60");
			return game.Read(() => GameController.enemyGameUnitPlayerList.Count);
		}
	}

	// In the game's domain: the view id of a killer that has left the match.
	static int goneKillerViewId;

	// In the game's domain: the first bot, its armour and hit points together, placing it before our player.
	static GameUnit Bot()
	{
		return GameController.enemyGameUnitPlayerList[0];
	}

	static void FreshBot()
	{
		Bot().gameUnitInfo.maxArmorPoints = 100;
		Bot().gameUnitInfo.ResetHitPoints();
	}

	static int BotLife()
	{
		return Bot().gameUnitInfo.armorPoints + Bot().gameUnitInfo.hitPoints;
	}

	static void PlaceBotAhead()
	{
		Bot().gameObject.transform.position = GameController.ourGameUnitPlayer.gameObject.transform.position + new Vector3(0f, 0f, 5f);
	}

	/// <summary>A finger put down on the HUD object of that name, where the UI camera shows it.</summary>
	static void Touch(int finger, string name)
	{
		Vector3 point = UICamera.mainCamera.WorldToScreenPoint(GameObject.Find(name).transform.position);
		Input.TouchBegin(finger, new Vector2(point.x, point.y));
	}

	static bool AtResurrectPoint()
	{
		Vector3 position = GameController.ourGameUnitPlayer.gameObject.transform.position;
		return LevelManager.instance.ResurrectPoints.Any(p => Mathf.Abs(p.transform.position.x - position.x) < 0.01f && Mathf.Abs(p.transform.position.z - position.z) < 0.01f);
	}
}
