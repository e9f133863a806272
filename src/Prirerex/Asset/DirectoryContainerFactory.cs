/*
 * Reads files from a directory on disk for asset paths under a root prefix. A subclass sets
 * directory. Ready checks that the directory exists and passes the result to the action, and Clear
 * empties it. Each FileContainer made by MakeContainer keeps its factory and turns the asset path
 * into a disk directory at LoadStart. GetBytes and GetString read files by name from that
 * directory; after Destruct or LoadCancel they give null.
 */
using System;
using System.IO;

namespace Prirerex.Asset
{
	/// <summary>
	/// Makes containers that read from a directory on disk; "/Root/a/b/" (rootPath) is its "a/b/".
	/// Only strings and bytes are read.
	/// </summary>
	public abstract class DirectoryContainerFactory : IIndividualContainerFactory
	{
		readonly string rootPath;
		readonly string sourceName;

		protected DirectoryContainerFactory(string root, string name)
		{
			rootPath = root;
			sourceName = name;
			directory = string.Empty;
		}

		public string directory { get; protected set; }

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
			DirectoryContainerFactory factory;
			string fileDirectory;

			public FileContainer(DirectoryContainerFactory f)
			{
				factory = f;
			}

			public override void Destruct()
			{
				fileDirectory = null;
			}

			public override void LoadStart(string assetpath, Action<bool, string> end)
			{
				// Drops as many leading characters as rootPath has, without checking that they
				// match: with "/HttpFile/" (10 chars), "/HttpFile/a/b/" gives "a/b/", and a
				// shorter path gives "".
				string relative = assetpath.Substring(Math.Min(factory.rootPath.Length, assetpath.Length));
				string dir = Path.Combine(factory.directory, relative);

				if(Directory.Exists(dir) == false)
				{
					end(false, string.Format("\"{0}\"のディレクトリ\"{1}\"がない", assetpath, dir));
					return;
				}

				// The directory is fixed from factory.directory here, so a later Clear or
				// Initialize does not move a container that has already loaded.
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
				Log.Warning("{0}からはアセットを読めない name:{1} type:{2}", factory.sourceName, name, type);
				return null;
			}

			public override string GetString(string name)
			{
				byte[] bytes = GetBytes(name);
				return bytes != null ? new System.Text.UTF8Encoding(false).GetString(bytes) : null;
			}

			public override byte[] GetBytes(string name)
			{
				// Null before a successful LoadStart, or after Destruct or LoadCancel.
				if(fileDirectory == null)
					return null;

				string path = Path.Combine(fileDirectory, name);
				return File.Exists(path) ? File.ReadAllBytes(path) : null;
			}
		}
	}
}
