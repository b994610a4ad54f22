using System;
using System.IO;

/// <summary>
/// Starts the host in an application domain of its own, so that each test begins as a new start of the game does,
/// with the prefs file it is given, and types the console's commands into it.
/// </summary>
public class HostRunner : MarshalByRefObject
{
	public static Game Start(string prefsPath)
	{
		AppDomainSetup setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory };
		AppDomain domain = AppDomain.CreateDomain("game", null, setup);
		HostRunner runner = (HostRunner)domain.CreateInstanceAndUnwrap(typeof(HostRunner).Assembly.FullName, typeof(HostRunner).FullName);
		runner.Boot(prefsPath);
		return new Game(domain, runner);
	}

	/// <summary>A prefs file of the test's own, new.</summary>
	public static string NewPrefs()
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		return path;
	}

	void Boot(string prefsPath)
	{
		HostGame.Boot(prefsPath);
	}

	/// <summary>Types the commands, one a line, and returns what they printed.</summary>
	public string Type(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
		{
			HostGame.Execute(command, output);
		}
		return output.ToString();
	}

	/// <summary>Reads a value inside the game's domain (the function must capture nothing).</summary>
	public T Read<T>(Func<T> read)
	{
		return read();
	}

	/// <summary>Does something inside the game's domain, as only a test may (the action must capture nothing).</summary>
	public void Do(Action action)
	{
		action();
	}

	public override object InitializeLifetimeService()
	{
		return null;
	}

	/// <summary>One start of the game, ended by Dispose.</summary>
	public class Game : IDisposable
	{
		readonly AppDomain domain;
		readonly HostRunner runner;

		public Game(AppDomain domain, HostRunner runner)
		{
			this.domain = domain;
			this.runner = runner;
		}

		public string Type(params string[] commands) { return runner.Type(commands); }

		public T Read<T>(Func<T> read) { return runner.Read(read); }

		public void Do(Action action) { runner.Do(action); }

		/// <summary>Ends this start: the host's leaderboard server stops. The domain itself stays loaded until the test run
		/// ends, since unloading a domain whose threads are still winding down can take Mono's test host down with it.</summary>
		public void Dispose() { runner.Do(LeaderboardServer.Stop); }
	}
}
