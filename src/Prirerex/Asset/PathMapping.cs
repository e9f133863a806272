using System;
using System.Collections.Generic;

namespace Prirerex.Asset
{
	/// <summary>
	/// Replaces the start of a path, e.g. "/Archive/" -> "/AssetBundle/".
	/// </summary>
	public class PathMapping
	{
		Dictionary<string, string> mappingMap = new Dictionary<string, string>();

		public void AddMapping(string from, string to)
		{
			mappingMap[from] = to;
		}

		public void Clear()
		{
			mappingMap.Clear();
		}

		/// <summary>
		/// Replaces the longest matching start; the path is kept when none matches.
		/// </summary>
		public string Convert(string path)
		{
			string match = null;

			foreach(string from in mappingMap.Keys)
			{
				if(PathUtil.IsParentDirectory(from, path) && (match == null || from.Length > match.Length)){
					match = from;
				}
			}

			if(match == null)
				return path;

			return mappingMap[match] + path.Substring(match.Length);
		}
	}
}
