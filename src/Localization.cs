using System.Collections.Generic;

public static class Localization
{
	static Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "PlayHint", "Tap to play" },
		{ "ContinueHint", "Tap to continue" },
		{ "Page0", "Skins" },
		{ "Page1", "More" },
	};

	/// <summary>
	/// An unknown key comes back as itself.
	/// </summary>
	public static string GetText(string key)
	{
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
