/*
 * Watches one camera path point and asks the CameraPathGizmo found from its parent to rebuild
 * whenever the point's position, size, pivot or break flag changes. It finds that gizmo lazily in
 * Update and reserves a rebuild as soon as it finds it. On disable it reserves one more rebuild
 * and drops the reference, so the gizmo is looked up again later.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex
{
    /// <summary>
    /// カメラ移動ポイントGizmo用
    /// </summary>
    [RequireComponent(typeof(CameraPathPoint))]
    [ExecuteInEditMode]
    public class CameraPathPointGizmo2 : MonoBehaviour
	{
		/// <summary>
		/// カメラ移動ポイント
		/// </summary>
		private CameraPathPoint mCameraPoint;
		
		/// <summary>
		/// カメラ移動ポイントGizmo
		/// </summary>
		private CameraPathGizmo cameraPathGizmo;
		
		/// <summary>
		/// 以前座標
		/// </summary>
		private Vector3 oldPosition;
		
		/// <summary>
		/// 以前基準点
		/// </summary>
		private Pivot oldPivot;
		
		/// <summary>
		/// 以前サイズ
		/// </summary>
		private Vector2 oldSize;
		
		/// <summary>
		/// 以前区切りフラグ
		/// </summary>
		private bool oldPartition;

		/// <summary>
		/// プロパティ、カメラ移動ポイント取得
		/// </summary>
		public CameraPathPoint cameraPoint
		{
			get
			{
				// The point is looked up on first access and cached for later calls.
				if (this.mCameraPoint != null)
					return this.mCameraPoint;
				
				// プロパティ、カメラ移動ポイント取得
				this.mCameraPoint = Prirerex.Util.GetComponent<CameraPathPoint>(gameObject, true);
				return this.mCameraPoint;
			}
		}

        /// <summary>
        /// 指定した基準点の座標を取得
        /// </summary>
        /// <returns>基準点の座標</returns>
        public Vector3 GetPoint(Pivot pivot)
        {
            return this.cameraPoint.GetPoint(pivot);
        }
        
        /// <summary>
        /// 無効化時
        /// </summary>
        void OnDisable()
        {
        	if (this.cameraPathGizmo != null)
        	{
        		cameraPathGizmo.ReserveUpdateProperty();
        		cameraPathGizmo = null;
        	}
        }
       
		/// <summary>
		/// イベント:更新
		/// </summary>
		void Update()
		{
			if (this.cameraPathGizmo == null)
			{
				// 親にいる可能性もある…
				this.cameraPathGizmo = Prirerex.Util.GetComponentFromParent<CameraPathGizmo>(gameObject, false);
				if (this.cameraPathGizmo != null)
					this.cameraPathGizmo.ReserveUpdateProperty();
				// On the frame the gizmo is found, the change checks are skipped because a rebuild
				// is already reserved.
				return;
			}

			// 座標、サイズ、基準点、区切りフラグが変更されたら更新
			bool dirty = false;
			
			// The cached values start at their defaults, so the first check reports a change
			// unless the point still matches them. Any nonzero move counts as a change.
			if ((this.oldPosition - this.transform.position).sqrMagnitude > 0)
			{
				this.oldPosition = this.transform.position;
				dirty = true;
			}
			
			if (this.cameraPoint.size != this.oldSize)
			{
				this.oldSize = this.cameraPoint.size;
				dirty = true;
			}
			
			if (this.cameraPoint.pivot != this.oldPivot)
			{
				this.oldPivot = this.cameraPoint.pivot;
				dirty = true;
			}
			
			if (this.cameraPoint.breakFlg != this.oldPartition)
			{
				this.oldPartition = this.cameraPoint.breakFlg;
				dirty = true;
			}
			
			// Several changes in one frame still give a single reservation.
			if (dirty)
			{
				this.cameraPathGizmo.ReserveUpdateProperty();
			}
		}

		void Awake()
		{
			GizmoUtil.SetEnable (this);
		}
    }
   
}
