using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// The camera that effects and items ask whether they are on screen.
	/// </summary>
	public interface ActionToolCamera
	{
		/// <summary>
		/// Whether p is inside the view; vx and vy widen the view by that fraction of the screen.
		/// </summary>
		bool InViewVolume(Vector3 p, float vx = 0f, float vy = 0f);

		/// <summary>
		/// Plays a camera animation (for example a shake) by name.
		/// </summary>
		void StartAnimation(string type);
	}
}
