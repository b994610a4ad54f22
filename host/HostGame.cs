using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the device's part: the prefs file, the expansion file's path, the scenes, the frame loop, taps and the screen's text.
/// </summary>
public static class HostGame
{
	/// <summary>Starts the game as a device does: registers the scenes and prefabs, then loads scene 0 and lets its first frame run.</summary>
	public static void Boot(string prefsPath)
	{
		EngineHost.Reset();
		EngineHost.PrefsPath = prefsPath;
		// A device knows where its expansion file lies; the host's sits beside its prefs.
		DownloadObb.Path = Path.Combine(Path.GetDirectoryName(prefsPath), "main.obb");
		Scenes.Register();
		Application.LoadLevel(0);
		EngineHost.Step();
	}

	/// <summary>Carries out one console command; false on quit.</summary>
	public static bool Execute(string command, TextWriter output)
	{
		string[] words = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "run":
			float seconds;
			EngineHost.Run(float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
			break;
		case "tap":
			if (!Tap(argument))
			{
				output.WriteLine("nothing active is named " + argument);
			}
			break;
		case "show":
			output.Write(Show());
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("unknown command: " + words[0]);
			break;
		}
		return true;
	}

	/// <summary>Taps the active object of that name as a finger would, then lets a frame pass.</summary>
	public static bool Tap(string name)
	{
		GameObject target = EngineHost.LiveObjects().FirstOrDefault(o => o != null && o.activeInHierarchy && o.name == name);
		if (target == null)
		{
			return false;
		}
		UICamera.Tap(target);
		EngineHost.Step();
		return true;
	}

	/// <summary>The scene, the shown windows and the text of each active label.</summary>
	public static string Show()
	{
		var text = new System.Text.StringBuilder();
		text.AppendLine("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
		var windows = UnityEngine.Object.FindObjectsOfType<BaseWindow>().Where(w => w.isShown).Select(w => w.GetType().Name);
		text.AppendLine("windows: " + string.Join(", ", windows.ToArray()));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			if (label.gameObject.activeInHierarchy && !string.IsNullOrEmpty(label.text))
			{
				text.AppendLine("  " + label.name + ": " + label.text);
			}
		}
		return text.ToString();
	}
}
