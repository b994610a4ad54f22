/*
 * Drives the game's bank through HostRunner. Each test starts a game on a prefs store, sends typed
 * commands with game.Type, runs code inside the game with game.Do, and reads state back with
 * game.Read or from the text a "show" command returns. The using blocks dispose each game when its
 * test ends. A test that passes one prefs value to two Start calls sees, in the second game, what
 * the first one saved. The paths checked are the x3 offer on packs, purchases simulated through
 * GoogleIABManager, and the daily ladder of free videos.
 */
using UnityEngine;
using Xunit;

public class BankTest
{
	// The host's x3 offer is on for the first hour; coins_1000 is a pack of 1000 coins, crystals_10 one of 10 crystals,
	// and the day's videos give 10, 20, 30, 40 and 50 coins.

	[Fact]
	public void TheBankOpensFromTheMoneyBarAndAnUnpaidPurchaseCreditsNothing()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// Saved before the first "run" step, so the game runs from its start with this flag
			// already in its prefs.
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			string screen = game.Type("run 3", "tap ButtonAddCoins", "run 1", "show");
			int coins = game.Read(() => Settings.CoinsCount);
			Assert.Contains("windows: IndicatorsMoneyWindow, BankWindow", screen);
			// The x3 label is the pack's amount tripled: 15000 × 3 = 45000, and on the crystals
			// tab 150 × 3 = 450.
			Assert.Contains("coins_15000 x3 now: 45000", screen);
			// Only hours and minutes are matched because the seconds depend on how long the runs
			// took; 00:59 means less than a minute of the offer's hour has gone.
			Assert.Contains("TIME LEFT: 00:59:", screen);

			screen = game.Type("tap CrystalsBtn", "show");
			Assert.Contains("crystals_150 x3 now: 450", screen);
			Assert.DoesNotContain("coins_1000", screen);

