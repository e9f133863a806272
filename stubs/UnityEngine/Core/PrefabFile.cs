// Stand-in for the Unity engine (prefab assets loaded by Resources): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	// A prefab shipped as resources/PATH.prefab.json, in its plainest form: an object tree of names and
	// components, e.g. {"name":"A","active":true,"components":[{"type":"Prirerex.Dialog","fields":{"x":1}}],
	// "children":[...]}. The asset is kept apart from the scene: no messages, no frame updates;
	// Instantiate makes the live copy.
	internal static class PrefabFile
	{
		static readonly Dictionary<string, GameObject> s_Loaded = new Dictionary<string, GameObject>();

		internal static GameObject Load(string file)
		{
			GameObject prefab;
			if (!s_Loaded.TryGetValue(file, out prefab))
			{
				prefab = Build(JObject.Parse(File.ReadAllText(file)), null);
				s_Loaded[file] = prefab;
			}
			return prefab;
		}

		static GameObject Build(JObject node, Transform parent)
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
					f.SetValue(c, field.Value.ToObject(f.FieldType));
				}
			}
			foreach (JObject child in (node["children"] as JArray) ?? new JArray())
				Build(child, go.transform);
			return go;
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
