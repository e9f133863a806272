using UnityEngine;

namespace Game
{
	/// <summary>
	/// Dragging this NGUI object turns the target around its z axis by the horizontal drag.
	/// </summary>
	public class UIDragRotate : MonoBehaviour
	{
		public Transform target;

		/// <summary>
		/// Degrees per pixel of drag.
		/// </summary>
		public float speed = 0.5f;

		void OnDrag(Vector2 delta)
		{
			if (this.target == null)
			{
				return;
			}
			Vector3 angle = this.target.localEulerAngles;
			angle.z -= delta.x * this.speed;
			this.target.localEulerAngles = angle;
		}
	}
}