			// No purchase success is simulated after this tap, so nothing may be credited:
			// crystals stay at their fresh-prefs 0, and coins stay at the value read before.
			game.Type("tap Buy crystals_10");
			Assert.Equal("Waiting", game.Read(() => LoadingWindow.Instance.LabelInfo.text));
			Assert.False(game.Read(() => LoadingWindow.Instance.isShown));
			Assert.False(game.Read(() => BankController.bank.internetBlock));
			Assert.Equal(0, game.Read(() => Settings.CrystalCount));
			Assert.Equal(coins, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void AFreeVideoGrantsItsCoinsOnceAndMovesTheLadderOn()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("run 3", "tap ButtonFreeCoins");
			int coins = game.Read(() => Settings.CoinsCount);
			// The player clicks the ad while the video plays, then watches it to the end.
			game.Type("tap Video1");
			// The click comes before any "run" step, so the next assertion checks that clicking
			// during the video pays nothing by itself.
			game.Do(() => AppodealScript.ins.onVideoClicked());
			Assert.Equal(coins, game.Read(() => Settings.CoinsCount));
			game.Type("run 1");
			// One run step lets the video finish; Video1 is the ladder's first rung and pays 10.
			Assert.Equal(coins + 10, game.Read(() => Settings.CoinsCount));
			Assert.True(game.Read(() => Settings.IsSound));
			Assert.True(game.Read(() => Settings.IsMusic));

			string screen = game.Type("tap Video1", "run 1", "show");
			Assert.Equal(coins + 10, game.Read(() => Settings.CoinsCount));
			Assert.Contains("LabelCoins: " + (coins + 10), screen);
			Assert.Contains("Video1 watched: watched", screen);
			Assert.Contains("Video2 watch: watch", screen);

			game.Type("tap Video2", "run 1");
			// Video2 pays the second rung's 20, taking the total from coins + 10 to coins + 30,
			// and the saved ladder index reaches 2.
			Assert.Equal(coins + 30, game.Read(() => Settings.CoinsCount));
			Assert.Equal(2, game.Read(() => ProtectedPrefs.LoadInt("RewardsInterstatialIndex")));
		}
	}

	/// <summary>
	/// Static, so the ad script cleared in one game.Do lambda can be put back by a later one.
	/// </summary>
	static AppodealScript adScript;

	[Fact]
	public void AVideoTappedWithoutTheAdScriptGivesSoundMusicAndTheNextTapBack()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("run 3", "tap ButtonFreeCoins");
			int coins = game.Read(() => Settings.CoinsCount);
			game.Do(() => { adScript = AppodealScript.ins; AppodealScript.ins = null; });
			game.Type("tap Video1", "run 1");
			Assert.True(game.Read(() => Settings.IsSound));
			Assert.True(game.Read(() => Settings.IsMusic));

			game.Do(() => AppodealScript.ins = adScript);
			// Video1 still pays its 10 here, so the tap made while AppodealScript.ins was null did
			// not use up the rung.
			game.Type("tap Video1", "run 1");
			Assert.Equal(coins + 10, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void TheLadderIsDoneForTheDayAndStartsAgainOnTheNext()
	{
		string prefs = HostRunner.NewPrefs();
		int coins;
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("run 3", "tap ButtonFreeCoins");
			coins = game.Read(() => Settings.CoinsCount);
			for (int i = 1; i <= 5; i++)
			{
				game.Type("tap Video" + i, "run 1");
			}
			// The five rungs add up to 10 + 20 + 30 + 40 + 50 = 150.
			Assert.Equal(coins + 150, game.Read(() => Settings.CoinsCount));
			Assert.True(game.Read(() => DailyCoinsController.Instance.labelFinal.enabled));
			Assert.False(game.Read(() => IndicatorsMoneyWindow.Instance.transform.Find("ButtonFreeCoins").gameObject.activeSelf));
		}
		// Started again on the same prefs value, so this game sees the finished ladder and the day
		// saved by the first one.
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// The same day: nothing more to watch.
			game.Type("run 3", "tap ButtonAddCoins", "tap FreeCoinsBtn");
			coins = game.Read(() => Settings.CoinsCount);
			game.Type("tap Video1", "run 1");
			Assert.Equal(coins, game.Read(() => Settings.CoinsCount));

			// The saved day set back, as a day passing leaves it: the ladder starts again at its first video.
			game.Do(() => ProtectedPrefs.SaveInt("RewardsTotalDays", DailyCoinsController.DayInstall - 1));
			game.Type("tap CoinsBtn", "tap FreeCoinsBtn", "tap Video1", "run 1");
			Assert.Equal(coins + 10, game.Read(() => Settings.CoinsCount));
			// An index of 1 after one video shows the ladder started over instead of carrying on
			// from the first game.
			Assert.Equal(1, game.Read(() => ProtectedPrefs.LoadInt("RewardsInterstatialIndex")));
		}
	}

	[Fact]
	public void APackCreditsThreeTimesItsAmountWhileTheOfferLastsAndItsAmountAfter()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Do(() => ProtectedPrefs.SaveInt("TutorialMenuStatus", 4));
			game.Type("run 3");
			int coins = game.Read(() => Settings.CoinsCount);
			game.Do(() => GoogleIABManager.SimulatePurchaseSucceeded("coins_1000"));
			// With the offer on, coins_1000 credits 1000 × 3 = 3000.
			Assert.Equal(coins + 3000, game.Read(() => Settings.CoinsCount));

			// Closing the offer's banner ends the offer.
			game.Type("tap X3BannerExit", "run 1");
			game.Do(() => GoogleIABManager.SimulatePurchaseSucceeded("crystals_10"));
			// Once the offer has ended, crystals_10 credits its plain 10, and coins stay at coins
			// + 3000.
			Assert.Equal(10, game.Read(() => Settings.CrystalCount));
			Assert.Equal(coins + 3000, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void APurchaseIsCreditedOnceAlsoWhenTheMenuIsLoadedAgain()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 3");
			game.Do(() => GoogleIABManager.SimulatePurchaseSucceeded("crystals_10"));
			Assert.Equal(30, game.Read(() => Settings.CrystalCount));

			game.Do(() => Application.LoadLevel(1));
			game.Type("run 3");
			game.Do(() => GoogleIABManager.SimulatePurchaseSucceeded("crystals_10"));
			// 30 + 30 = 60: after the menu loads again, one purchase is still credited once;
			// crediting it twice would give 90.
			Assert.Equal(60, game.Read(() => Settings.CrystalCount));
		}
	}

	[Fact]
	public void AVideoInAMatchMutesItsSoundsAndUnmutesThemAfter()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("run 3", "tap ButtonFreeCoins");
			// The match's controller (never awoken here) and a sound of its scene.
			game.Do(() =>
			{
				GameObject controller = new GameObject("GameController");
				controller.SetActive(false);
				GameController.instance = controller.AddComponent<GameController>();
				new GameObject("Sound").AddComponent<AudioSource>();
			});
			game.Type("tap Video1");
			// The scene's AudioSource is muted while the video plays. One run step ends the video
			// and unmutes it, and the sound setting stays on.
			Assert.True(game.Read(() => Object.FindObjectOfType<AudioSource>().mute));
			game.Type("run 1");
			Assert.False(game.Read(() => Object.FindObjectOfType<AudioSource>().mute));
			Assert.True(game.Read(() => Settings.IsSound));
		}
	}
}
