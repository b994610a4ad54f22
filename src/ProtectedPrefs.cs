/*
 * Reads and writes ints, floats, bools and strings in PlayerPrefs under the caller's key. Every
 * save calls PlayerPrefs.Save at once, so each value is written to disk as it is set. A key never
 * saved reads as 0, false or an empty string, unless the overloads that take a default are used.
 */
using UnityEngine;

/// <summary>
/// Saves the player's values through PlayerPrefs. Plain: values are stored as they are.
/// </summary>
public static class ProtectedPrefs
{
	public static int LoadInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public static float LoadFloat(string key)
	{
		return PlayerPrefs.GetFloat(key, 0f);
	}

	public static void SaveFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	public static bool LoadBool(string key)
	{
		return LoadBool(key, false);
	}

	// A key never saved gives defaultValue.
	public static bool LoadBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SaveBool(string key, bool value)
	{
		// A bool is kept as the int 1 or 0, and LoadBool reads any nonzero int as true, so a key
		// written by SaveInt also loads as a bool.
		PlayerPrefs.SetInt(key, value ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static string LoadString(string key)
	{
		return LoadString(key, string.Empty);
	}

	public static string LoadString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SaveString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}
}
