// Stand-in for the Unity engine (UnityEngine.Transform): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Position, rotation and scale of an object, relative to its parent; the object tree.
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		// ---- tree ----

		public Transform parent
		{
			get { return this.m_Parent; }
			set { this.SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount
		{
			get { return this.m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= this.m_Children.Count) throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return this.m_Children[index];
		}

		// Puts this transform under another one (null: a root); keeps the world pose when asked.
		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if ((object)newParent == (object)this.m_Parent) return;
			for (Transform t = newParent; (object)t != null; t = t.m_Parent)
				if ((object)t == this) throw new InvalidOperationException("Cannot make a transform a child of itself or of its own child.");
			Vector3 pos = this.position;
			Quaternion rot = this.rotation;
			Vector3 scale = this.lossyScale;
			bool before = this.m_GameObject.activeInHierarchy;
			if ((object)this.m_Parent != null) this.m_Parent.m_Children.Remove(this);
			this.m_Parent = newParent;
			if ((object)newParent != null) newParent.m_Children.Add(this);
			if (worldPositionStays)
			{
				this.position = pos;
				this.rotation = rot;
				Vector3 ps = (object)newParent == null ? new Vector3(1f, 1f, 1f) : newParent.lossyScale;
				this.m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool after = this.m_GameObject.activeInHierarchy;
			if (before != after) GameObject.PropagateActive(this.m_GameObject, after);
		}

		// Finds a descendant by name or by a relative path "a/b" (inactive ones too).
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.name == part) { next = child; break; }
				}
				if ((object)next == null) return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			// By index, as the engine does: children removed during the walk are skipped.
			for (int i = 0; i < this.m_Children.Count; i++) yield return this.m_Children[i];
		}

		// ---- local pose ----

		public Vector3 localPosition
		{
			get { return this.m_LocalPosition; }
			set { this.m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return this.m_LocalRotation; }
			set { this.m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return this.m_LocalScale; }
			set { this.m_LocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return this.m_LocalRotation.eulerAngles; }
			set { this.m_LocalRotation = Quaternion.Euler(value); }
		}

		// ---- world pose, through the parent chain ----

		public Vector3 position
		{
			get { return (object)this.m_Parent == null ? this.m_LocalPosition : this.m_Parent.TransformPoint(this.m_LocalPosition); }
			set { this.m_LocalPosition = (object)this.m_Parent == null ? value : this.m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)this.m_Parent == null ? this.m_LocalRotation : this.m_Parent.rotation * this.m_LocalRotation; }
			set { this.m_LocalRotation = (object)this.m_Parent == null ? value : Quaternion.Inverse(this.m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return this.rotation.eulerAngles; }
			set { this.rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				// Multiplies the local scales component by component up the parent chain and
				// ignores rotation. A child turned 90° about z, under a parent scaled (2,1,1),
				// gets (2,1,1) here; Unity folds in the rotations and gives about (1,2,1).
				Vector3 s = this.m_LocalScale;
				for (Transform t = this.m_Parent; (object)t != null; t = t.m_Parent)
					s = new Vector3(s.x * t.m_LocalScale.x, s.y * t.m_LocalScale.y, s.z * t.m_LocalScale.z);
				return s;
			}
		}

		public Vector3 right
		{
			get { return this.rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 up
		{
			get { return this.rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 forward
		{
			get { return this.rotation * new Vector3(0f, 0f, 1f); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(this.m_LocalPosition, this.m_LocalRotation, this.m_LocalScale);
				return (object)this.m_Parent == null ? local : this.m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return this.localToWorldMatrix.inverse; }
		}

		// A point in this transform's space to world space.
		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; (object)t != null; t = t.m_Parent)
				p = t.m_LocalPosition + t.m_LocalRotation * new Vector3(p.x * t.m_LocalScale.x, p.y * t.m_LocalScale.y, p.z * t.m_LocalScale.z);
			return p;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if ((object)this.m_Parent != null) position = this.m_Parent.InverseTransformPoint(position);
			Vector3 p = Quaternion.Inverse(this.m_LocalRotation) * (position - this.m_LocalPosition);
			return new Vector3(Div(p.x, this.m_LocalScale.x), Div(p.y, this.m_LocalScale.y), Div(p.z, this.m_LocalScale.z));
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			if ((object)this.m_Parent != null) vector = this.m_Parent.InverseTransformVector(vector);
			Vector3 v = Quaternion.Inverse(this.m_LocalRotation) * vector;
			return new Vector3(Div(v.x, this.m_LocalScale.x), Div(v.y, this.m_LocalScale.y), Div(v.z, this.m_LocalScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// ---- moves ----

		public void Rotate(Vector3 eulerAngles)
		{
			this.m_LocalRotation = this.m_LocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			this.Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - this.position;
			if (dir.x == 0f && dir.y == 0f && dir.z == 0f) return;
			this.rotation = Quaternion.LookRotation(dir, new Vector3(0f, 1f, 0f));
		}
	}
}
