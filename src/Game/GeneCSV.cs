using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// The game's CSV reading: csvparse splits a text into rows of fields, ToObject maps the rows
	/// under a header line onto objects by field name (Prirerex's CSVMapper).
	/// </summary>
	public static class GeneCSV
	{
		/// <summary>
		/// Splits the text into rows and fields (Prirerex's CSV reading); empty lines are skipped.
		/// </summary>
		public static List<List<string>> csvparse(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			if (string.IsNullOrEmpty(text))
			{
				return rows;
			}
			foreach (List<string> row in Prirerex.SimpleCSV.CSVMapper.Parse(text))
			{
				if (row.Count > 1 || row[0].Length > 0)
				{
					rows.Add(row);
				}
			}
			return rows;
		}

		/// <summary>
		/// The first row names the columns; each further row becomes a T whose public fields and
		/// properties of those names get the values (an empty number is 0, a bool is 0 or not).
		/// </summary>
		public static List<T> ToObject<T>(string text) where T : new()
		{
			Prirerex.SimpleCSV.CSVMapper mapper = new Prirerex.SimpleCSV.CSVMapper();
			mapper.ignoreEmptyLine = true;
			mapper.RegisterImporter<int>(ValriNex.DefCSVUtil.StringToInt);
			mapper.RegisterImporter<float>(ValriNex.DefCSVUtil.StringToFloat);
			mapper.RegisterImporter<bool>(ValriNex.DefCSVUtil.StringToBool);
			return mapper.ToObject<T>(text ?? string.Empty);
		}
	}
}
