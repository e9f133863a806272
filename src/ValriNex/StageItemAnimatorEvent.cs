/*
 * Gives stage items the etc, sound and camera effect entry points, each passing its string to the
 * matching parser in ActionAnimatorEvent.
 */
using UnityEngine;


namespace ValriNex {
	public class StageItemAnimatorEvent : ActionAnimatorEvent {
		public StageItemAnimatorEvent() {

		}

		public void EtcEffect(string expr)
		{
			this.ParseEtcEffect(expr);
		}

		// SE再生
		public void SEEffect(string expr)
		{
			this.ParseSEEffect(expr);
		}
		
		public void CameraEffect(string expr)
		{
			this.ParseCameraEffect(expr);
		}
	}
}
