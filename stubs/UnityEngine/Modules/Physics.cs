// Stand-in for the Unity engine (UnityEngine 3D physics: Physics, Collider, BoxCollider, Rigidbody): inert holders of the values they are given so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>3D physics settings. Nothing is simulated here.</summary>
	public static class Physics
	{
		static Vector3 sGravity = new Vector3(0f, -9.81f, 0f);

		public static Vector3 gravity { get { return sGravity; } set { sGravity = value; } }
	}

	public class Collider : Component
	{
		bool mEnabled = true;

		/// <summary>Colliders can be switched off like behaviours.</summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		/// <summary>World box around the (possibly turned and scaled) local box.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					b.Encapsulate(transform.TransformPoint(center + corner));
				}
				return b;
			}
		}
	}

	/// <summary>3D body. Nothing is simulated: it holds its velocities and whether it is kinematic.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
	}
}
