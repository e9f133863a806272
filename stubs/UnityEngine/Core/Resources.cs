// Stand-in for the Unity engine (UnityEngine.Resources): a plain replacement so the game's scripts run outside Unity.
using System;
using System.IO;

namespace UnityEngine
{
	// Loads from <program folder>/resources/: text files become TextAssets; art that is not
	// shipped (textures, sounds, materials, ...) comes back as a blank placeholder; anything
	// else that is not there (text) is null. A prefab is read from PATH.prefab.json (PrefabFile); one
	// that is not shipped is a blank object.
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

		static string Folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "resources"); }
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string file = FindTextFile(path);
			string prefab = Path.Combine(Folder, path.TrimStart('/')) + ".prefab.json";
			return Serve(systemTypeInstance, Path.GetFileNameWithoutExtension(file ?? path), file == null ? null : File.ReadAllBytes(file),
				() => File.Exists(prefab) ? PrefabFile.Load(prefab) : null);
		}

		// An asset as the engine serves one (from resources/ or a bundle): the text as a TextAsset, the
		// prefab a view describes or one of its components, and otherwise (art) a blank placeholder.
		internal static Object Serve(Type type, string name, byte[] text, Func<GameObject> prefab)
		{
			if (text != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(name, text);
			bool asGameObject = type.IsAssignableFrom(typeof(GameObject));
			GameObject go = asGameObject || typeof(Component).IsAssignableFrom(type) ? prefab() : null;
			if ((object)go != null) return asGameObject ? go : go.GetComponent(type);
			return Placeholders.Make(type, name);
		}

		static string FindTextFile(string path)
		{
			string basePath = Path.Combine(Folder, path.TrimStart('/'));
			foreach (string ext in TextExtensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			if (File.Exists(basePath) && Array.IndexOf(TextExtensions, Path.GetExtension(basePath).ToLowerInvariant()) >= 0) return basePath;
			return null;
		}

		// Nothing is held beyond what the game references; done at the next frame.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.CompleteNextFrame(op);
			return op;
		}
	}

	// Blank stand-ins for art that the engine would load from its asset files.
	internal static class Placeholders
	{
		internal static Object Make(Type type, string name)
		{
			if (type == typeof(GameObject))
			{
				// A blank prefab asset: kept apart from the scene, as PrefabFile's are.
				GameObject go = new GameObject(name);
				GameObject.s_All.Remove(go);
				return go;
			}
			if (type == typeof(Object) || typeof(Component).IsAssignableFrom(type)
				|| type == typeof(TextAsset) || type == typeof(AssetBundle) || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object blank = null;
			if (type.IsAssignableFrom(typeof(Texture2D))) blank = new Texture2D(1, 1);
			else if (type == typeof(Material)) blank = new Material((Shader)null);
			else if (!type.IsAbstract && type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				blank = (Object)Activator.CreateInstance(type, true);
			if ((object)blank != null) blank.name = name;
			return blank;
		}
	}
}
