/*
 * Shows the object's world position in an on-screen box anchored to one screen corner.
 */
using UnityEngine;

namespace ValriNex {
	[ExecuteInEditMode]
	public class CameraPositionGUI : MonoBehaviour {
		public Pivot pivot;
		public Rect drawRect = new Rect(0f, 0f, 100f, 30f);

		void OnGUI () {
			Rect r = CalcDrawRect();
			GUI.Box(r, string.Empty);
			Vector3 v = transform.position;
			// Fixed-point formatting for each axis.
			string str = string.Format("x:{0:f}\ny:{1:f}\nz{2:f}", v.x, v.y, v.z);
			GUI.Label(r, str);
		}

		private Rect CalcDrawRect() {
			Rect r = drawRect;
			if(pivot == Pivot.LeftBottom || pivot == Pivot.LeftTop) {
				r.x = drawRect.x;			
			}else{
				// For right and bottom pivots, drawRect x and y act as margins from the far edges.
				// For example, RightBottom on a 1920×1080 screen with rect (0, 0, 100, 30) gives
				// (1820, 1050).
				r.x = Screen.width - drawRect.x - drawRect.width;
			}
			
			if(pivot == Pivot.LeftTop || pivot == Pivot.RightTop) {
				r.y = drawRect.y;			
			}else{
				r.y = Screen.height - drawRect.y - drawRect.height;
			}
			
			return r;
		}

		public enum Pivot
		{
			LeftTop,
			RightTop,
			RightBottom,
			LeftBottom
		}
	}
}
