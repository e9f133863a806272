/*
 * Marks one corridor rectangle. The transform position is the given pivot of a rectangle of mSize,
 * with mSize.x along z and mSize.y along y.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;
using Prirerex;

namespace ValriNex {
	/// <summary>
	/// カメラのポイント
	/// </summary>
	[ExecuteInEditMode]
	public class CameraPathPoint : MonoBehaviour {
		/// <summary>
		/// 中心位置
		/// </summary>
		public Vector3 center {
			get {
				Vector2 offset = LayoutUtil.GetPivotOffset(mPivot);
				Vector3 v = transform.position;
				// Moves from the pivot to the center in world axes, without rotation or scale. For
				// example, pivot offset (0, 0) with size (4, 2) gives z+2 and y+1.
				v.z += (0.5f - offset.x) * mSize.x;
				v.y += (0.5f - offset.y) * mSize.y;
				
				return v;
			}
		}

		public Vector2 size {
			get {
				return mSize;
			}
			
			set {
				mSize = value;
			}
		}
		
		public Pivot pivot {
			get {
				return mPivot;
			}
		}
		
		/// <value><c>true</c> if break flg; otherwise, <c>false</c>.</value>
		public bool breakFlg {
			get {
				return mBreakFlg;
			}
		}

		void Awake() {
		}

		public Pivot mPivot = Pivot.Center;
		public Vector2 mSize = Vector2.one;
		public bool mBreakFlg = false;
		[Multiline]
		public string comment;
		
		/// <summary>
		/// ポイントを取得する
		/// </summary>
		public Vector3 GetPoint(Pivot pv) {
			// The offset from this point's pivot to the requested pivot, scaled by size. Unlike
			// center, it goes through localToWorldMatrix, so transform rotation and scale apply.
			Vector2 length = -LayoutUtil.GetPivotOffset(pivot);
			length += LayoutUtil.GetPivotOffset(pv);
			Vector3 offset = new Vector3(0, mSize.y * length.y, mSize.x * length.x);
			
			return transform.localToWorldMatrix.MultiplyPoint3x4(offset);
		}
	}
}
