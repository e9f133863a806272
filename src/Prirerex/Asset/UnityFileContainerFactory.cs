using System;
using System.IO;

namespace Prirerex.Asset
{
	/// <summary>
	/// Makes containers that read from a directory on disk (unityFileDirectory of the setting); "/UnityFile/a/b/" is its "a/b/".
	/// Editor assets cannot be read, so only strings and bytes are.
	/// </summary>
	public class UnityFileContainerFactory : IIndividualContainerFactory
	{
		const string RootPath = "/UnityFile/";

		public UnityFileContainerFactory(ContainerFactory f)
		{
			directory = string.Empty;
		}

		public string directory { get; private set; }

		public void Initialize()
		{
			directory = AssetResource.setting.unityFileDirectory;
		}

		public void Ready(Action<bool> action)
		{
			bool exists = Directory.Exists(directory);

			if(exists == false){
				Log.Error("ディレクトリがない directory:{0}", directory);
			}

			if(action != null){
				action(exists);
			}
		}

		public void Clear()
		{
			directory = string.Empty;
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
			return new FileContainer(this);
		}

		/// <summary>
		/// A directory on disk.
		/// </summary>
		class FileContainer : Container
		{
			UnityFileContainerFactory factory;
			string fileDirectory;

			public FileContainer(UnityFileContainerFactory f)
			{
				factory = f;
			}

			public override void Destruct()
			{
				fileDirectory = null;
			}

			public override void LoadStart(string assetpath, Action<bool, string> end)
			{
				string relative = assetpath.Substring(Math.Min(RootPath.Length, assetpath.Length));
				string dir = Path.Combine(factory.directory, relative);

				if(Directory.Exists(dir) == false)
				{
					end(false, string.Format("\"{0}\"のディレクトリ\"{1}\"がない", assetpath, dir));
					return;
				}

				fileDirectory = dir;
				end(true, string.Empty);
			}

			public override void LoadCancel()
			{
				fileDirectory = null;
			}

			public override int GetLoadedSize()
			{
				return 0;
			}

			public override UnityEngine.Object LoadObject(string name, Type type)
			{
				Log.Warning("UnityFileからはアセットを読めない name:{0} type:{1}", name, type);
				return null;
			}

			public override string GetString(string name)
			{
				byte[] bytes = GetBytes(name);
				return bytes != null ? new System.Text.UTF8Encoding(false).GetString(bytes) : null;
			}

			public override byte[] GetBytes(string name)
			{
				if(fileDirectory == null)
					return null;

				string path = Path.Combine(fileDirectory, name);
				return File.Exists(path) ? File.ReadAllBytes(path) : null;
			}
		}
	}
}
