/*
 * Draws a box 5% of the screen in size at CameraFollowArea's follow point, to show where the
 * camera keeps its target.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Debug {
	/// <summary>
	/// カメラ追従範囲表示
	/// </summary>
	[RequireComponent(typeof(CameraFollowArea))]
	public class CameraFollowAreaGizmo : MonoBehaviour {
		void Awake() {
			GizmoUtil.SetEnable(this);
			
			cameraFollowArea = Util.GetComponent<CameraFollowArea>(gameObject, true);
		}
		
		void OnGUI() {
			Vector2 p = cameraFollowArea.followAreaCenter;
			Vector2 size = new Vector2(0.05f, 0.05f);
			// The follow point is relative to screen center, and y is flipped because GUI y points
			// down. For example, (0, 0) on 1920×1080 gives a box at (912, 513).
			Rect r = new Rect((0.5f + (p.x - 0.5f * size.x)) * Screen.width,
							  (0.5f - (p.y + 0.5f * size.y)) * Screen.height,
							  size.x * Screen.width,
							  size.y * Screen.height);
			GUI.Box(r, GUIContent.none);
		}
		
		private CameraFollowArea cameraFollowArea;
	}
}
