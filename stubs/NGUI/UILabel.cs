// Stand-in for NGUI (UILabel): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>A text widget: holds its text and layout settings; sizes itself by a plain text measure.</summary>
public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ResizeHeight,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	static readonly Regex sUrl = new Regex(@"\[url=([^\]]*)\](.*?)\[/url\]", RegexOptions.Singleline);

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			ProcessSize();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = Mathf.Max(1, value);
			ProcessSize();
		}
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			ProcessSize();
		}
	}

	public override int width
	{
		get { return base.width; }
		set
		{
			base.width = value;
			ProcessSize();
		}
	}

	/// <summary>With ResizeHeight the height follows the wrapped text.</summary>
	void ProcessSize()
	{
		if (mOverflow != Overflow.ResizeHeight) return;
		string plain = NGUIText.StripSymbols(mText) ?? "";
		int lines = NGUIText.WrapLines(plain, mFontSize, mWidth).Count;
		mHeight = lines * mFontSize;
	}

	/// <summary>The link ([url=...]) under a world position, or null when the point is on no link.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		int index = GetCharacterIndexAtPosition(worldPos);
		if (index < 0) return null;

		// Walks the markup, counting visible characters, until the one under the point.
		int visible = 0;
		int pos = 0;
		foreach (Match m in sUrl.Matches(mText))
		{
			visible += NGUIText.StripSymbols(mText.Substring(pos, m.Index - pos)).Length;
			int len = NGUIText.StripSymbols(m.Groups[2].Value).Length;
			if (index >= visible && index < visible + len) return m.Groups[1].Value;
			visible += len;
			pos = m.Index + m.Length;
		}
		return null;
	}

	/// <summary>Index in the markup-free text of the character under a world position, or -1.</summary>
	int GetCharacterIndexAtPosition(Vector3 worldPos)
	{
		string plain = NGUIText.StripSymbols(mText) ?? "";
		if (plain.Length == 0) return -1;

		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector3[] corners = localCorners;
		float left = corners[0].x;
		float top = corners[1].y;

		List<int[]> lines = NGUIText.WrapLines(plain, mFontSize, mOverflow == Overflow.ResizeHeight ? mWidth : 0f);
		int line = Mathf.FloorToInt((top - local.y) / mFontSize);
		if (line < 0 || line >= lines.Count) return -1;

		float x = left;
		int start = lines[line][0];
		int count = lines[line][1];
		for (int i = start; i < start + count; ++i)
		{
			float w = NGUIText.GetGlyphWidth(plain[i], mFontSize);
			if (local.x >= x && local.x < x + w) return i;
			x += w;
		}
		return -1;
	}
}
