using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Detects a flick on this NGUI object: the drag of one press is summed, and when the press
	/// ends after a drag longer than flickDistance, onFlick runs with flick_move holding it.
	/// </summary>
	public class FlickObject : MonoBehaviour
	{
		public List<EventDelegate> onFlick = new List<EventDelegate>();

		/// <summary>
		/// Drag distance in pixels that counts as a flick.
		/// </summary>
		public float flickDistance = 40f;

		/// <summary>
		/// The drag of the last press.
		/// </summary>
		public Vector2 flick_move { get; private set; }

		void OnPress(bool pressed)
		{
			if (pressed)
			{
				this.flick_move = Vector2.zero;
				return;
			}
			if (this.flick_move.magnitude >= this.flickDistance)
			{
				EventDelegate.Execute(this.onFlick);
			}
		}

		void OnDrag(Vector2 delta)
		{
			this.flick_move += delta;
		}
	}
}
