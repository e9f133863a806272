// Stand-in for the game's asset bundle server: the bundles data/asset_bundle_table.json lists, each made the way
// the client reads it from the files of its folder (its assetPath less "/AssetBundle/") in the game's resources/,
// which GameServer.csproj embeds as resources/PATH: a bundle in the engine stand-in's form (a zip of named assets)
// holding the asset "data", which is the bundle of those files encrypted with the client's own AssetBundleEncrypt
// (src/Prirerex/AssetBundleEncrypt.cs). A folder of art only makes a bundle of no files.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static class AssetBundleFiles
	{
		const string Folder = "resources/";

		/// <summary>
		/// The bundle that the table names NAME, or null when it names none.
		/// </summary>
		public static byte[] Make(string json, string name)
		{
			var entry = JObject.Parse(json)["table"].FirstOrDefault(e => (string)e["fileName"] == name);
			return entry == null ? null : Make((string)entry["assetPath"]);
		}

		static byte[] Make(string assetPath)
		{
			var assembly = typeof(AssetBundleFiles).Assembly;
			string prefix = Folder + assetPath.Substring(GameServer.AssetBundlePath.Length);
			// The folder's own files, not those of its subfolders.
			var files = assembly.GetManifestResourceNames().Where(n => n.StartsWith(prefix) && n.IndexOf('/', prefix.Length) < 0);
			var assets = new Dictionary<string, byte[]>();
			foreach (string file in files)
			{
				using (var stream = assembly.GetManifestResourceStream(file))
				using (var ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					assets[file.Substring(prefix.Length)] = ms.ToArray();
				}
			}
			byte[] data = Prirerex.Asset.AssetBundleEncrypt.Encrypt(Zip(assets));
			return Zip(new Dictionary<string, byte[]> { { "data", data } });
		}

		/// <summary>
		/// The table with the size of each bundle it lists.
		/// </summary>
		public static string Table(string json)
		{
			var table = JObject.Parse(json);
			foreach (JObject entry in table["table"])
			{
				entry["size"] = Make((string)entry["assetPath"]).Length;
			}
			return table.ToString(Formatting.None);
		}

		static byte[] Zip(Dictionary<string, byte[]> assets)
		{
			using (var ms = new MemoryStream())
			{
				using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
				{
					foreach (var asset in assets.OrderBy(a => a.Key))
					{
						using (var s = zip.CreateEntry(asset.Key).Open())
						{
							s.Write(asset.Value, 0, asset.Value.Length);
						}
					}
				}
				return ms.ToArray();
			}
		}
	}
}

// AssetBundleEncrypt.cs names the engine's namespace, which this project does not hold.
namespace UnityEngine
{
}
