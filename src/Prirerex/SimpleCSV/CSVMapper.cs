using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Prirerex.SimpleCSV
{
	/// <summary>
	/// Maps CSV text to one object per line. The first line is the header; each value goes to the public field or property named like its column.
	/// Values are converted by the functions registered per type; otherwise enums by name and the rest with Convert.
	/// </summary>
	public class CSVMapper
	{
		Dictionary<Type, Func<string, object>> importerMap = new Dictionary<Type, Func<string, object>>();

		/// <summary>
		/// Whether empty lines are skipped.
		/// </summary>
		public bool ignoreEmptyLine { get; set; }

		/// <summary>
		/// Registers the function that makes a T from a string.
		/// </summary>
		public void RegisterImporter<T>(Func<string, T> importer)
		{
			importerMap[typeof(T)] = _str => importer(_str);
		}

		/// <summary>
		/// Removes every registered function.
		/// </summary>
		public void UnRegisterImporters()
		{
			importerMap.Clear();
		}

		/// <summary>
		/// Makes one T per line from the second line on; throws on a value that cannot be converted.
		/// </summary>
		public List<T> ToObject<T>(string text) where T : new()
		{
			List<T> list = new List<T>();
			List<List<string>> rows = Parse(text);

			if(rows.Count == 0)
				return list;

			List<string> header = rows[0];
			MemberInfo[] members = new MemberInfo[header.Count];

			for(int i = 0; i < header.Count; i++)
			{
				members[i] = FindMember(typeof(T), header[i].Trim());
			}

			for(int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];

				if(row.Count == 1 && row[0].Length == 0 && ignoreEmptyLine)
					continue;

				// Boxed first, so a struct T gets its members set too.
				object obj = new T();

				for(int i = 0; i < row.Count && i < members.Length; i++)
				{
					if(members[i] == null)
						continue;

					SetValue(obj, members[i], row[i]);
				}

				list.Add((T)obj);
			}

			return list;
		}

		//////////////////////////////////////////////////////////////////

		static MemberInfo FindMember(Type type, string name)
		{
			if(name.Length == 0)
				return null;

			MemberInfo[] found = type.GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance);

			if(found.Length == 0){
				found = type.GetMember(name, MemberTypes.Field | MemberTypes.Property, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			}

			return found.Length > 0 ? found[0] : null;
		}

		void SetValue(object obj, MemberInfo member, string text)
		{
			FieldInfo field = member as FieldInfo;
			PropertyInfo property = member as PropertyInfo;
			Type type = field != null ? field.FieldType : property.PropertyType;

			object value = Import(type, text);

			if(field != null){
				field.SetValue(obj, value);
			}
			else if(property.CanWrite){
				property.SetValue(obj, value, null);
			}
		}

		object Import(Type type, string text)
		{
			Func<string, object> importer;

			if(importerMap.TryGetValue(type, out importer))
				return importer(text);

			if(type == typeof(string))
				return text;

			if(type.IsEnum)
				return Enum.Parse(type, text.Trim(), true);

			return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Splits CSV into lines and cells; handles commas, line breaks and "" (one ") inside quoted values.
		/// </summary>
		public static List<List<string>> Parse(string text)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;

			if(text.Length > 0 && text[0] == '\uFEFF'){
				text = text.Substring(1);
			}

			for(int i = 0; i < text.Length; i++)
			{
				char c = text[i];

				if(quoted)
				{
					if(c == '"')
					{
						if(i + 1 < text.Length && text[i + 1] == '"'){
							cell.Append('"');
							i++;
						}
						else{
							quoted = false;
						}
					}
					else{
						cell.Append(c);
					}
					continue;
				}

				switch(c)
				{
					case '"':
						quoted = true;
						break;
					case ',':
						row.Add(cell.ToString());
						cell.Length = 0;
						break;
					case '\r':
						break;
					case '\n':
						row.Add(cell.ToString());
						cell.Length = 0;
						rows.Add(row);
						row = new List<string>();
						break;
					default:
						cell.Append(c);
						break;
				}
			}

			// The last line may end without a line break.
			if(cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				rows.Add(row);
			}

			return rows;
		}
	}
}
