// Stand-in for the Unity engine (UnityEngine.Object): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	// Base of every engine object: name, instance id, and the engine's null semantics
	// (a destroyed object compares equal to null and converts to false).
	public class Object
	{
		static int s_NextInstanceID;

		internal int m_InstanceID;
		internal bool m_Destroyed;
		string m_Name;

		public Object()
		{
			this.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
		}

		public virtual string name
		{
			get { return this.m_Name; }
			set { this.m_Name = value; }
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return CompareBaseObjects(this, other as Object);
		}

		public override int GetHashCode()
		{
			return this.m_InstanceID;
		}

		public override string ToString()
		{
			return (this.name ?? "") + " (" + this.GetType().FullName + ")";
		}

		static bool IsAlive(Object o)
		{
			return (object)o != null && !o.m_Destroyed;
		}

		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lnull = !IsAlive(lhs);
			bool rnull = !IsAlive(rhs);
			if (lnull && rnull) return true;
			if (lnull || rnull) return false;
			return ReferenceEquals(lhs, rhs);
		}

		public static bool operator ==(Object x, Object y)
		{
			return CompareBaseObjects(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !CompareBaseObjects(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return IsAlive(exists);
		}

		// Copy of an object that is not part of the scene (material, texture, ...):
		// through the type's copy constructor where it has one, else field by field.
		internal virtual Object CloneAsset()
		{
			Object copy;
			System.Reflection.ConstructorInfo copyCtor = this.GetType().GetConstructor(new Type[] { this.GetType() });
			if (copyCtor != null)
			{
				copy = (Object)copyCtor.Invoke(new object[] { this });
			}
			else
			{
				copy = (Object)this.MemberwiseClone();
				copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
				copy.m_Destroyed = false;
			}
			copy.m_Name = this.m_Name + "(Clone)";
			return copy;
		}

		// Called when the object is really destroyed (end of frame or DestroyImmediate).
		internal virtual void DestroyNow()
		{
			this.m_Destroyed = true;
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsAlive(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!IsAlive(obj)) return;
			PlayerLoop.CancelDestroy(obj);
			obj.DestroyNow();
		}

		// Scene loads here add to the scene and unload nothing, so every object outlives them already.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// ---- instantiation ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)InstantiateInternal(original, default(Vector3), Quaternion.identity, false);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)InstantiateInternal(original, position, rotation, true);
		}

		static Object InstantiateInternal(Object original, Vector3 position, Quaternion rotation, bool placed)
		{
			if (!IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if ((object)go == null && (object)comp != null) go = comp.gameObject;
			if ((object)go == null) return original.CloneAsset();

			Dictionary<Object, Object> map;
			GameObject copy = SceneCloner.Clone(go, position, rotation, placed, out map);
			return (object)comp == null ? copy : map[comp];
		}

		// ---- search ----

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
				{
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
				}
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
			return result;
		}
	}
}
