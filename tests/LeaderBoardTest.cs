using System.Linq;
using UnityEngine;
using Xunit;

public class LeaderBoardTest
{
	// The board as shown: the podium, then the grid's rows; "*" marks a row drawn in the player's colour.
	static string Board()
	{
		LeaderBoardWindow window = LeaderBoardWindow.Instance;
		return string.Join(" | ", new[] { window.First, window.Second, window.Third }.Concat(window.playerBoardInfoWindow)
			.Where(row => row.gameObject.activeSelf && row.PlayerName.text != "")
			.Select(row => row.PlayerName.text + " " + row.PlayerWins.text + (row.PlayerName.color == Color.red ? "*" : "")).ToArray());
	}

	[Fact]
	public void OpeningTheBoardWithANameRegistersThePlayerShowsTheRankingAndRenamingChangesTheServersName()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// No name yet: the player is not registered.
			game.Type("run 3", "tap LeaderBoardButton", "run 1");
			Assert.Equal("", game.Read(() => Settings.PlayerId));

			Assert.Contains("windows: LeaderBoardWindow", game.Type("type NameInput Alice", "run 1", "show"));
			Assert.Equal("Alice", game.Read(() => LeaderboardServer.NameOf(Settings.PlayerId)));
			Assert.Equal("Kite 21 | Rex 14 | Nova 9 | 4. Ember 6 | 5. Moss 3 | 6. Alice 0*", game.Read(() => Board()));

			game.Type("type NameInput Bob", "run 1");
			Assert.Equal("Bob", game.Read(() => LeaderboardServer.NameOf(Settings.PlayerId)));
			Assert.Equal("Kite 21 | Rex 14 | Nova 9 | 4. Ember 6 | 5. Moss 3 | 6. Bob 0*", game.Read(() => Board()));

			Assert.Contains("windows: StartGameWindow", game.Type("tap BackButton", "show"));
		}
	}

	[Fact]
	public void AWonOnlineRoundAddsAWinOnTheServer()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Type("run 3", "tap LeaderBoardButton", "type NameInput Alice", "run 1", "tap BackButton", "tap btnBattle", "run 0.5", "tap btnPlay", "run 3");
			// Nobody else can join the stand-in's room: the test gives our player the round's kill, then ends the
			// round as its clock does (the last seconds' table, then StopGame).
			game.Do(() =>
			{
				GameController.ourGameUnitPlayer.gameUnitInfo.killCount = 1;
				StatisticsPlayers.Instance.StatisticsUpdate();
				GameWindow.Instance.StopGame();
			});
			Assert.Contains("StateWindow: YOU WIN", game.Type("run 1", "show"));
			Assert.Equal(1, game.Read(() => LeaderboardServer.WinsOf(Settings.PlayerId)));
		}
	}

	[Fact]
	public void TheBoardRanksByWinsMostFirstWhateverTheServersOrderAndMarksOnlyTheRowWithThePlayersNameAndWins()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() =>
			{
				Settings.PlayerName = "Zed";
				LeaderboardServer.AddPlayer("Zed", 30);
				LeaderboardServer.AddPlayer("Ann", 20);
				LeaderboardServer.AddPlayer("Kite", 40);
			});
			game.Type("run 3", "tap LeaderBoardButton", "run 1");
			// The other "Zed" has other wins than ours (0), so only our own row is marked.
			Assert.Equal("Kite 40 | Zed 30 | Kite 21 | 4. Ann 20 | 5. Rex 14 | 6. Nova 9 | 7. Ember 6 | 8. Moss 3 | 9. Zed 0*", game.Read(() => Board()));
		}
	}

	static int errors;

	[Fact]
	public void AnAnswerWithoutRankingRowsLeavesTheBoardEmptyWithoutAnError()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			// A registered player whose board answer holds only the player's own record.
			game.Do(() =>
			{
				string answer = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "leaderboard-no-rows.json");
				System.IO.File.WriteAllText(answer, "[{\"me\":\"1\",\"wincount\":0}]");
				LeaderBoardWindow.serverUrl = new System.Uri(answer).AbsoluteUri;
				Settings.PlayerId = "1";
				Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) errors++; };
			});
			game.Type("run 3", "tap LeaderBoardButton", "run 1");
			Assert.Equal(0, game.Read(() => errors));
			Assert.Equal("", game.Read(() => Board()));
		}
	}

	[Fact]
	public void AnEmptyNameIsRefusedAndShownNamesAreFilteredAndCutToTenLetters()
	{
		using (HostRunner.Game game = HostRunner.Start(HostRunner.NewPrefs()))
		{
			game.Do(() => LeaderboardServer.AddPlayer("shitty bill the third", 50));
			game.Type("run 3", "tap LeaderBoardButton", "type NameInput Alice", "run 1");
			Assert.StartsWith("****ty bil 50 | ", game.Read(() => Board()));

			// An empty name on rename: the server keeps the name, and the game does not register anew.
			string id = game.Read(() => Settings.PlayerId);
			game.Type("type NameInput", "run 1");
			Assert.Equal(id, game.Read(() => Settings.PlayerId));
			Assert.Equal("Alice", game.Read(() => LeaderboardServer.NameOf(Settings.PlayerId)));
		}
	}
}
