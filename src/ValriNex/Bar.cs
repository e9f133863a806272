/*
 * Draws one vertical bar as a half-transparent plane gizmo anchored at its bottom, coloured green
 * for zero or positive values and red for negative ones. The plane is rebuilt whenever value or
 * width changes.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex{
// 一本のバー
	public class Bar : MonoBehaviour {

		PlaneGizmo planeGizmo;

		void Awake () {
			planeGizmo = Prirerex.Util.AddComponentIfNotExist<PlaneGizmo>(gameObject);
		}

		float mValue = 1f;
		public float value{
			get{ return mValue; }
			set{
				mValue = value;
				UpdatePlane();
			}
		}
		
		float mWidth = 0.25f;
		public float width{
			get{ return mWidth; }
			set{ 
				mWidth = value;
				UpdatePlane();
			}
		}

		void UpdatePlane(){
			Color c;
			if(mValue < 0){
				c = Color.red;
			}else{
				c = Color.green;
			}
			c.a = 0.5f;

			planeGizmo.color = c;		
			planeGizmo.pivot = Pivot.Bottom;

			// 描画用
			planeGizmo.planeSize = new Vector2(mWidth,mValue);

			// 計算用
			planeGizmo.UpdateProperty();
		}
	}
}
