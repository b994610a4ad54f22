/*
 * Covers the shop from end to end. The tests fund the player through Settings, open the shop from
 * the lobby, and tap categories, items, and the buy, upgrade and equip buttons. They then check
 * the screen text, the balances, and the keys the shop keeps in ProtectedPrefs: the item id for
 * ownership, and the id plus Grade or Count for levels. Each test's sums trace the prices and
 * level gates, and a restart on the same prefs shows what was kept.
 */
using System.Linq;
using Xunit;

public class ShopTest
{
	/// <summary>
	/// Three seconds let the menu load before the first tap.
	/// </summary>
	const string Open = "run 3";

	[Fact]
	public void TheShopSellsEquipsAndUpgradesAWeaponAndASecondStartShowsTheSame()
	{
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// 150 experience is not enough for the level-5 firesword, so it shows its gate.
			game.Do(() => { Settings.CoinsCount = 1500; Settings.playerExp = 150; });
			string screen = game.Type(Open, "tap Shop", "run 1", "show");
			Assert.Contains("itemIcon: melee_axe", screen);
			Assert.Contains("itemIcon: melee_firesword (5LVL)", screen);

			screen = game.Type("tap melee_axe", "run 1", "show");
			Assert.Contains("next weaponNameLabel: Ice Axe", screen);
			// The axe costs 500 coins, and its next grade is shown as the Ice Axe.
			Assert.Contains("priceLabel: 500", screen);
			screen = game.Type("tap WeaponBuyOrUpgrade", "run 1", "show");
			// 1500 - 500 leaves 1000, both on the label and in Settings.
			Assert.Contains("LabelCoins: 1000", screen);
			Assert.Equal(1000, game.Read(() => Settings.CoinsCount));
			Assert.True(game.Read(() => ProtectedPrefs.LoadBool("melee_axe")));

			game.Type("tap melee_axe", "run 1", "tap WeaponEquip", "run 1");
			Assert.Equal("melee_axe", game.Read(() => Settings.equippedItems[(int)ShopItemTypes.WeaponMelee]));
			// Equipping puts the weapon model on the lobby player at once.
			Assert.Equal("Axe_ice(Clone)", game.Read(() => MainMenuController.instance.ourPlayer.GetComponentInChildren<Weapon>().name));

			screen = game.Type("tap WeaponBuyOrUpgrade", "run 1", "show");
			// The first upgrade costs 300, so 1000 - 300 = 700, and the saved grade goes from 0 to
			// 1.
			Assert.Contains("LabelCoins: 700", screen);
			Assert.Equal(700, game.Read(() => Settings.CoinsCount));
			Assert.Equal(1, game.Read(() => ProtectedPrefs.LoadInt("melee_axeGrade")));

			// The tiles are reused for the next category: a locked one shows its lock alone.
			screen = game.Type("tap ShopWeaponRange", "run 1", "show");
			// Matching a whole line, indentation included, proves that no other tag follows the
			// lock.
			Assert.Contains("  itemIcon: range_electro (4LVL)", screen.Split('\n'));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			string screen = game.Type(Open, "tap Shop", "run 1", "show");
			// After the restart the axe is still bought and equipped, and the balance is
			// unchanged.
			Assert.Contains("itemIcon: melee_axe (EQUIPPED)", screen);
			Assert.Contains("itemIcon: WeaponMeleeKirka (OWNED)", screen);
			Assert.Equal(700, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void APriceIsTakenInItsOwnCurrencyAndAQuickItemIsBoughtAgainAndAgain()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => { Settings.CoinsCount = 1000; Settings.CrystalCount = 60; });
			game.Type(Open, "tap Shop", "run 1", "tap ShopWeaponPremium", "run 1", "tap premium_tesla", "run 1", "tap WeaponBuyOrUpgrade", "run 1");
			// The tesla costs 50 crystals (60 - 50 = 10) and no coins.
			Assert.Equal(10, game.Read(() => Settings.CrystalCount));
			Assert.Equal(1000, game.Read(() => Settings.CoinsCount));
			Assert.True(game.Read(() => ProtectedPrefs.LoadBool("premium_tesla")));

			string screen = game.Type("tap ShopQuickItems", "run 1", "tap quick_healing1", "run 1", "tap QuickItemBuy", "run 1", "tap QuickItemBuy", "run 1", "show");
			// Two buys of the healing item at 150 coins each take 1000 down to 700, and the count
			// grows by one per buy.
			Assert.Equal(700, game.Read(() => Settings.CoinsCount));
			Assert.Equal(2, game.Read(() => ProtectedPrefs.LoadInt("quick_healingCount")));
			Assert.Contains("labelItemOwned: OWNED: 2", screen);
		}
	}

	[Fact]
	public void ALevelGateKeepsAnItemFromBeingBoughtOrUpgradedUntilThePlayerReachesIt()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => { Settings.CoinsCount = 2000; Settings.CrystalCount = 100; });
			string screen = game.Type(Open, "tap Shop", "run 1", "tap ShopArmor", "run 1", "tap armor_iron", "run 1", "tap ArmorBuyOrUpgrade", "run 1", "show");
			// With no experience, the iron armour is refused with its gate text and nothing is
			// spent.
			Assert.Contains("ArmorBlockUpgrade: Reach 3 level to buy", screen);
			Assert.False(game.Read(() => ProtectedPrefs.LoadBool("armor_iron")));
			Assert.Equal(2000, game.Read(() => Settings.CoinsCount));

			// Once bought, the armour can be put on at once.
			game.Type("tap armor_leather", "run 1", "tap ArmorBuyOrUpgrade", "run 1", "tap ArmorEquip", "run 1");
			Assert.Equal("armor_leather", game.Read(() => Settings.equippedItems[(int)ShopItemTypes.Armor]));
			// Leather armour at grade 0 gives its base 10 points.
			Assert.Equal(10, game.Read(() => MainMenuController.instance.ourPlayer.GetComponent<GameUnitInfo>().maxArmorPoints));
			// The upgrade is gated too, so the grade stays 0 and only the 300 of the buy is gone:
			// 2000 - 300 = 1700.
			screen = game.Type("tap ArmorBuyOrUpgrade", "run 1", "show");
			Assert.Contains("ArmorBlockUpgrade: Reach 1 level to upgrade", screen);
			Assert.Equal(0, game.Read(() => ProtectedPrefs.LoadInt("armor_leatherGrade")));
			Assert.Equal(1700, game.Read(() => Settings.CoinsCount));

			game.Type("tap ShopSkin", "run 1", "tap skin_ninja", "run 1", "tap SkinBuyOrEquip", "run 1");
			// The ninja skin is gated as well and stays unbought.
			Assert.False(game.Read(() => ProtectedPrefs.LoadBool("skin_ninja")));

			// Level 3 (600 experience) opens them all.
			game.Do(() => { Settings.playerExp = 600; });
			game.Type("tap ShopSkin", "run 1", "tap skin_ninja", "run 1", "tap SkinBuyOrEquip", "run 1");
			Assert.True(game.Read(() => ProtectedPrefs.LoadBool("skin_ninja")));
			// The skin costs 15 crystals, so 100 - 15 = 85.
			Assert.Equal(85, game.Read(() => Settings.CrystalCount));
			// The leather upgrade (200) and the iron armour (1000) take 1700 down to 500.
			game.Type("tap ShopArmor", "run 1", "tap armor_leather", "run 1", "tap ArmorBuyOrUpgrade", "run 1", "tap armor_iron", "run 1", "tap ArmorBuyOrUpgrade", "run 1");
			Assert.Equal(1, game.Read(() => ProtectedPrefs.LoadInt("armor_leatherGrade")));
			// At grade 1 the leather armour gives 10 × 1.2 = 12.
			Assert.Equal(12, game.Read(() => MainMenuController.instance.ourPlayer.GetComponent<GameUnitInfo>().maxArmorPoints));
			Assert.True(game.Read(() => ProtectedPrefs.LoadBool("armor_iron")));
			// The iron armour is chosen; the equipped leather one shows its own grade's points.
			Assert.Equal("Gives you 12 Armor", game.Read(() => ArmorWidget.instance.descriptionLabel.text));
			Assert.Equal(500, game.Read(() => Settings.CoinsCount));
		}
	}

	[Fact]
	public void TooLittleMoneyOpensTheGoToBankDialogAndTakesNothing()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// With 350 coins, 50 are left after the leather buy, which is less than either of the
			// later prices.
			game.Do(() => { Settings.CoinsCount = 350; Settings.playerExp = 150; ProtectedPrefs.SaveBool("IsGameTutotialDone", true); });
			string screen = game.Type(Open, "tap Shop", "run 1", "tap ShopArmor", "run 1", "tap armor_leather", "run 1", "show");
			// Opening an item on its own raises no dialog.
			Assert.DoesNotContain("GoToBankText", screen);

			// The buy (300) goes through; the upgrade (200) then finds too little.
			screen = game.Type("tap ArmorBuyOrUpgrade", "run 1", "tap ArmorBuyOrUpgrade", "run 1", "show");
			Assert.Contains("GoToBankText: Not enough money. Go to the bank?", screen);
			// Only the buy was taken (350 - 300 = 50), and the failed upgrade leaves the grade at
			// 0.
			Assert.Equal(50, game.Read(() => Settings.CoinsCount));
			Assert.Equal(0, game.Read(() => ProtectedPrefs.LoadInt("armor_leatherGrade")));
			screen = game.Type("tap GoToBankExit", "run 1", "show");
			// The exit button closes the dialog.
			Assert.DoesNotContain("GoToBankText", screen);

			screen = game.Type("tap ShopWeaponMelee", "run 1", "tap melee_axe", "run 1", "tap WeaponBuyOrUpgrade", "run 1", "show");
			// The 500-coin axe also finds only 50 coins, so the dialog comes back and nothing is
			// bought.
			Assert.Contains("GoToBankText: Not enough money. Go to the bank?", screen);
			Assert.False(game.Read(() => ProtectedPrefs.LoadBool("melee_axe")));
			Assert.Equal(50, game.Read(() => Settings.CoinsCount));

			// Its Bank button opens the bank.
			screen = game.Type("tap GoToBankBank", "run 1", "show");
			// Only the windows line is searched, so BankWindow must be among the open windows, not
			// just named elsewhere on screen.
			Assert.Contains("BankWindow", screen.Split('\n').First(line => line.StartsWith("windows:")));
			Assert.DoesNotContain("GoToBankText", screen);
		}
	}
}
