// Stand-in for the Unity engine (UnityEngine 2D physics: Physics2D, RaycastHit2D, Collider2D and its shapes, Rigidbody2D, HingeJoint2D, PhysicsMaterial2D): inert holders of the values they are given so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force = 0,
		Impulse = 1,
	}

	public enum CollisionDetectionMode2D
	{
		Continuous = 1,
	}

	/// <summary>2D physics queries. Nothing is simulated here, so the queries find no hit.</summary>
	public static class Physics2D
	{
		static Vector2 sGravity = new Vector2(0f, -9.81f);

		public static Vector2 gravity { get { return sGravity; } set { sGravity = value; } }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth) { return new RaycastHit2D[0]; }
	}

	/// <summary>Result of a 2D query; no collider means no hit (and it tests false).</summary>
	public struct RaycastHit2D
	{
		Vector2 mPoint;
		float mDistance;
		Collider2D mCollider;

		public Vector2 point { get { return mPoint; } }
		public float distance { get { return mDistance; } }
		public Collider2D collider { get { return mCollider; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.mCollider != null; }
	}

	/// <summary>Surface values for 2D contacts.</summary>
	public class PhysicsMaterial2D : Object
	{
		public float friction { get; set; } = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public PhysicsMaterial2D sharedMaterial { get; set; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		/// <summary>Offset of the box from the object's origin, in its local space.</summary>
		public Vector2 center { get; set; }

		/// <summary>World box around the (possibly turned and scaled) local box.</summary>
		public Bounds bounds
		{
			get
			{
				Vector2 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 4; i++)
				{
					Vector3 corner = new Vector3(center.x + ((i & 1) == 0 ? -e.x : e.x), center.y + ((i & 2) == 0 ? -e.y : e.y), 0f);
					b.Encapsulate(transform.TransformPoint(corner));
				}
				return b;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	/// <summary>
	/// 2D body. Nothing is simulated: it holds velocity and the rest; forces change the velocity at once.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		/// <summary>Force: velocity changes by force / mass over one fixed step.</summary>
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

		/// <summary>Impulse: velocity changes by force / mass at once.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mass <= 0f) return;
			float step = mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime;
			velocity += force / mass * step;
		}
	}

	/// <summary>Pins a body to another (or to the world) at an anchor; holds its settings.</summary>
	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
		public Vector2 anchor { get; set; }
		public Vector2 connectedAnchor { get; set; }
	}
}
