using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
		case "hold":
			int finger = Hold(argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			output.WriteLine(finger < 0 ? "nothing active is named " + argument : "finger " + finger + " is down");
			break;
		case "lift":
			if (!Lift(argument))
			{
				output.WriteLine("no finger " + argument + " is down");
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
		Vector2 point;
		if (words.Length == 0 || !OnScreen(words[0], out point))
		{
			return false;
		}
		float[] numbers = words.Skip(1).Select(Number).ToArray();
		const int finger = 9;
		Press(finger, point, numbers.Length > 2 ? new Vector2(numbers[1], numbers[2]) : (Vector2?)null);
		EngineHost.Run(numbers.Length > 0 ? numbers[0] : 0.1f);
		Input.TouchEnd(finger);
		EngineHost.Step();
		return true;
	}

	/// <summary>
	/// hold NAME|X Y [DX DY]: a finger goes down on the active object of that name where the UI camera shows it, or on the
	/// screen point X, Y (pixels, as Input counts them), slides DX, DY pixels and stays down until lift; its number, or -1.
	/// </summary>
	public static int Hold(string[] words)
	{
		float x = 0f;
		bool onPoint = words.Length > 1 && float.TryParse(words[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out x);
		Vector2 point;
		if (onPoint)
		{
			point = new Vector2(x, Number(words[1]));
		}
		else if (words.Length == 0 || !OnScreen(words[0], out point))
		{
			return -1;
		}
		float[] slide = words.Skip(onPoint ? 2 : 1).Select(Number).ToArray();
		int finger = 1;
		while (Input.touches.Any(t => t.fingerId == finger))
		{
			finger++;
		}
		Press(finger, point, slide.Length > 1 ? new Vector2(slide[0], slide[1]) : (Vector2?)null);
		EngineHost.Step();
		return finger;
	}

	/// <summary>lift [FINGER]: lifts that finger, or every finger that is down, then lets a frame pass.</summary>
	public static bool Lift(string finger)
	{
		int[] fingers = Input.touches.Select(t => t.fingerId).Where(f => finger.Length == 0 || f.ToString() == finger).ToArray();
		foreach (int f in fingers)
		{
			Input.TouchEnd(f);
		}
		EngineHost.Step();
		return fingers.Length > 0;
	}

	/// <summary>Where the UI camera shows the active object of that name, in pixels.</summary>
	static bool OnScreen(string name, out Vector2 point)
	{
		GameObject target = EngineHost.LiveObjects().FirstOrDefault(o => o != null && o.activeInHierarchy && o.name == name);
		point = Vector2.zero;
		if (target == null || UICamera.mainCamera == null)
		{
			return false;
		}
		Vector3 screen = UICamera.mainCamera.WorldToScreenPoint(target.transform.position);
		point = new Vector2(screen.x, screen.y);
		return true;
	}

	/// <summary>A finger goes down on the point and a frame passes; then it slides by the given pixels, if any.</summary>
	static void Press(int finger, Vector2 point, Vector2? slide)
	{
		Input.TouchBegin(finger, point);
		EngineHost.Step();
		if (slide.HasValue)
		{
			Input.TouchMove(finger, point + slide.Value);
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Types the text into the active input field of that name and presses Enter (or, named keyboard, into the device's open
	/// keyboard and presses Done), then lets a frame pass.
	/// </summary>
	public static bool Type(string name, string text)
	{
		GameObject target = EngineHost.LiveObjects().FirstOrDefault(o => o != null && o.activeInHierarchy && o.name == name && o.GetComponent<UIInput>() != null);
		if (name == "keyboard" ? !TouchScreenKeyboard.Type(text) : !UIInput.Type(target, text))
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
		// The names a finger can tap or touch now: what is active and not on a hidden panel.
		text.AppendLine("tap or touch: " + string.Join(", ", EngineHost.LiveObjects().Where(o => o.activeInHierarchy && o.GetComponentsInParent<UIPanel>().All(p => p.alpha > 0f) && (Tappable(o) || Touchable(o))).Select(o => o.name).Distinct().ToArray()));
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

	/// <summary>An object that takes a tap as NGUI delivers one: its collider on, with a button, a listener, a text field or an OnClick or OnPress of its own.</summary>
	static bool Tappable(GameObject o)
	{
		Collider collider = o.GetComponent<Collider>();
		return collider != null && collider.enabled && o.GetComponents<MonoBehaviour>().Any(c => c is UIButton || c is UIEventListener || c is UIInput
			|| c.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null
			|| c.GetType().GetMethod("OnPress", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
	}

	/// <summary>A HUD or lobby control that reads the fingers on the screen where it stands: the stick, a touch button, a scroll, a touch area.</summary>
	static bool Touchable(GameObject o)
	{
		return o.GetComponent<JoystickController>() != null || o.GetComponent<BaseGameButton>() != null || o.GetComponent<ScrollEvents>() != null
			|| o.GetComponent<ScrollQuickItemsEvents>() != null || o.GetComponent<RotatePlatformByTouch>() != null;
	}
}
