using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Debug display of a string at a corner of the screen.
	/// </summary>
	public class LabelGUI : MonoBehaviour
	{
		public enum Pivot
		{
			LeftTop,
			RightTop,
			RightBottom,
			LeftBottom
		}

		public Pivot pivot = Pivot.LeftTop;
		public Rect drawRect = new Rect(0f, 0f, 200f, 30f);

		/// <summary>
		/// String shown.
		/// </summary>
		public string text = string.Empty;

		void OnGUI()
		{
			Rect r = CalcDrawRect();
			GUI.Box(r, string.Empty);
			GUI.Label(r, text);
		}

		Rect CalcDrawRect()
		{
			Rect r = drawRect;
			// Left pivots keep the x margin as is; the others measure it from the right edge.
			if(pivot == Pivot.LeftBottom || pivot == Pivot.LeftTop) {
				r.x = drawRect.x;
			}else{
				r.x = Screen.width - drawRect.x - drawRect.width;
			}

			// Top pivots keep the y margin as is; the others measure it from the bottom edge.
			if(pivot == Pivot.LeftTop || pivot == Pivot.RightTop) {
				r.y = drawRect.y;
			}else{
				r.y = Screen.height - drawRect.y - drawRect.height;
			}

			return r;
		}
	}
}
