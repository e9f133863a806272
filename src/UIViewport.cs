using UnityEngine;

/// <summary>
/// Attaching this script to a camera will let you:
/// 1) Rotate the camera and still have the UI draw properly.
/// 2) Keep the UI boundaries always on the screen even when the camera size changes.
/// 
/// To set it up, simply:
/// 
/// 1) If you don't have a separate background camera, duplicate the camera that draws your UI.
///    Make it draw only the background color and the background layer, then disable it.
///    Attach it to this camera and it will be used as the background.
/// 
/// 2) Create an empty GameObject as a child of your UI and move it in the top-left corner of the desired viewable UI area.
///    Position this camera where it should be when no rotation or scaling is applied, then attach it to this script.
/// 
/// 3) Create another empty GameObject as a child of your UI and move it in the lower-right corner of the desired UI area.
///    Attach that object to this script as well then position and rotate the camera any way you like.
/// 
/// Camera used to calculate the needed values (optional. Defaults to camera.main).
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;

	/// <summary>
	/// Transform that will be analyzed to figure out the viewable area. The top-left corner of the transform
	/// will be used as the offset, and the lower-right corner will be used as the bottom-right corner.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform that will be analyzed to figure out the viewable area. The top-left corner of the transform
	/// will be used as the offset, and the lower-right corner will be used as the bottom-right corner.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Fullsize value to multiply into viewport rectangle. Useful if you have other cameras layered on top of each other.
	/// </summary>

	public float fullSize = 1f;

	// Cached camera reference
	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();

		// If no camera is tagged MainCamera, this stays null.
		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	/// <summary>
	/// Update the rectangle based on the source transform's position.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Only topLeft's active state decides this; while it is inactive the camera stays
			// disabled.
			if(topLeft.gameObject.activeInHierarchy)
			{
				Vector3 temp1 = sourceCamera.WorldToScreenPoint (topLeft.position);
				Vector3 temp2 = sourceCamera.WorldToScreenPoint (bottomRight.position);

				// Screen coordinates start at the bottom left, so the rect's y comes from
				// bottomRight and its height is topLeft.y minus bottomRight.y. On a 1000x500
				// screen, corners at (100,400) and (600,100) give rect (0.1, 0.2, 0.5, 0.6).
				Rect rect = new Rect (temp1.x / Screen.width, temp2.y / Screen.height,
	                      (temp2.x - temp1.x) / Screen.width, (temp1.y - temp2.y) / Screen.height);

				// Orthographic size follows the visible height, so the UI keeps its on-screen
				// scale. With fullSize 1 and a rect height of 0.6, the size is 0.6.
				float size = fullSize * rect.height;

				// Values are written only when they differ from the camera's current ones.
				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;

				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
