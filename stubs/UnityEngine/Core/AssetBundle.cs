// Stand-in for the Unity engine (UnityEngine.AssetBundle, AssetBundleCreateRequest, Caching): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	// A bundle of assets made from bytes. The stand-in bundle is a zip archive whose entries are the
	// assets, named by their entry name without extension (e.g. "data"), an entry NAME.prefab.json being
	// the prefab NAME in the form of Resources' views (PrefabFile); other bytes make no bundle.
	public class AssetBundle : Object
	{
		const string PrefabExtension = ".prefab.json";
		readonly Dictionary<string, byte[]> m_Entries;
		readonly Dictionary<string, byte[]> m_Prefabs;
		readonly Dictionary<string, GameObject> m_Loaded = new Dictionary<string, GameObject>();
		bool m_Unloaded;

		AssetBundle(string name, Dictionary<string, byte[]> entries, Dictionary<string, byte[]> prefabs)
		{
			this.name = name;
			this.m_Entries = entries;
			this.m_Prefabs = prefabs;
		}

		// The bundle in the bytes, or null when they hold none.
		internal static AssetBundle FromBytes(byte[] bytes, string name)
		{
			if (bytes == null || bytes.Length < 4) return null;
			Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, byte[]> prefabs = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
			try
			{
				using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes, false), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry entry in zip.Entries)
					{
						if (entry.FullName.EndsWith("/")) continue;
						using (Stream s = entry.Open())
						using (MemoryStream ms = new MemoryStream())
						{
							s.CopyTo(ms);
							if (entry.Name.EndsWith(PrefabExtension, StringComparison.OrdinalIgnoreCase))
								prefabs[entry.Name.Substring(0, entry.Name.Length - PrefabExtension.Length)] = ms.ToArray();
							else
								entries[Path.GetFileNameWithoutExtension(entry.FullName)] = ms.ToArray();
						}
					}
				}
			}
			catch (InvalidDataException)
			{
				Debug.LogError("The AssetBundle '" + name + "' can't be loaded: its data is not a bundle.");
				return null;
			}
			return new AssetBundle(name, entries, prefabs);
		}

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			AssetBundleCreateRequest request = new AssetBundleCreateRequest(FromBytes(binary, "memory"));
			PlayerLoop.CompleteNextFrame(request);
			return request;
		}

		// An asset of the bundle, served as Resources.Load serves one (Resources.Serve).
		public Object Load(string name, Type type)
		{
			if (this.m_Unloaded || name == null) return null;
			string key = Path.GetFileNameWithoutExtension(name);
			byte[] text;
			this.m_Entries.TryGetValue(key, out text);
			return Resources.Serve(type, name, text, () =>
			{
				GameObject prefab;
				byte[] view;
				if (!this.m_Loaded.TryGetValue(key, out prefab) && this.m_Prefabs.TryGetValue(key, out view))
					this.m_Loaded[key] = prefab = PrefabFile.Parse(Encoding.UTF8.GetString(view));
				return prefab;
			});
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			this.m_Unloaded = true;
			this.m_Entries.Clear();
			this.m_Prefabs.Clear();
			this.m_Loaded.Clear();
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_Bundle;

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			this.m_Bundle = bundle;
		}

		public AssetBundle assetBundle
		{
			get { return this.isDone ? this.m_Bundle : null; }
		}
	}

	// The download cache of WWW.LoadFromCacheOrDownload: files under persistentDataPath/Caching,
	// one per URL and version.
	public static class Caching
	{
		static long s_MaximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;

		static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "Caching"); }
		}

		// Keyed by the URL without its query: a bundle asked for as "URL?version" is cached as URL.
		internal static string PathFor(string url, int version)
		{
			byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url.Split('?')[0]));
			return Path.Combine(Folder, Convert.ToHexString(hash).ToLowerInvariant() + "_" + version);
		}

		internal static void Store(string url, int version, byte[] bytes)
		{
			string path = PathFor(url, version);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, bytes);
		}

		public static bool ready
		{
			get { return true; }
		}

		public static long maximumAvailableDiskSpace
		{
			get { return s_MaximumAvailableDiskSpace; }
			set { s_MaximumAvailableDiskSpace = value; }
		}

		public static long spaceOccupied
		{
			get
			{
				if (!Directory.Exists(Folder)) return 0;
				long total = 0;
				foreach (FileInfo f in new DirectoryInfo(Folder).GetFiles()) total += f.Length;
				return total;
			}
		}

		public static long spaceFree
		{
			get { return Math.Max(0L, s_MaximumAvailableDiskSpace - spaceOccupied); }
		}

		// Whether the URL's version is cached (nothing is evicted here, so use is not recorded).
		public static bool MarkAsUsed(string url, int version)
		{
			return File.Exists(PathFor(url, version));
		}

		public static bool CleanCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}
}
