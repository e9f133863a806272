// Stand-in for the Unity engine (prefab assets loaded by Resources or from an AssetBundle): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	// A prefab shipped as resources/PATH.prefab.json, in its plainest form: an object tree of names and
	// components, e.g. {"name":"A","active":true,"components":[{"type":"Prirerex.Dialog","fields":{"x":1}}],
	// "children":[...]}. A field that holds an engine object takes the path of an object of the tree
	// from the root ("" is the root; a component field gets that component of the object), or a list
	// of paths for an array. The asset is kept apart from the scene: no messages, no frame updates;
	// Instantiate makes the live copy.
	internal static class PrefabFile
	{
		static readonly Dictionary<string, GameObject> s_Loaded = new Dictionary<string, GameObject>();

		internal static GameObject Load(string file)
		{
			GameObject prefab;
			if (!s_Loaded.TryGetValue(file, out prefab))
			{
				prefab = Parse(File.ReadAllText(file));
				s_Loaded[file] = prefab;
			}
			return prefab;
		}

		// The prefab a view's text describes (as a file or as an asset of a bundle).
		internal static GameObject Parse(string json)
		{
			List<Action<Transform>> refs = new List<Action<Transform>>();
			GameObject prefab = Build(JObject.Parse(json), null, refs);
			foreach (Action<Transform> resolve in refs) resolve(prefab.transform);
			return prefab;
		}

		static GameObject Build(JObject node, Transform parent, List<Action<Transform>> refs)
		{
			GameObject go = new GameObject((string)node["name"] ?? "GameObject");
			GameObject.s_All.Remove(go);
			go.m_ActiveSelf = (bool?)node["active"] ?? true;
			if ((object)parent != null)
			{
				go.transform.m_Parent = parent;
				parent.m_Children.Add(go.transform);
			}
			foreach (JObject spec in (node["components"] as JArray) ?? new JArray())
			{
				Type type = FindType((string)spec["type"]);
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_GameObject = go;
				go.m_Components.Add(c);
				foreach (JProperty field in ((spec["fields"] as JObject) ?? new JObject()).Properties())
				{
					FieldInfo f = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) throw new InvalidDataException("prefab: " + type + " has no field " + field.Name);
					Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					if (typeof(Object).IsAssignableFrom(element))
					{
						JToken value = field.Value;
						refs.Add(root => f.SetValue(c, f.FieldType.IsArray ? MakeArray(root, element, (JArray)value) : Reference(root, element, (string)value)));
					}
					else f.SetValue(c, field.Value.ToObject(f.FieldType));
				}
			}
			foreach (JObject child in (node["children"] as JArray) ?? new JArray())
				Build(child, go.transform, refs);
			return go;
		}

		static Array MakeArray(Transform root, Type element, JArray paths)
		{
			Array array = Array.CreateInstance(element, paths.Count);
			for (int i = 0; i < paths.Count; i++) array.SetValue(Reference(root, element, (string)paths[i]), i);
			return array;
		}

		static Object Reference(Transform root, Type type, string path)
		{
			Transform t = root.Find(path);
			if ((object)t == null) throw new InvalidDataException("prefab: no object " + path + " under " + root.name);
			if (type == typeof(GameObject)) return t.gameObject;
			return t.gameObject.GetComponent(type);
		}

		static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			throw new InvalidDataException("prefab: no component type " + name);
		}
	}
}
