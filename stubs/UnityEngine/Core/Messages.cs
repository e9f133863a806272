// Stand-in for the Unity engine (message dispatch to scripts): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Finds engine message methods (public or private, declared on the class or a base class) by name
	// and calls them; an exception in a message is logged and the engine goes on, as the engine does.
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Every method of that name with at most one parameter, most derived first.
		static MethodInfo[] Find(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] found;
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out found)) return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					// An override is found once, on the most derived class.
					if (list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length)) continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			lock (s_Cache)
			{
				s_Cache[key] = found;
			}
			return found;
		}

		// Calls the parameterless message; returns whether the target has it.
		internal static bool Call(Component target, string name)
		{
			foreach (MethodInfo m in Find(target.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				Invoke(target, m, null);
				return true;
			}
			return false;
		}

		// SendMessage: a method taking the value (or taking nothing); returns whether one was found.
		internal static bool CallWithValue(Component target, string name, object value)
		{
			MethodInfo chosen = null;
			foreach (MethodInfo m in Find(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && Accepts(ps[0].ParameterType, value)) { chosen = m; break; }
				if (ps.Length == 0 && chosen == null) chosen = m;
			}
			if (chosen == null) return false;
			Invoke(target, chosen, chosen.GetParameters().Length == 1 ? new object[] { value } : null);
			return true;
		}

		static bool Accepts(Type p, object value)
		{
			if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
			return p.IsInstanceOfType(value);
		}

		static void Invoke(Component target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
				return;
			}
			// A message written as a coroutine (IEnumerator Start()) runs as one.
			MonoBehaviour mb = target as MonoBehaviour;
			if (result is IEnumerator && (object)mb != null && !mb.m_Destroyed)
				PlayerLoop.StartCoroutine(mb, (IEnumerator)result);
		}
	}
}
