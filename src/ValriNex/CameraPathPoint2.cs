/*
 * A camera path point that holds a pivot and a size, with width along z and height along y. center
 * shifts the position by the pivot offset without applying rotation or scale. GetPoint moves from
 * this point's own pivot to another one and maps the result through the local-to-world matrix.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex
{
	[ExecuteInEditMode]
	public class CameraPathPoint2 : MonoBehaviour
	{

		/// <summary>
		/// ユーザーへのコメント
		/// </summary>
		[Multiline]
		public string comment;

		/// <summary>
		/// 区切りフラグ(true:区切りあり)
		/// </summary>
		public bool mBreakFlg = false;

		/// <summary>
		/// 中心座標
		/// </summary>
		public Vector3 center
		{
			get
			{
				Vector2 offset = LayoutUtil.GetPivotOffset(this.mPivot);
				
				Vector3 v = this.transform.position;
				
				// Example: an offset of (0, 1) with a size of (4, 2) adds 2 to z and -1 to y.
				v.z += (0.5f - offset.x) * this.mSize.x;
				v.y += (0.5f - offset.y) * this.mSize.y;
				
				return v;
			}
		}

		/// <summary>
		/// 幅高さ
		/// </summary>
		public Vector2 size
		{
			get
			{
				return this.mSize;
			}
			
			set
			{
				this.mSize = value;
			}
		}

		/// <summary>
		/// 基準点
		/// </summary>
		public Pivot pivot
		{
			get
			{
				return this.mPivot;
			}
		}

		/// <summary>
		/// 区切りフラグ(true:区切りあり)
		/// </summary>
		public bool breakFlg
		{
			get { return this.mBreakFlg; }
		}
		
		/// <summary>
		/// 指定した基準点の座標を取得
		/// </summary>
		/// <returns>基準点の座標</returns>
		public Vector3 GetPoint(Pivot pv)
		{
	      	Vector2 pvs = -LayoutUtil.GetPivotOffset(this.pivot);
			pvs += LayoutUtil.GetPivotOffset(pv);
			// With a pivot difference of (0.5, -0.5) and a size of (4, 2), the local point is (0,
			// -1, 2).
			Vector3 pos = new Vector3(0, this.mSize.y * pvs.y, this.mSize.x * pvs.x);
			return this.transform.localToWorldMatrix.MultiplyPoint3x4(pos);
		}
		
		void Awake()
		{}
		
		#region inspector

		/// <summary>
		/// 基準点(右上、右下、左下、左上、中)
		/// </summary>
		public Pivot mPivot = Pivot.Center;

		/// <summary>
		/// 縦、横
		/// </summary>
		public Vector2 mSize = Vector2.one;
		#endregion
	}
}
