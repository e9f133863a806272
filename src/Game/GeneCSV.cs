using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Game
{
	/// <summary>
	/// The game's CSV reading: csvparse splits a text into rows of fields, ToObject maps the rows
	/// under a header line onto objects by field name.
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
		/// properties of those names get the values. A T that is a string dictionary also gets
		/// every column as an entry.
		/// </summary>
		public static List<T> ToObject<T>(string text) where T : new()
		{
			List<T> list = new List<T>();
			List<List<string>> rows = csvparse(text);
			if (rows.Count == 0)
			{
				return list;
			}
			List<string> header = rows[0];
			Type type = typeof(T);
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				T obj = new T();
				IDictionary<string, string> dict = obj as IDictionary<string, string>;
				for (int c = 0; c < header.Count && c < row.Count; c++)
				{
					string name = header[c].Trim();
					string value = row[c];
					if (dict != null)
					{
						dict[name] = value;
					}
					FieldInfo fi = type.GetField(name, flags);
					if (fi != null)
					{
						fi.SetValue(obj, Convert(value, fi.FieldType));
						continue;
					}
					PropertyInfo pi = type.GetProperty(name, flags);
					if (pi != null && pi.CanWrite)
					{
						pi.SetValue(obj, Convert(value, pi.PropertyType), null);
					}
				}
				list.Add(obj);
			}
			return list;
		}

		/// <summary>
		/// An empty value gives the type's default.
		/// </summary>
		static object Convert(string value, Type type)
		{
			if (type == typeof(string))
			{
				return value;
			}
			string v = value.Trim();
			if (v.Length == 0)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, v, true);
			}
			if (type == typeof(bool))
			{
				int n;
				if (int.TryParse(v, out n))
				{
					return n != 0;
				}
				return bool.Parse(v);
			}
			return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
		}
	}
}
