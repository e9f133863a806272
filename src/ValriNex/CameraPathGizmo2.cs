/*
 * Overlay for a camera path that runs in edit mode as well as play. Through a LineDrawer it draws
 * the four edges of the path's allowed camera area, one per corner pivot, plus a rectangle at the
 * x of each camera point. Rebuilds are deferred: ReserveUpdateProperty only sets a flag, and
 * Update rebuilds once when the flag is set, so several reservations in one frame cost one
 * rebuild. OnEnable sets up the drawer and the path and reserves the first rebuild.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex
{
    /// <summary>
    /// CameraPath Gizmo表示設定
    /// </summary>
    [RequireComponent(typeof(CameraPath2))]
    [ExecuteInEditMode]
    public class CameraPathGizmo2 : MonoBehaviour
    {

		/// <summary>
		/// 更新プロパティイベント
		/// </summary>
		public event System.Action onUpdateProperty = null;

		/// <summary>
		/// ラインドロワー
		/// </summary>
		private LineDrawer lineDrawer = null;

		/// <summary>
		/// 更新プロパティ予約フラグ
		/// </summary>
		private bool reserveUpdateProperty = false;
		
		/// <summary>
		/// CameraPosePointGizmo群取得
		/// </summary>
		public CameraPathPointGizmo[] cameraPathPointGizmo
		{
			private set;
			get;
		}
		
		/// <summary>
		/// CameraPath取得
		/// </summary>
		public CameraPath cameraPath
		{
			private set;
			get;
		}
		
		/// <summary>
		/// 更新プロパティ予約
		/// </summary>
		public void ReserveUpdateProperty()
		{
			reserveUpdateProperty = true;
		}
		
		/// <summary>
		/// 更新プロパティ
		/// </summary>
		public void UpdateProperty()
		{
			// The path is refreshed first so the corner positions sampled below are current.
			this.cameraPath.UpdateProperty();
			
			// CameraPosePointGizmo群取得
			cameraPathPointGizmo = gameObject.GetComponentsInChildren<CameraPathPointGizmo>(true);
	
			// The flag is cleared before drawing and before the event fires, so a reservation made
			// by a handler schedules another rebuild on the next frame.
			reserveUpdateProperty = false;
			
			lineDrawer.Clear();
			lineDrawer.worldCoordinate = true;

			AddPathLine(Pivot.TopRight);
			AddPathLine(Pivot.TopLeft);
			AddPathLine(Pivot.BottomLeft);
			AddPathLine(Pivot.BottomRight);

			foreach(var point in this.cameraPath.cameraPoints)
			{
				AddPointLine(point.transform.position.x);
			}
			
			lineDrawer.UpdateProperty();
			
			if (this.onUpdateProperty != null)
			{
				this.onUpdateProperty();
			}
		}
		
	    /// <summary>
	    /// カメラ可能範囲線を追加
	    /// </summary>
		private void AddPathLine(Pivot pivot)
        {
       		float xmax = cameraPath.cameraXMax;
         	float x1 = cameraPath.cameraXMin;
         	float x2;
       		// Samples the path at one-unit steps in x. With a minimum of 0 and a maximum of 2.5
       		// this draws 0 to 1, 1 to 2 and then 2 to 2.5. If the maximum is no more than the
       		// minimum plus 1, a single segment joins the two.
       		Vector3 p1 = cameraPath.CalcPivotPosition(x1, pivot);
			Vector3 p2;
			
	       	while(x1 + 1.0f < xmax)
			{
	         	x2 = x1 + 1.0f;
				p2 = cameraPath.CalcPivotPosition(x2, pivot);
		   	 	lineDrawer.AddLine(p1, p2);
				x1 = x2;
				p1 = p2;
			}
			
         	x2 = xmax;
			p2 = cameraPath.CalcPivotPosition(x2, pivot);
	    	lineDrawer.AddLine(p1, p2);
		}
		
	    /// <summary>
	    /// カメラポイント線を追加
	    /// </summary>
		/// <param name="x">x グローバル座標</param>
		private void AddPointLine(float x)
        {
	    	lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.TopLeft), cameraPath.CalcPivotPosition(x, Pivot.TopRight));
	    	lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.TopRight), cameraPath.CalcPivotPosition(x, Pivot.BottomRight));
		    lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.BottomRight), cameraPath.CalcPivotPosition(x, Pivot.BottomLeft));
		    lineDrawer.AddLine(cameraPath.CalcPivotPosition(x, Pivot.BottomLeft), cameraPath.CalcPivotPosition(x, Pivot.TopLeft));
		}
		
		/// <summary>
		/// イベント:Awake
		/// </summary>
		void Awake()
		{
			GizmoUtil.SetEnable (this);
		}

		/// <summary>
		/// イベント:Enable
		/// </summary>
        void OnEnable()
        {
            if(lineDrawer == null)
            {
                // Created once and kept across disable and enable.
                lineDrawer = new LineDrawer(gameObject);
            }
            
            this.reserveUpdateProperty = true;
    		this.cameraPath = Prirerex.Util.GetComponent<CameraPath>(gameObject, true);
    		// Reset to empty until the next rebuild fills it.
    		this.cameraPathPointGizmo = new CameraPathPointGizmo[0];
       }
		
		/// <summary>
		/// イベント:Update
		/// </summary>
		void Update()
		{
			if (reserveUpdateProperty)
				UpdateProperty();
			
			lineDrawer.Update();
		}
	}
}
