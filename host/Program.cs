using System;
using System.IO;

/// <summary>
/// The example host's console: starts the game from scene 0 and reads a person's commands, one a line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = Path.GetFullPath(args.Length > 0 ? args[0] : "game.prefs");
		HostGame.Boot(prefs);
		Console.WriteLine("Commands: run SECONDS, tap NAME, touch NAME [SECONDS [DX DY]], hold NAME|X Y [DX DY], lift [FINGER], type NAME TEXT, show, quit");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!HostGame.Execute(line.Trim(), Console.Out))
			{
				break;
			}
		}
	}
}
