/*
 * Loads Unity Resources assets for asset paths under "/Resources/". The factory keeps no state:
 * Ready always reports success, and the path and size hooks pass the path through or give 0. Each
 * ResourceContainer keeps the Resources-relative directory from LoadStart, which succeeds at once
 * without checking anything. Assets load only when asked for; GetString and GetBytes read a
 * TextAsset.
 */
using System;
using UnityEngine;

namespace Prirerex.Asset
{
	/// <summary>
	/// Makes containers that read from Resources; "/Resources/a/b/" is "a/b/" of Resources.
	/// </summary>
	public class ResourceContainerFactory : IIndividualContainerFactory
	{
		const string RootPath = "/Resources/";

		public ResourceContainerFactory(ContainerFactory f)
		{
		}

		public void Initialize()
		{
		}

		public void Ready(Action<bool> action)
		{
			if(action != null){
				action(true);
			}
		}

		public void Clear()
		{
		}

		public string PathConvert(string path)
		{
			return path;
		}

		public int ContainerSize(string path)
		{
			return 0;
		}

		public Container MakeContainer(string path)
		{
			return new ResourceContainer();
		}

		/// <summary>
		/// A Resources directory; assets are loaded when taken out.
		/// </summary>
		class ResourceContainer : Container
		{
			string directory;

			public override void Destruct()
			{
				directory = null;
			}

			public override void LoadStart(string assetpath, Action<bool, string> end)
			{
				directory = assetpath.Substring(Math.Min(RootPath.Length, assetpath.Length));
				end(true, string.Empty);
			}

			public override void LoadCancel()
			{
				directory = null;
			}

			public override int GetLoadedSize()
			{
				return 0;
			}

			public override UnityEngine.Object LoadObject(string name, Type type)
			{
				if(directory == null)
					return null;

				// Joined with no separator and with the extension dropped, since Resources paths
				// carry none: "a/b/" and "c.txt" give "a/b/c", so the asset path needs its
				// trailing "/".
				return Resources.Load(directory + System.IO.Path.GetFileNameWithoutExtension(name), type);
			}

			public override string GetString(string name)
			{
				TextAsset text = LoadObject(name, typeof(TextAsset)) as TextAsset;
				return text != null ? text.text : null;
			}

			public override byte[] GetBytes(string name)
			{
				TextAsset text = LoadObject(name, typeof(TextAsset)) as TextAsset;
				return text != null ? text.bytes : null;
			}
		}
	}
}
