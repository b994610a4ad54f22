/*
 * Drives the lobby through HostRunner. Each test starts a game on a prefs store, feeds it typed
 * commands (run for some seconds, tap a control, show the screen text) or raw touches, and reads
 * values back from the running scene. FrontPedestal and PlayerSkin read the carousel's front slot
 * and the lobby player's texture. Swipe plays one touch gesture and then waits for the carousel to
 * settle. Tests that start twice on the same prefs check what survives a restart.
 */
using UnityEngine;
using Xunit;

public class LobbyTest
{
	// The host's lobby: five pet pedestals, PetPlatform0..4, on slots 0..4 of the carousel (0 is the front); the starter
	// pet (Dragon1) stands on PetPlatform0. The screen is 1280 x 720; a swipe counts in the band 108..360 pixels from the
	// top (the upper one) or 360..612 (the lower one), across 256..1024.

	[Fact]
	public void TheMenuShowsTheStartWindowAndTheMoneyAndTheArrowsTurnTheCarousel()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// Money is set before the first run, and the indicator labels below must show exactly
			// these numbers.
			game.Do(() => { Settings.CoinsCount = 250; Settings.CrystalCount = 7; });
			string screen = game.Type("run 3", "show");
			Assert.Contains("scene: 1 Menu", screen);
			Assert.Contains("StartGameWindow", screen);
			Assert.Contains("IndicatorsMoneyWindow", screen);
			Assert.Contains("LabelCoins: 250", screen);
			Assert.Contains("LabelCrystalls: 7", screen);
			// The starter pet is instantiated on the front pedestal, hence the Clone suffix on its
			// name.
			Assert.Equal("Dragon1(Clone)", game.Read(() => FrontPedestal().instancePet.name));

			// One left turn moves every pedestal one slot, so the last one, PetPlatform4, comes
			// round to slot 0, and petPlatformIndex follows it to 4.
			game.Type("tap ArrowLeft", "run 1");
			Assert.Equal("PetPlatform4", game.Read(() => FrontPedestal().name));
			Assert.Equal(4, game.Read(() => MainMenuController.instance.petPlatformIndex));
			// After one second the pedestal must be at the front position to within 0.1 units,
			// which is a squared distance under 0.01.
			Assert.True(game.Read(() => (FrontPedestal().transform.position - MainMenuController.instance.petStartPositions[0]).sqrMagnitude < 0.01f));

