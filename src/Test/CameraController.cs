/*
 * Each frame, moves this object to the target's position plus offset, keeping its own z; MoveStart
 * sets the target and MoveStop clears it.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class CameraController : MonoBehaviour
	{
		public Vector2 offset;

		Transform targetTransform;

		public void MoveStart(Transform transform)
		{
			targetTransform = transform;
		}

		public void MoveStop()
		{
			targetTransform = null;
		}

		void Update()
		{
			if (targetTransform == null) return;
			Vector2 vec = targetTransform.position;
			vec += offset;
			transform.position = new Vector3(vec.x, vec.y, transform.position.z);
		}
	}
}
