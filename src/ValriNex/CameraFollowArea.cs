/*
 * Keeps a horizontal screen-space follow point that shifts opposite the facing direction as the
 * camera's averaged x speed grows, and turns a world target into the camera position that puts the
 * target at that point. Update samples the camera velocity, scales an offset of up to
 * mHorizontalMaxOffset by that speed, and eases the follow point toward it.
 * CalcTargettingCameraPosition projects both the follow point and the target onto one depth plane
 * and shifts the camera by their difference.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
	public class CameraFollowArea : MonoBehaviour {
		public Vector2 followAreaCenter { get; private set; }
	
		public Vector3 followAreaCenterFocalPosition {
			get {
				// Converts the screen-center-relative fractions to pixels and puts them at focal
				// depth. For example, a center x of 0.1 on a 1920-wide screen gives x = 192.
				return new Vector3(followAreaCenter.x * Screen.width, followAreaCenter.y * Screen.height, focalLength);
			}
		}

		/// <summary>
		/// カメラの焦点距離
		/// </summary>
		public float focalLength {
			get {
				// Focal length in pixels from the vertical field of view. For example, fov 60 at
				// height 1080 gives 1080 / (2 × tan 30°) ≈ 935.
				return Screen.height / (2f * Mathf.Tan(Mathf.Deg2Rad * camera3D.fieldOfView * 0.5f));
			}
		}

		/// <summary>
		/// カメラのスクロール可動域
		/// </summary>
		public float mHorizontalMaxOffset = 0.2f;
		
		/// <summary>
		/// カメラのスクロール速度
		/// </summary>
		public float mHorizontalMoveDelta = 1f;
		
		/// <summary>
		/// カメラのスクロール速度の最大値
		/// </summary>
		public float mCameraMaxVelocity = 5f;
		
		private Camera mCamera3D;
		public float mFollowAreaYCenter;
		private Transform mTransform;
		private Vector3 cameraOldPosition;
		/// <summary>
		/// Created in Awake with 10, and fed one velocity sample per Update.
		/// </summary>
		private CalcAverageVector3 cameraVelocity;

		/// <summary>
		/// カメラのプレイヤー向き
		/// </summary>
		public Facing facing { get; set; }

		/// <summary>
		/// プレイヤーが画面センターに来るようなカメラの位置を計算
		/// </summary>
		public Vector3 CalcTargettingCameraPosition(Vector3 p) {
			// Both the follow point and the target are scaled onto the plane at depth -cp.z, so
			// the difference between them is a shift on that plane.
			Vector3 cp = mTransform.position;
			
			Vector3 c = CameraDepthPosition(followAreaCenterFocalPosition, -cp.z);
			Vector3 followP = mTransform.worldToLocalMatrix.MultiplyPoint3x4(p);
			followP = CameraDepthPosition(followP, -cp.z);
			
			return cp + followP - c;
		}

		/// <summary>
		/// Perspective rescale: x and y scale by depth / w.z, so w.z must be nonzero.
		/// </summary>
		public Vector3 CameraDepthPosition(Vector3 w, float depth) {
			Vector3 o;
			o.x = w.x * depth / w.z;
			o.y = w.y * depth / w.z;
			o.z = depth;
			
			return o;
		}

		/// <summary>
		/// FPSカメラ
		/// </summary>
		public Camera camera3D {
			get {
				if (mCamera3D != null) {
					return mCamera3D;
				}
				
				mCamera3D = Util.GetCompontInChildren<Camera>(gameObject, true);
				
				return mCamera3D;
			}
		}

		void Awake() {
			mTransform = transform;
			
			facing = Facing.R;
			cameraOldPosition = Vector3.zero;
			cameraVelocity = new CalcAverageVector3(10);
		}

		void Update() {
			// Skips near-zero frame times so the velocity division below cannot blow up.
			if (Time.deltaTime < 0.001f) {
				return;
			}
			
			// カメラの移動量を計算
			cameraVelocity.Add((mTransform.position - cameraOldPosition) / Time.deltaTime);
			cameraOldPosition = mTransform.position;
			
			float velocityDelta = 0;
			if (mCameraMaxVelocity > 0) {
				// Normalized speed capped at 1. For example, an average x of 2.5 with a max of 5
				// gives 0.5.
				velocityDelta = Mathf.Min(1, Mathf.Abs(cameraVelocity.average.x / mCameraMaxVelocity));
			}
			
			float offset = mHorizontalMaxOffset * velocityDelta;
			
			// The target is -offset × (int)facing. With the defaults, 0.5 speed gives an offset of
			// 0.1. Lerp clamps its factor, so at a delta of 1 and 0.016 s the point closes 1.6% of
			// the gap each frame.
			float c = Mathf.Lerp(followAreaCenter.x, offset * (int)facing * -1, mHorizontalMoveDelta * Time.deltaTime);
			followAreaCenter = new Vector2(c, mFollowAreaYCenter);
		}
	}
}
