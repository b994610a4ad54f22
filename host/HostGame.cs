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
		case "touch":
			if (!Touch(argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
			{
				output.WriteLine("nothing active is named " + argument);
			}
			break;
		case "show":
			output.Write(Show());
			break;
		case "type":
			string[] field = argument.Split(new[] { ' ' }, 2);
			if (!Type(field[0], field.Length > 1 ? field[1] : ""))
			{
				output.WriteLine("no active input is named " + field[0]);
			}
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
			// An icon is tapped by the name of the picture it shows (a shop item's id).
			UITexture icon = UnityEngine.Object.FindObjectsOfType<UITexture>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.mainTexture != null && t.mainTexture.name == name && t.GetComponent<Collider>() != null);
			target = icon != null ? icon.gameObject : null;
		}
		if (target == null)
		{
			return false;
		}
		UICamera.Tap(target);
		EngineHost.Step();
		return true;
	}

	/// <summary>
	/// touch NAME [SECONDS [DX DY]]: a finger goes down on the active object of that name where the UI camera shows it,
	/// slides DX, DY pixels, stays SECONDS, then lifts, as on the HUD's stick and buttons.
	/// </summary>
	public static bool Touch(string[] words)
	{
		GameObject target = words.Length == 0 ? null : EngineHost.LiveObjects().FirstOrDefault(o => o != null && o.activeInHierarchy && o.name == words[0]);
		if (target == null || UICamera.mainCamera == null)
		{
			return false;
		}
		float[] numbers = words.Skip(1).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		Vector3 point = UICamera.mainCamera.WorldToScreenPoint(target.transform.position);
		const int finger = 9;
		Input.TouchBegin(finger, new Vector2(point.x, point.y));
		EngineHost.Step();
		if (numbers.Length > 2)
		{
			Input.TouchMove(finger, new Vector2(point.x + numbers[1], point.y + numbers[2]));
		}
		EngineHost.Run(numbers.Length > 0 ? numbers[0] : 0.1f);
		Input.TouchEnd(finger);
		EngineHost.Step();
		return true;
	}

	/// <summary>Types the text into the active input field of that name and presses Enter, then lets a frame pass.</summary>
	public static bool Type(string name, string text)
	{
		GameObject target = EngineHost.LiveObjects().FirstOrDefault(o => o != null && o.activeInHierarchy && o.name == name && o.GetComponent<UIInput>() != null);
		if (!UIInput.Type(target, text))
		{
			return false;
		}
		EngineHost.Step();
		return true;
	}

	/// <summary>The scene, the shown windows and the text of each active label.</summary>
	public static string Show()
	{
		var text = new System.Text.StringBuilder();
		text.AppendLine("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
		text.AppendLine("objects: " + string.Join(", ", EngineHost.LiveObjects().Where(o => o.transform.parent == null && o.activeSelf).Select(o => o.name).Distinct().ToArray()));
		var windows = UnityEngine.Object.FindObjectsOfType<BaseWindow>().Where(w => w.isShown).Select(w => w.GetType().Name);
		text.AppendLine("windows: " + string.Join(", ", windows.ToArray()));
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			if (label.gameObject.activeInHierarchy && label.enabled && !string.IsNullOrEmpty(label.text))
			{
				text.AppendLine("  " + label.name + ": " + label.text);
			}
		}
		// The icons one taps (a shop's items), by the name of the picture each shows, with the signs on each.
		foreach (UITexture icon in UnityEngine.Object.FindObjectsOfType<UITexture>())
		{
			if (icon.gameObject.activeInHierarchy && icon.mainTexture != null && icon.GetComponent<Collider>() != null)
			{
				string signs = string.Join(" ", icon.GetComponentsInChildren<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).Select(l => l.text).ToArray());
				text.AppendLine("  " + icon.name + ": " + icon.mainTexture.name + (signs.Length > 0 ? " (" + signs + ")" : ""));
			}
		}
		return text.ToString();
	}
}
