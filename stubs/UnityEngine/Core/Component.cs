// Stand-in for the Unity engine (UnityEngine.Component, Behaviour): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A part attached to a GameObject; reaches its object and the object's other parts.
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken;      // Awake has run
		internal bool m_EnableSent;  // OnEnable sent and OnDisable not yet
		internal bool m_Started;     // Start has run

		public GameObject gameObject
		{
			get { return this.m_GameObject; }
		}

		public Transform transform
		{
			get { return (object)this.m_GameObject == null ? null : this.m_GameObject.transform; }
		}

		public override string name
		{
			get { return (object)this.m_GameObject == null ? base.name : this.m_GameObject.name; }
			set
			{
				if ((object)this.m_GameObject == null) base.name = value;
				else this.m_GameObject.name = value;
			}
		}

		// The engine's shortcut properties: the first component of that kind on the object, or null.
		public Rigidbody2D rigidbody2D
		{
			get { return this.GetComponent<Rigidbody2D>(); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public Collider2D collider2D
		{
			get { return this.GetComponent<Collider2D>(); }
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public Animation animation
		{
			get { return this.GetComponent<Animation>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return this.GetComponent<ParticleSystem>(); }
		}

		// Whether OnEnable/Update-style messages go to this part (Behaviours can be switched off).
		internal virtual bool IsEnabledForMessages
		{
			get { return true; }
		}

		public Component GetComponent(Type type) { return this.m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return this.m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return this.m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return this.m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return this.m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return this.m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return this.m_GameObject.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value) { this.m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { this.m_GameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { this.m_GameObject.SendMessage(methodName, value, options); }

		// ---- life cycle (driven by GameObject and PlayerLoop) ----

		internal void RunAwake()
		{
			if (this.m_Awoken) return;
			this.m_Awoken = true;
			Messages.Call(this, "Awake");
		}

		internal void RunEnable()
		{
			if (this.m_EnableSent || this.m_Destroyed) return;
			this.m_EnableSent = true;
			Messages.Call(this, "OnEnable");
		}

		internal void RunDisable()
		{
			if (!this.m_EnableSent) return;
			this.m_EnableSent = false;
			Messages.Call(this, "OnDisable");
		}

		// Called when the owner becomes active in the hierarchy (or the part is added to an active owner).
		internal void Activate()
		{
			this.RunAwake();
			if (this.IsEnabledForMessages && !this.m_Destroyed) this.RunEnable();
		}

		// Called when the owner stops being active in the hierarchy.
		internal virtual void Deactivate()
		{
			this.RunDisable();
		}

		internal override void DestroyNow()
		{
			if (this.m_Destroyed) return;
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			this.Deactivate();
			if (this.m_Awoken) Messages.Call(this, "OnDestroy");
			this.DestroyDetached();
			if ((object)this.m_GameObject != null) this.m_GameObject.m_Components.Remove(this);
		}

		// Marks the part destroyed without messages (its owner sends them).
		internal void DestroyDetached()
		{
			PlayerLoop.ForgetComponent(this);
			base.DestroyNow();
		}
	}

	// A component that can be switched on and off.
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return this.m_Enabled; }
			set
			{
				if (this.m_Enabled == value) return;
				this.m_Enabled = value;
				if ((object)this.m_GameObject == null || this.m_Destroyed || !this.m_GameObject.activeInHierarchy) return;
				if (value) this.Activate();
				else this.RunDisable();
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.m_Enabled && (object)this.m_GameObject != null && this.m_GameObject.activeInHierarchy; }
		}

		internal override bool IsEnabledForMessages
		{
			get { return this.m_Enabled; }
		}
	}
}
