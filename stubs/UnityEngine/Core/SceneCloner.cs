// Stand-in for the Unity engine (Object.Instantiate of a GameObject tree): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Copies a GameObject tree with its components. Fields are copied as the engine serializes them:
	// public or [SerializeField] fields (engine stand-in classes: all their fields) of a serializable
	// kind (values, strings, objects, arrays and lists, [Serializable] classes); others keep the value
	// a new component starts with. References to objects inside the copied tree go to their copies.
	internal static class SceneCloner
	{
		const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;
		static readonly object Skip = new object();

		// The copy is a root object at the original's world pose, or at the given one.
		internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, bool placed, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(original, map, pairs);
			copy.name = original.name + "(Clone)";

			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields(pair.Key, pair.Value, map);

			Transform src = original.transform;
			Transform dst = copy.transform;
			dst.position = placed ? position : src.position;
			dst.rotation = placed ? rotation : src.rotation;

			// Awake/OnEnable once the whole copy exists, parents first.
			List<GameObject> tree = new List<GameObject>();
			GameObject.CollectTree(copy, tree);
			foreach (GameObject go in tree)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && go.activeInHierarchy) c.Activate();
			}
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(original.name);
			copy.m_ActiveSelf = original.m_ActiveSelf;
			copy.layer = original.layer;
			copy.tag = original.tag;
			map[original] = copy;
			Transform st = original.transform;
			Transform dt = copy.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = cc as Behaviour;
				if ((object)b != null) b.m_Enabled = ((Behaviour)c).m_Enabled;
				copy.AttachSilently(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject childCopy = CopyTree(child.m_GameObject, map, pairs);
				childCopy.transform.m_Parent = dt;
				dt.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
					if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !engineType) continue;
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object value = CopyValue(f.GetValue(from), map, 0);
					if (value != Skip) f.SetValue(to, value);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
			if (depth >= MaxDepth) return Skip;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
				{
					object v = CopyValue(src.GetValue(i), map, depth + 1);
					if (v == Skip) return Skip;
					dst.SetValue(v, i);
				}
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					object v = CopyValue(item, map, depth + 1);
					if (v == Skip) return Skip;
					dst.Add(v);
				}
				return dst;
			}
			if (t.IsValueType)
			{
				// Engine structs (Vector3, Color, ...) and serializable structs copy by value; their Object fields are re-pointed.
				if (!IsSerializableClass(t)) return value;
				object copy = value;
				CopySerializableFields(value, copy, map, depth);
				return copy;
			}
			if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				CopySerializableFields(value, copy, map, depth);
				return copy;
			}
			return Skip;
		}

		static void CopySerializableFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(FieldFlags))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					object value = CopyValue(f.GetValue(from), map, depth + 1);
					if (value != Skip) f.SetValue(to, value);
				}
			}
		}
	}
}
