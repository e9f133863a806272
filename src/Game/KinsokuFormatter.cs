using System.Collections.Generic;
using System.Text;

namespace Game
{
	/// <summary>
	/// Japanese line breaking (kinsoku) for a label: the text is broken to the label's width, and
	/// a line never starts with closing punctuation nor ends with an opening bracket; such a
	/// character is carried over with its neighbour.
	/// </summary>
	public class KinsokuFormatter
	{
		const string NotAtLineStart = "、。，．・：；？！゛゜ヽヾゝゞ々ー）］｝」』〕〉》】’”ぁぃぅぇぉっゃゅょゎァィゥェォッャュョヮヵヶ,.:;?!)]}";
		const string NotAtLineEnd = "（［｛「『〔〈《【‘“([{";

		/// <summary>
		/// The text with line breaks inserted; explicit line breaks are kept.
		/// </summary>
		public string GetFormatText(UILabel label, string text)
		{
			if (string.IsNullOrEmpty(text) || label.width <= 0 || label.fontSize <= 0)
			{
				return text;
			}
			// A full-width character is about fontSize wide, a half-width one half of that.
			float lineWidth = (float)label.width / label.fontSize;
			StringBuilder result = new StringBuilder();
			string[] paragraphs = text.Split('\n');
			for (int p = 0; p < paragraphs.Length; p++)
			{
				if (p > 0)
				{
					result.Append('\n');
				}
				List<string> lines = this.BreakLines(paragraphs[p], lineWidth);
				result.Append(string.Join("\n", lines.ToArray()));
			}
			return result.ToString();
		}

		List<string> BreakLines(string paragraph, float lineWidth)
		{
			List<string> lines = new List<string>();
			StringBuilder line = new StringBuilder();
			float width = 0f;
			foreach (char c in paragraph)
			{
				float w = c < 0x100 ? 0.5f : 1f;
				if (width + w > lineWidth && line.Length > 0)
				{
					lines.Add(line.ToString());
					line.Length = 0;
					width = 0f;
				}
				line.Append(c);
				width += w;
			}
			lines.Add(line.ToString());
			for (int i = 1; i < lines.Count; i++)
			{
				string prev = lines[i - 1];
				string cur = lines[i];
				// Carries the last character of the previous line over while the line would start
				// or the previous line would end with a forbidden character.
				while (prev.Length > 1 && cur.Length > 0
					&& (NotAtLineStart.IndexOf(cur[0]) >= 0 || NotAtLineEnd.IndexOf(prev[prev.Length - 1]) >= 0))
				{
					cur = prev[prev.Length - 1] + cur;
					prev = prev.Substring(0, prev.Length - 1);
				}
				lines[i - 1] = prev;
				lines[i] = cur;
			}
			return lines;
		}
	}
}
