/*
 * Camera state that pins the camera to one stored position, writing it every FixedUpdate; the
 * position is the origin until SetCameraPosition sets it.
 */
using UnityEngine;

namespace ValriNex.CameraSt
{
	public class CameraFixedPositionState : CameraState
	{
		Vector3 mCameraPosition;

		public CameraFixedPositionState (MainCamera mc) : base (mc)
		{
			mCameraPosition = Vector3.zero;
		}

		public override void FixedUpdate ()
		{
			mainCamera.position = CalcNextCameraPosition ();
		}

		public override Vector3 CalcNextCameraPosition ()
		{
			return mCameraPosition;
		}

		public void SetCameraPosition (Vector3 v)
		{
			mCameraPosition = v;
		}
	}
}
