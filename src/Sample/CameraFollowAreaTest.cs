/*
 * Camera follow test scene. It starts the shared logic clock, finds the main camera and two
 * targets under this object, and adds a debug GUI whose buttons drive the camera. Each button
 * first writes a target into one of the camera's state objects and then switches the camera into
 * the matching mode, so the target is in place before the mode call. Other buttons flip the follow
 * area's facing and toggle zoom.
 */
using UnityEngine;
using ValriNex;

namespace Sample
{
	/// <summary>
	/// カメラ追従テスト
	/// </summary>
	public class CameraFollowAreaTest : MonoBehaviour
	{
		private MainCamera			mainCamera;
		private Transform			target1;
		private Transform			target2;
		private Prirerex.DebugGUI		debugGUI;

		/// <summary>
		/// 開始時
		/// </summary>
		void Start()
		{
			// This runs first, so the logic clock is already running when the camera and buttons
			// are set up.
			Logic.logicTime.Start();

			this.mainCamera	= Prirerex.Util.FindAndGetComponent<MainCamera>(this.gameObject, "MainCamera", true);
			this.target1	= Prirerex.Util.Find(this.gameObject, "Target1", true).transform;
			this.target2	= Prirerex.Util.Find(this.gameObject, "Target2", true).transform;
			this.debugGUI	= this.gameObject.AddComponent<Prirerex.DebugGUI>();

			this.DebugButton();
		}

		/// <summary>
		/// デバッグボタン登録
		/// </summary>
		private void DebugButton()
		{
			this.debugGUI.AddButton("Target1", () => {
				this.mainCamera.watchTransformState.targetTransform = this.target1.transform;
				this.mainCamera.ToWatchTransform(-1.0f);
			});

			this.debugGUI.AddButton("Target2", () => {
				this.mainCamera.watchTransformState.targetTransform = this.target2.transform;
				this.mainCamera.ToWatchTransform(-1.0f);
			});

			this.debugGUI.AddButton("Target1 Pos", () => {
				// The position is read when the button is clicked and stored as a Vector3 value,
				// so the camera does not follow later target motion.
				this.mainCamera.watchPositionState.targetPosition = this.target1.transform.position;
				this.mainCamera.ToWatchPosition();
			});

			this.debugGUI.AddButton("Target2 Pos", () => {
				this.mainCamera.watchPositionState.targetPosition = this.target2.transform.position;
				this.mainCamera.ToWatchPosition();
			});

			this.debugGUI.AddButton("FixedPoint 1", () => {
				this.mainCamera.fixedPositionState.SetCameraPosition(this.target1.position);
				this.mainCamera.ToFixedPoint(0.1f);
			});

			this.debugGUI.AddButton("FixedPoint 2", () => {
				this.mainCamera.fixedPositionState.SetCameraPosition(this.target2.position);
				this.mainCamera.ToFixedPoint(0.2f);
			});

			this.debugGUI.AddButton("FixedPoint 2 0", () => {
				this.mainCamera.fixedPositionState.SetCameraPosition(this.target2.position);
				this.mainCamera.ToFixedPoint(0.0f);
			});

			// 向きを左右反転
			this.debugGUI.AddButton("Facing L/R", () => {
				// Any facing other than L becomes L, and L becomes R.
				this.mainCamera.cameraFollowArea.facing = (this.mainCamera.cameraFollowArea.facing == Facing.L) ? Facing.R : Facing.L;
			});

			this.debugGUI.AddButton("Zoom/ZoomOut", () => {
				this.mainCamera.cameraZoom = !this.mainCamera.cameraZoom;
			});
		}
	}
}
