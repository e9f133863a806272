/*
 * Keeps an object on a camera path, converting between world X and a 0–1 ratio along the path's X
 * range. The path is looked up again each time the component is enabled, also in the editor. The
 * setters either defer to the path's pivot placement or change only X and clamp. Example: xmin 10,
 * length 40, x 30 gives a ratio of 0.5.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex {
[ExecuteInEditMode]
public class AlongPathCamera : MonoBehaviour
{
	Camera mCamera3D;

	void OnEnable ()
	{
		cameraPath = ActionUtil.FindCameraPath (gameObject);
	}

	public CameraPath cameraPath {
		get;
		private set;
	}

	/// <summary>
	/// The child Camera is found on first access and cached. Because Unity's null check treats a
	/// destroyed camera as null, the lookup repeats after the camera is destroyed.
	/// </summary>
	public Camera camera3D {
		get {
			if (mCamera3D != null) {
				return mCamera3D;
			}
			mCamera3D = Prirerex.Util.GetCompontInChildren<Camera> (gameObject, true);
			return mCamera3D;
		}
	}

	/**
	 * カメラ位置の割合
	 */
	public float GetCameraPositionRatio ()
	{
		return GetPositionRatio (transform.position);
	}

	/**
	 * positionのカメラ中心割合
	 */ 
	public float GetPositionRatio (Vector3 pos)
	{
		return (pos.x - cameraPath.cameraXMin) / cameraPath.cameraXLength;
	}

	public void SetCameraPositionFromXPivot (float x, Pivot pivot)
	{
		transform.position = cameraPath.CalcPositionFromXPivot (x, pivot);
	}

	public void SetCameraPositionFromRatioPivot (float ratio, Pivot pivot)
	{
		float xmin = cameraPath.cameraXMin;
		float xmax = cameraPath.cameraXMax;
		transform.position = cameraPath.CalcPositionFromXPivot (xmin + (xmax - xmin) * ratio, pivot);
	}

	/// <summary>
	/// Only X is replaced; Y and Z keep their current values before the path clamps the result.
	/// </summary>
	public void SetCameraPositionRatio (float ratio)
	{
		float xmin = cameraPath.cameraXMin;
		float xmax = cameraPath.cameraXMax;
		Vector3 pos = transform.position;
		pos.x = xmin + (xmax - xmin) * ratio;
		transform.position = cameraPath.ClampPosition (pos);
	}
}
}
