/*
 * Tutorial dialog test. It removes the _Test child, then adds a button that shows a dialog with
 * the inspector's message script under DialogParent. A Go button moves a sprite to where a 3D cube
 * appears on screen.
 */
using UnityEngine;
using ValriNex;

namespace Test 
{
	/// <summary>
	/// チュートリアルダイアログテスト
	/// </summary>
	public class HudTutorialMessageDialogTest : MonoBehaviour 
	{

		private Prirerex.DebugGUI debugGUI;
		private Prirerex.DialogParent dialogParent;
		

		/// <summary>
		/// メッセージスクリプト
		/// </summary>
		[Multiline(6)]
		public string messageScript = string.Empty;

		/// <summary>
		/// アウェイク
		/// </summary>
		void Awake () 
		{
			Object.Destroy(Prirerex.Util.Find(this.gameObject, "_Test", false));

			this.dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(this.gameObject, "DialogParent", true);
			
			this.debugGUI	= this.gameObject.AddComponent<Prirerex.DebugGUI>();

			// 表示ボタン
			this.debugGUI.AddButton("表示", () => {
				this.ShowDialog();
			});
			
			// 3Dオブジェクトの画面上の位置にスプライトを動かす
			this.debugGUI.AddButton("Go", () => {
				GameObject root = GameObject.Find("3D/Cube");
				Camera rootCamera = Prirerex.Util.FindLayerCamera(null, root.layer);
				// The cube's world position is projected to the screen with the camera that
				// renders its layer, then unprojected with the camera for this object's layer. The
				// screen z, which is the distance from the first camera, is reused as the depth
				// for the second.
				Vector3 rootPosition = rootCamera.WorldToScreenPoint(root.transform.position);

				Camera current = Prirerex.Util.FindLayerCamera(null, this.gameObject.layer);
				Vector3 newPosition = current.ScreenToWorldPoint(rootPosition);

				GameObject go = Prirerex.Util.Find(this.gameObject, "MoveSprite", true);
				go.transform.position = newPosition;
			});
			

		}
		
		private void ShowDialog()
		{
			HudTutorialMessageDialog dialog = HudTutorialMessageDialog.MakeDialog();
			dialog.Show(this.dialogParent, this.messageScript, () => {
				
			});
		}

		
	}
}
