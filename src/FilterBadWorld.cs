using System;

/// <summary>
/// Hides rude words in players' names: each one found (in any case) is replaced by as many '*'.
/// </summary>
public static class FilterBadWorld
{
	public static string[] badWords = new string[]
	{
		"fuck",
		"shit",
		"bitch",
		"asshole"
	};

	public static string FilterString(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		for (int i = 0; i < badWords.Length; i++)
		{
			int index = text.IndexOf(badWords[i], StringComparison.OrdinalIgnoreCase);
			while (index >= 0)
			{
				text = text.Substring(0, index) + new string('*', badWords[i].Length) + text.Substring(index + badWords[i].Length);
				index = text.IndexOf(badWords[i], index + badWords[i].Length, StringComparison.OrdinalIgnoreCase);
			}
		}
		return text;
	}
}
