/*
 * Plays the multiplayer path through the menu: the battle button, the room list, creating or
 * joining a room, the loading scene and the map. Other players' rooms are seeded with
 * AddLobbyRoom, given a name, properties, 4 places and 1 player. The tests then read the room the
 * game ends up in, including its custom properties C0, C1, C2 and password, and its player count.
 */
using ExitGames.Client.Photon;
using Xunit;

public class RoomsTest
{
	[Fact]
	public void TheBattleButtonMakesARoomLoadsTheMapThroughTheLoadingSceneAndLeavingReturnsToTheMenu()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => Settings.playerExp = 9200);
			// Half a second after the battle tap, the change-scene window is up.
			Assert.Contains("windows: ChangeSceneWindow", game.Type("run 3", "tap btnBattle", "run 0.5", "show"));
			// Only 0.03 seconds pass after play, so the Loading scene is caught before it gives
			// way to the map.
			Assert.Contains("scene: 2 Loading", game.Type("tap btnPlay", "run 0.03", "show"));
			Assert.Contains("scene: 3 Map3", game.Type("run 3", "show"));
			// With no rooms listed, play makes a new room, and this client is alone in it as
			// master.
			Assert.True(game.Read(() => PhotonNetwork.isMasterClient && PhotonNetwork.room.playerCount == 1));
			// The room made is of the player's level band (level 10: the second, levels 6 to 10) and map, with no password.
			Assert.Equal("1 3 ", game.Read(() => PhotonNetwork.room.customProperties["C0"] + " " + PhotonNetwork.room.customProperties["C2"] + " " + PhotonNetwork.room.customProperties["password"]));

			// The match's exit leaves the room.
			game.Do(() => PhotonNetwork.LeaveRoom());
			// Three seconds after leaving the room, the game is back in the Menu scene.
			string menu = game.Type("run 3", "show");
			Assert.Contains("scene: 1 Menu", menu);
			Assert.False(game.Read(() => PhotonNetwork.inRoom));
		}
	}

	[Fact]
	public void ARandomMatchJoinsOnlyAFreshRoomOfThePlayersLevelBandAndMap()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// Level 10: the last of the second band (levels 6 to 10).
			game.Do(() => Settings.playerExp = 9200);
			game.Type("run 3", "tap btnBattle", "run 0.5");
			game.Do(() =>
			{
				// Only the last room fits. The others differ in band (C0 of 0 or 2), in map (C2 of
				// 4), or in age (C1 set 121 seconds back).
				PhotonNetwork.AddLobbyRoom("Level1to5", new Hashtable { { "password", "" }, { "C0", 0 }, { "C1", PhotonNetwork.time }, { "C2", 3 } }, 4, 1);
				PhotonNetwork.AddLobbyRoom("Level11to15", new Hashtable { { "password", "" }, { "C0", 2 }, { "C1", PhotonNetwork.time }, { "C2", 3 } }, 4, 1);
				PhotonNetwork.AddLobbyRoom("OtherMap", new Hashtable { { "password", "" }, { "C0", 1 }, { "C1", PhotonNetwork.time }, { "C2", 4 } }, 4, 1);
				PhotonNetwork.AddLobbyRoom("TooOld", new Hashtable { { "password", "" }, { "C0", 1 }, { "C1", PhotonNetwork.time - 121 }, { "C2", 3 } }, 4, 1);
				PhotonNetwork.AddLobbyRoom("Level6to10", new Hashtable { { "password", "" }, { "C0", 1 }, { "C1", PhotonNetwork.time }, { "C2", 3 } }, 4, 1);
			});
			game.Type("run 0.5", "tap btnPlay", "run 3");
			// Joining brings the seeded room from one player to two.
			Assert.Equal("Level6to10 2", game.Read(() => PhotonNetwork.room.name + " " + PhotonNetwork.room.playerCount));
		}
	}

	[Fact]
	public void ARoomsPasswordIsSetWhenItIsMadeAndAskedForBeforeJoining()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// The password is set in its own window before the room name is typed and the room is
			// created.
			game.Type("run 3", "tap btnBattle", "run 0.5", "tap btnNewRoom", "tap btnPassword", "type Password_Label secret", "tap SetPassword_BTN",
				"type roomName Mine", "tap btnCreateRoom", "run 3");
			Assert.Equal("Mine secret", game.Read(() => PhotonNetwork.room.name + " " + PhotonNetwork.room.customProperties["password"]));
			game.Do(() => PhotonNetwork.LeaveRoom());
			game.Type("run 3", "tap btnBattle", "run 0.5");

			// A seeded room with a non-empty password is listed as locked, with one of its four
			// places taken.
			game.Do(() => PhotonNetwork.AddLobbyRoom("Locked", new Hashtable { { "password", "secret" } }, 4, 1));
			Assert.Contains("Label: Locked 1/4 (locked)", game.Type("run 0.5", "show"));
			Assert.Contains("windows: ChangeSceneWindow, RequestPasswordWindow", game.Type("tap Locked", "show"));
			// A wrong guess shows an error and joins nothing.
			string wrong = game.Type("type password_label guess", "tap Accept_Btn", "run 0.5", "show");
			Assert.Contains("content: Invalid password", wrong);
			Assert.False(game.Read(() => PhotonNetwork.inRoom));
			// Back to the list, and the room asks again.
			game.Type("run 2", "tap Back_Btn", "tap Locked", "type password_label secret", "tap Accept_Btn", "run 3");
			// The right password joins the room as its second player.
			Assert.Equal("Locked 2", game.Read(() => PhotonNetwork.room.name + " " + PhotonNetwork.room.playerCount));
		}
	}
}
