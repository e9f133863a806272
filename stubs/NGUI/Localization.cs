// Stand-in for NGUI (Localization): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The chosen language and its strings, read from the "Localization" text resource when there is one
/// (comma separated: a header "KEY,lang1,lang2,...", then one key per line).</summary>
public static class Localization
{
	static string mLanguage;
	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			Load(value);
		}
	}

	/// <summary>The string for a key in the chosen language, or the key when there is none.</summary>
	public static string Get(string key)
	{
		string val;
		if (key != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	static void Load(string lang)
	{
		mDictionary.Clear();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return;

		string[] lines = asset.text.Replace("\r\n", "\n").Split('\n');
		if (lines.Length == 0) return;
		string[] header = lines[0].Split(',');
		// The language's column; the first language when it has none.
		int column = 1;
		for (int i = 1; i < header.Length; ++i)
		{
			if (header[i].Trim() == lang) column = i;
		}
		for (int i = 1; i < lines.Length; ++i)
		{
			string[] cells = lines[i].Split(',');
			if (cells.Length <= column || cells[0].Length == 0) continue;
			mDictionary[cells[0]] = cells[column].Replace("\\n", "\n");
		}
	}
}
