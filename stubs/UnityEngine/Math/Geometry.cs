// Stand-in for the Unity engine (UnityEngine.Ray, Plane): plain geometry so the game's scripts run outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>Half-line from an origin along a unit direction.</summary>
	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return mOrigin + mDirection * distance; }

		public override string ToString() { return "Origin: " + mOrigin + ", Dir: " + mDirection; }
	}

	/// <summary>Plane of points p with Dot(normal, p) + distance == 0.</summary>
	public struct Plane
	{
		Vector3 mNormal;
		float mDistance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			mNormal = inNormal.normalized;
			mDistance = -Vector3.Dot(mNormal, inPoint);
		}

		/// <summary>
		/// Where the ray meets the plane. False when parallel or when the plane is behind the ray
		/// (enter is then the negative distance, or 0 when parallel).
		/// </summary>
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, mNormal);
			float ndot = -Vector3.Dot(ray.origin, mNormal) - mDistance;
			if (Math.Abs(vdot) < 1e-6f)
			{
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
