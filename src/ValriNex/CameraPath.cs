/*
 * Builds a camera corridor along world x from the child CameraPathPoints. Each point gives a
 * rectangle in the z (width) / y (height) plane, and splines keyed by x interpolate each
 * rectangle's size and center between points. OnEnable and UpdateProperty must run before any
 * query, because the splines stay null until then and the size and center queries return zero. The
 * other methods clamp positions into the corridor, find rectangle corners by pivot, and widen the
 * corridor by the camera frustum at a given depth.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;
using Prirerex;

namespace ValriNex {
	/// <summary>
	/// カメラのX座標の範囲
	/// </summary>
	[ExecuteInEditMode]
	public class CameraPath : MonoBehaviour {
		/// <summary>
		/// カメラポイント
		/// </summary>
		public CameraPathPoint[] cameraPoints;

		/// <summary>
		/// カメラの最小X座標
		/// </summary>
		public float cameraXMin {
			get {
				return cameraPoints[0].transform.position.x;
			}
		}

		/// <summary>
		/// カメラの最大X座標
		/// </summary>
		public float cameraXMax {
			get {
				// Once SetMaxXPosition has been called, this override replaces the last point's x
				// for good, since no member clears the flag.
				if(mCameraMaxXPositionFlg == true) {
					return mCameraMaxXPosition;
				}
				
				return cameraPoints[cameraPoints.Length - 1].transform.position.x;
			}
		}

		/// <summary>
		/// カメラの最大カメラポイントX位置
		/// </summary>
		public float cameraXLength {
			get {
				return cameraXMax - cameraXMin;
			}
		}

		void OnEnable() {
			UpdateProperty();
		}

		/// <summary>
		/// プロパティ更新
		/// </summary>
		public void UpdateProperty() {
			// Includes the points of inactive children. When there are none, a point named C1 is
			// created so that later indexing of [0] has a target.
			cameraPoints = gameObject.GetComponentsInChildren<CameraPathPoint>();
			if(cameraPoints.Length <= 0) {
				CameraPathPoint o = ActionUtil.MakeCameraPathPoint(gameObject);
				o.name = "C1";
				cameraPoints = new CameraPathPoint[]{ o };
			}
			
			if(sizeInterpolation == null) { 
				sizeInterpolation = new SplineInterpolationVector2();
			}
			
			if(centerInterpolation == null) {
				centerInterpolation = new SplineInterpolationVector3();
			}
			
			// Keys are rebuilt from scratch each call, so removed or moved points do not leave
			// stale keys.
			sizeInterpolation.Clear();
			centerInterpolation.Clear();
			
			// Sorts by x so the first and last entries give cameraXMin and cameraXMax, and so keys
			// go in ascending order.
			System.Array.Sort(cameraPoints, (x, y) => (int)Mathf.Sign(x.transform.position.x - y.transform.position.x));
			foreach(CameraPathPoint o in cameraPoints) {
				sizeInterpolation.AddKey(o.transform.position.x, o.size);
				centerInterpolation.SetKey(o.transform.position.x, o.center);
				
				if(o.breakFlg == true) {
					// A break point adds a second key with the same values 0.01 further along x.
					sizeInterpolation.AddKey(o.transform.position.x + 0.01f, o.size);
					centerInterpolation.SetKey(o.transform.position.x + 0.01f, o.center);
				}
			}
		}

		/// <summary>
		/// カメラの大きさを取得
		/// </summary>
		public Vector2 CalcSizeFromX(float x) {
			if(sizeInterpolation == null) {
				return Vector2.zero;
			}
			
			return sizeInterpolation.Calc(x);
		}

		/// <summary>
		/// カメラの中心位置を取得
		/// </summary>
		public Vector3 CalcCenterFromX(float x) {
			if(centerInterpolation == null) {
				return Vector3.zero;
			}
			
			return centerInterpolation.Calc(x);
		}

		/// <summary>
		/// カメラの位置依存のピボットの座標を取得
		/// </summary>
		public Vector3 CalcPivotPosition(float x, Pivot pivot) {
			Vector2 size = CalcSizeFromX(x);
			Vector3 center = CalcCenterFromX(x);
			
			Vector2 offset = LayoutUtil.GetPivotOffset(pivot);
			// Pivot offsets are measured from 0.5 and land on z and y. For example, offset (1,
			// 0.5) with size (4, 2) moves z by +2 and y by 0.
			center.z += (offset.x - 0.5f) * size.x;
			center.y += (offset.y - 0.5f) * size.y;
			
			return center;
		}

		/// <summary>
		/// カメラ位置をカメラの範囲に制限する
		/// </summary>
		public Vector3 ClampPosition(Vector3 v) {
			if(cameraPoints.Length < 1) {
				return cameraPoints[0].transform.position;
			}
			
			// Clamps x to the path range first, so that size and center are sampled inside it
			// before the z/y clamp inside that rectangle.
			v.x = Util.Clamp(v.x, cameraXMin, cameraXMax);
			
			Vector2 size = CalcSizeFromX(v.x);
			Vector3 center = CalcCenterFromX(v.x);
			Vector2 r = LayoutUtil.ClampRect(VectorZY(v), VectorZY(center), size);
			// ClampRect works on (z, y), so r.x goes back to z and r.y to y.
			return new Vector3(v.x, r.y, r.x);
		}

		/// <summary>
		/// カメラのX座標とPivotからカメラの位置を計算する
		/// </summary>
		public Vector3 CalcPositionFromXPivot(float x, Pivot pivot) {
			if(cameraPoints.Length < 1) {
				return cameraPoints[0].GetPoint(pivot);
			}
			
			Vector2 size = CalcSizeFromX(x);
			Vector3 center = CalcCenterFromX(x);
			
			Vector2 offset = LayoutUtil.GetPivotOffset(pivot);
			
			Vector3 r;
			// Unlike CalcPivotPosition, this keeps the caller's x instead of the interpolated
			// center's x.
			r.x = x;
			r.y = (offset.y - 0.5f) * size.y + center.y;
			r.z = (offset.x - 0.5f) * size.x + center.z;

			return r;
		}

		/// <summary>
		/// カメラから見える最大rect
		/// </summary>
		public Vector3 CalcCameraViewMaxPoint(float x, Pivot view_pivot, float zposition, Camera c) {
			// Frustum size at the given depth, measured from the rectangle's left pivot. Its
			// height is then widened by the rectangle's own height.
			Vector2 view_size = CalcCameraViewSize(x, Pivot.Left, zposition, c);
			view_size.y += CalcSizeFromX(x).y;
			
			// カメラの左下座標
			Vector3 pivot = CalcPositionFromXPivot(x, Pivot.Left);
			
			Vector2 offset = LayoutUtil.GetPivotOffset(view_pivot);
			// The view width is applied along the path axis x, not along z. z is then forced to
			// the requested depth.
			pivot.x += view_size.x * (offset.x - 0.5f);
			pivot.y += view_size.y * (offset.y - 0.5f);
			pivot.z = zposition;
			
			return pivot;
		}

		/// <summary>
		/// カメラの可動領域外処理
		/// </summary>
		public void SetMaxXPosition(float xpos) {
			mCameraMaxXPositionFlg = true;
			mCameraMaxXPosition = xpos;			
		}

		private SplineInterpolationVector2 sizeInterpolation;
		private SplineInterpolationVector3 centerInterpolation;
		private bool mCameraMaxXPositionFlg = false;
		private float mCameraMaxXPosition;
		
		/// <summary>
		/// カメラビューの大きさを取得
		/// </summary>
		private Vector2 CalcCameraViewSize(float x, Pivot pivot, float zposition, Camera c) {
			Vector3 pivotp = CalcPivotPosition(x, pivot);
			
			float z = Mathf.Abs(zposition - pivotp.z);
			
			Vector2 size;
			// Frustum height at distance z is 2z·tan(fov/2). For example, z = 10 at fov 60 gives
			// about 11.55, and a full 16:9 viewport gives a width of about 20.5.
			size.y = z * 2f * Mathf.Tan(0.5f * Mathf.Deg2Rad * c.fieldOfView);
            size.x = size.y * Screen.width * c.rect.width / (Screen.height * c.rect.height);
			
			return size;
		}
		
		private Vector2 VectorZY(Vector3 v3) {
			return new Vector2(v3.z, v3.y);
   		}
	}
}
