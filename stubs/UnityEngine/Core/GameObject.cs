// Stand-in for the Unity engine (UnityEngine.GameObject): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// An object of the scene: a name, a layer, an active flag, a Transform and other components.
	public sealed class GameObject : Object
	{
		// Every live GameObject, in creation order.
		internal static readonly List<GameObject> s_All = new List<GameObject>();

		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		readonly Transform m_Transform;
		int m_Layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			this.m_Transform = new Transform();
			this.m_Transform.m_GameObject = this;
			this.m_Components.Add(this.m_Transform);
			this.m_Transform.m_Awoken = true;
			s_All.Add(this);
		}

		public Transform transform
		{
			get { return this.m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return this.m_Layer; }
			// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and
			// logs an error for other values.
			set { this.m_Layer = value; }
		}

		public string tag
		{
			get { return this.m_Tag; }
			// Any string is accepted as a tag here, with null or empty stored as Untagged, while
			// Unity throws when the tag is not defined in the project.
			set { this.m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag)
		{
			return this.m_Tag == tag;
		}

		// The engine's shortcut properties: the first component of that kind, or null.
		public Rigidbody rigidbody
		{
			get { return this.GetComponent<Rigidbody>(); }
		}

		public Rigidbody2D rigidbody2D
		{
			get { return this.GetComponent<Rigidbody2D>(); }
		}

		public Collider2D collider2D
		{
			get { return this.GetComponent<Collider2D>(); }
		}

		public bool activeSelf
		{
			get { return this.m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = this.m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return !this.m_Destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (this.m_ActiveSelf == value || this.m_Destroyed) return;
			bool before = this.activeInHierarchy;
			this.m_ActiveSelf = value;
			bool after = this.activeInHierarchy;
			if (before != after) PropagateActive(this, after);
		}

		// Sends Awake/OnEnable (or OnDisable) through the part of the tree whose state changed.
		internal static void PropagateActive(GameObject go, bool active)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				// A script may switch the object again from inside a message.
				if (go.activeInHierarchy != active) return;
				if (active) c.Activate();
				else c.Deactivate();
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				if (child.m_GameObject.m_ActiveSelf && (object)child.m_Parent == go.m_Transform) PropagateActive(child.m_GameObject, active);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
				throw new ArgumentException("AddComponent: '" + componentType + "' is not a concrete component type.");
			if (componentType == typeof(Transform)) return this.m_Transform;
			// Only the first type of each RequireComponent attribute is added here, while Unity's
			// attribute can name up to three types and adds each one that is missing.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!req.m_Type0.IsAbstract && (object)this.GetComponent(req.m_Type0) == null) this.AddComponent(req.m_Type0);
			// DisallowMultipleComponent is not checked, so a second component of such a type is
			// added here where Unity would refuse it.
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			this.m_Components.Add(c);
			PlayerLoop.RegisterComponent(c);
			if (this.activeInHierarchy) c.Activate();
			return c;
		}

		// Adds a component during Instantiate: no messages yet.
		internal void AttachSilently(Component c)
		{
			c.m_GameObject = this;
			this.m_Components.Add(c);
			PlayerLoop.RegisterComponent(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in this.m_Components)
				if (c is T && !c.m_Destroyed) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			this.GetComponents<T>(list);
			return list.ToArray();
		}

		void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in this.m_Components)
				if (c is T && !c.m_Destroyed) results.Add((T)(object)c);
		}

		// Pre-order walk of this object and its descendants (inactive ones only when asked).
		void CollectInChildren(Type type, bool includeInactive, bool firstOnly, List<Component> result)
		{
			if (!includeInactive && !this.activeInHierarchy) return;
			Stack<Transform> stack = new Stack<Transform>();
			stack.Push(this.m_Transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				GameObject go = t.m_GameObject;
				if (!includeInactive && !go.m_ActiveSelf) continue;
				foreach (Component c in go.m_Components)
				{
					if (!type.IsInstanceOfType(c) || c.m_Destroyed) continue;
					result.Add(c);
					if (firstOnly) return;
				}
				for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
			}
		}


		static T[] Cast<T>(List<Component> list)
		{
			T[] array = new T[list.Count];
			for (int i = 0; i < array.Length; i++) array[i] = (T)(object)list[i];
			return array;
		}

		Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(type, includeInactive, true, list);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>()
		{
			return this.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)this.GetComponentInChildren(typeof(T), includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			this.CollectInChildren(typeof(T), includeInactive, false, list);
			return Cast<T>(list);
		}

		// This object or the nearest parent (active ones) holding such a component.
		Component GetComponentInParent(Type type)
		{
			for (Transform t = this.m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				foreach (Component c in t.m_GameObject.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)this.GetComponentInParent(typeof(T));
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			this.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			this.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = this.SendToComponents(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool SendToComponents(string methodName, object value)
		{
			if (!this.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in this.m_Components.ToArray())
				if (!c.m_Destroyed && Messages.CallWithValue(c, methodName, value)) received = true;
			return received;
		}

		// This object and all its descendants, parents before children.
		internal static void CollectTree(GameObject go, List<GameObject> result)
		{
			result.Add(go);
			foreach (Transform child in go.m_Transform.m_Children)
				CollectTree(child.m_GameObject, result);
		}

		// ---- search ----

		// Finds an active object by name, or by a path "a/b/c" ("/a/b" starts at a root).
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in s_All)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.m_Transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_Parent;
					match = (object)t != null && t.m_GameObject.name == parts[i];
				}
				if (match && rooted && (object)t.m_Parent != null) match = false;
				if (match) return go;
			}
			return null;
		}

		// ---- destruction ----

		internal override void DestroyNow()
		{
			if (this.m_Destroyed) return;
			if (this.activeInHierarchy) PropagateActive(this, false);
			List<GameObject> tree = new List<GameObject>();
			CollectTree(this, tree);
			// Children go before their parents.
			for (int i = tree.Count - 1; i >= 0; i--)
			{
				GameObject go = tree[i];
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c.m_Destroyed) continue;
					c.Deactivate();
					if (c.m_Awoken && !(c is Transform)) Messages.Call(c, "OnDestroy");
				}
			}
			Transform parent = this.m_Transform.m_Parent;
			if ((object)parent != null) parent.m_Children.Remove(this.m_Transform);
			this.m_Transform.m_Parent = null;
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components) c.DestroyDetached();
				PlayerLoop.CancelDestroy(go);
				go.m_Destroyed = true;
			}
			s_All.RemoveAll(go => go.m_Destroyed);
		}
	}
}
