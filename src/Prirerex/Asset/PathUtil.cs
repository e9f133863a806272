using System;
using System.Text;

namespace Prirerex.Asset
{
	/// <summary>
	/// Asset path helpers: a path starting with "/" is absolute, one ending with "/" is a directory.
	/// </summary>
	public static class PathUtil
	{
		/// <summary>
		/// Joins paths with one "/", keeping the leading and trailing ones, e.g. ("/a/", "b", "c/") -> "/a/b/c/".
		/// </summary>
		public static string Combine(params string[] paths)
		{
			StringBuilder ret = new StringBuilder();

			foreach(string path in paths)
			{
				if(string.IsNullOrEmpty(path))
					continue;

				if(ret.Length == 0)
				{
					ret.Append(path);
					continue;
				}

				if(ret[ret.Length - 1] != '/'){
					ret.Append('/');
				}
				ret.Append(path.TrimStart('/'));
			}

			return ret.ToString();
		}

		/// <summary>
		/// Whether path is in the parent directory (parent itself included).
		/// </summary>
		public static bool IsParentDirectory(string parent, string path)
		{
			return path.StartsWith(parent, StringComparison.Ordinal);
		}

		/// <summary>
		/// Directory up to the last "/", e.g. "/a/b/c.png" -> "/a/b/".
		/// </summary>
		public static string GetDirectory(string path)
		{
			int index = path.LastIndexOf('/');
			return index < 0 ? string.Empty : path.Substring(0, index + 1);
		}

		/// <summary>
		/// Part after the last "/", e.g. "/a/b/c.png" -> "c.png".
		/// </summary>
		public static string GetFileName(string path)
		{
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		public static bool IsDirectory(string path)
		{
			return path.EndsWith("/", StringComparison.Ordinal);
		}

		public static bool IsAbsolutePath(string path)
		{
			return path.StartsWith("/", StringComparison.Ordinal);
		}

		public static bool IsAbsoluteDirectory(string path)
		{
			return IsAbsolutePath(path) && IsDirectory(path);
		}
	}
}
