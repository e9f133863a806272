// Stand-in for NGUI (NGUIText): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>Text layout helpers: a plain measure (half width for Latin characters, full width otherwise) and line wrapping.</summary>
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
	}

	// Inline markup: colors [rrggbb] / [rrggbbaa] / [-], styles [b] [i] [u] [s] [sub] [sup] [c], links [url=...] [/url].
	static readonly Regex sTag = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

	/// <summary>The text with its markup removed.</summary>
	internal static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		return sTag.Replace(text, "");
	}

	/// <summary>Length of the markup tag that starts at index, or 0 when none starts there.</summary>
	internal static int GetSymbolLength(string text, int index)
	{
		Match m = sTag.Match(text, index);
		return m.Success && m.Index == index ? m.Length : 0;
	}

	/// <summary>Width of one character at the given font size.</summary>
	internal static float GetGlyphWidth(char ch, int fontSize)
	{
		return ch < 0x100 ? fontSize * 0.5f : fontSize;
	}

	/// <summary>Splits plain (markup-free) text into lines no wider than maxWidth (0 = no limit).
	/// Each entry is the start index and length of a line within the text.</summary>
	internal static List<int[]> WrapLines(string plain, int fontSize, float maxWidth)
	{
		List<int[]> lines = new List<int[]>();
		if (plain == null) plain = "";
		int start = 0;
		float x = 0f;
		for (int i = 0; i < plain.Length; ++i)
		{
			char ch = plain[i];
			if (ch == '\n')
			{
				lines.Add(new int[] { start, i - start });
				start = i + 1;
				x = 0f;
				continue;
			}
			float w = GetGlyphWidth(ch, fontSize);
			if (maxWidth > 0f && x + w > maxWidth && i > start)
			{
				lines.Add(new int[] { start, i - start });
				start = i;
				x = 0f;
			}
			x += w;
		}
		lines.Add(new int[] { start, plain.Length - start });
		return lines;
	}
}
