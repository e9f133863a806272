using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// CSV to object mapping, the same as GeneCSV.ToObject.
	/// </summary>
	public static class CSVUtil
	{
		public static List<T> ToObject<T>(string text) where T : new()
		{
			return GeneCSV.ToObject<T>(text);
		}
	}
}