			// Two right turns go from 4 to 0 to 1, so the index wraps in both directions.
			game.Type("tap ArrowRight", "run 1", "tap ArrowRight", "run 1");
			Assert.Equal("PetPlatform1", game.Read(() => FrontPedestal().name));
			Assert.Equal(1, game.Read(() => MainMenuController.instance.petPlatformIndex));
		}
	}

	[Fact]
	public void MusicAndSoundTurnedOffStayOffOnTheNextStart()
	{
		// Both starts share this prefs store, so the second start sees what the first one saved.
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			string screen = game.Type("run 3", "tap BtnMusic", "show");
			// Only music is off, because each button toggles its own setting.
			Assert.Contains("MusicOff: Music off", screen);
			Assert.Contains("SoundOn: Sound on", screen);
			Assert.False(game.Read(() => Settings.IsMusic));
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// After the restart music is still off, and turning sound off now leaves both off.
			string screen = game.Type("run 3", "tap BtnSound", "show");
			Assert.Contains("MusicOff: Music off", screen);
			Assert.Contains("SoundOff: Sound off", screen);
			Assert.False(game.Read(() => Settings.IsMusic));
			Assert.False(game.Read(() => Settings.IsSound));

			// A second tap of the music button turns music back on.
			screen = game.Type("tap BtnMusic", "show");
			Assert.Contains("MusicOn: Music on", screen);
			Assert.True(game.Read(() => Settings.IsMusic));
		}
	}

	[Fact]
	public void TheDisplayPlayerWearsTheEquippedSkinAndArmourAtItsGrade()
	{
		string prefs = HostRunner.NewPrefs();
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			// The first start hands out the starter skin, and the player in the lobby wears it already.
			game.Type("run 3");
			Assert.Equal("skin00017", game.Read(() => Settings.equippedItems[(int)ShopItemTypes.Skin]));
			Assert.Equal("skin00017", game.Read(() => PlayerSkin()));
			// Leather armour at grade 1 is written straight into the prefs under the slot key, for
			// the next start to pick up.
			game.Do(() => { ProtectedPrefs.SaveString("SlotNumber3", "armor_leather"); ProtectedPrefs.SaveInt("armor_leatherGrade", 1); });
		}
		using (HostRunner.Game game = HostRunner.Start(prefs))
		{
			game.Type("run 3");
			Assert.Equal("skin00017", game.Read(() => PlayerSkin()));
			// Leather armour gives 10 points, times 1.2 a grade.
			Assert.Equal(12, game.Read(() => MainMenuController.instance.ourPlayer.GetComponent<GameUnitInfo>().maxArmorPoints));
			// The display player stands still because its motor is disabled in the lobby.
			Assert.False(game.Read(() => MainMenuController.instance.ourPlayer.GetComponent<CharacterMotor>().enabled));
		}
	}

	[Fact]
	public void SwipesTurnTheCarouselOnceTheTutorialsAreDoneTheLowerBandTheOtherWay()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// With the tutorials not yet done, even a long rightward drag is ignored, and slot 0
			// keeps PetPlatform0.
			game.Type("run 3");
			game.Do(() => Swipe(400f, 600f, 500f));
			Assert.Equal("PetPlatform0", game.Read(() => FrontPedestal().name));

			// Marking both tutorials done takes effect without a restart.
			game.Do(() => { ProtectedPrefs.SaveBool("IsGameTutotialDone", true); ProtectedPrefs.SaveInt("TutorialMenuStatus", 4); });
			// A 200-pixel rightward drag at y 500 turns the carousel as ArrowLeft does, bringing
			// PetPlatform4 to the front.
			game.Do(() => Swipe(400f, 600f, 500f));
			Assert.Equal("PetPlatform4", game.Read(() => FrontPedestal().name));
			// A 30-pixel drag is too short to count, so nothing turns.
			game.Do(() => Swipe(400f, 430f, 500f));
			Assert.Equal("PetPlatform4", game.Read(() => FrontPedestal().name));
			// The same rightward drag at y 200 falls in the other band and turns the carousel the
			// other way, from 4 back to 0.
			game.Do(() => Swipe(400f, 600f, 200f));
			Assert.Equal("PetPlatform0", game.Read(() => FrontPedestal().name));
		}
	}

	[Fact]
	public void ADragSpinsTheFrontPedestalWhichTurnsBackWhenLetGo()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 3");
			// The pets' touch area lies around (840, 420); 2 degrees a pixel, the other way.
			game.Do(() => { Input.TouchBegin(0, new Vector2(800f, 420f)); EngineHost.Step(); Input.TouchMove(0, new Vector2(830f, 420f)); EngineHost.Step(); });
			// The 30-pixel move gives 60 degrees the other way, which is -60; eulerAngles reports
			// that as 300, compared here to one decimal place.
			Assert.Equal(300f, game.Read(() => FrontPedestal().transform.eulerAngles.y), 1);
			game.Do(() => { Input.TouchEnd(0); EngineHost.Run(1f); });
			// One second after the finger lifts, the pedestal is back within a degree of 0, and
			// DeltaAngle handles the wrap at 360.
			Assert.True(game.Read(() => Mathf.Abs(Mathf.DeltaAngle(FrontPedestal().transform.eulerAngles.y, 0f)) < 1f));
		}
	}

	[Fact]
	public void TheBankHidesTheLobbyAndLeavingItShowsItAgain()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => ProtectedPrefs.SaveBool("IsGameTutotialDone", true));
			game.Type("run 3", "tap ButtonAddCoins", "run 1");
			// The bank hides the 3D lobby object and swaps the background texture.
			Assert.False(game.Read(() => GameObject.Find("Lobby3D") != null));
			Assert.Equal("bankBackground", game.Read(() => MainMenuController.instance.backgroundMaterial.mainTexture.name));

			string screen = game.Type("tap BankBack", "run 1", "show");
			Assert.Contains("StartGameWindow", screen);
			Assert.True(game.Read(() => GameObject.Find("Lobby3D") != null));
			// Leaving the bank restores both the lobby object and the standard background.
			Assert.Equal("standartBackground", game.Read(() => MainMenuController.instance.backgroundMaterial.mainTexture.name));
		}
	}

	/// <summary>
	/// Pedestals keep their names while their index tracks their current slot, so the one at index
	/// 0 is the front one. Returns null if no pedestal holds index 0.
	/// </summary>
	static PetPlatformController FrontPedestal()
	{
		foreach (PetPlatformController pedestal in MainMenuController.instance.petPlatforms)
		{
			if (pedestal.index == 0)
			{
				return pedestal;
			}
		}
		return null;
	}

	static string PlayerSkin()
	{
		// Reads the texture on the lobby player's skinned mesh, whose name matches the equipped
		// skin id.
		return MainMenuController.instance.ourPlayer.GetComponent<CharacterAnimation>().skinnedMeshRenderer.material.mainTexture.name;
	}

	// One finger down, across, and up, a frame each, then a second for the pedestals to reach their slots.
	static void Swipe(float fromX, float toX, float y)
	{
		Input.TouchBegin(0, new Vector2(fromX, y));
		EngineHost.Step();
		Input.TouchMove(0, new Vector2(toX, y));
		EngineHost.Step();
		Input.TouchEnd(0);
		EngineHost.Run(1f);
	}
}
