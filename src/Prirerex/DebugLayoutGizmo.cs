using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Debug display: a box at the object's position and size (lossyScale) in the scene view; GizmoUtil turns them all on or off.
	/// </summary>
	public class DebugLayoutGizmo : MonoBehaviour
	{
		public Color color = Color.green;

		void OnDrawGizmos()
		{
			if(enabled == false)
				return;

			Gizmos.color = color;
			Gizmos.DrawWireCube(transform.position, transform.lossyScale);
		}
	}
}
