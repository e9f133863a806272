/*
 * Scene entry that, once either root is initialized, hides an optional "_Test" child, turns off
 * gizmos, and after five frames reports the stage scene load as finished. OnDestroy clears the
 * pending frame timer.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

	public class GachaResultScene : MonoBehaviour 
	{
		void Start()
		{
			//APartシーンはWorldPartとは別で起動できるように、フォーマットPrefeb生成してない可能性あるかもだから試しにみてみる.
			if(ActionPartRoot.isInitialized == false && 
				Root.isInitialized == false) {
				// With neither root initialized, nothing is hidden and the load-end report is
				// never sent.
				return;
			}

			var testGO = Util.Find(gameObject, "_Test", false);
			if(testGO != null) {
				//折角だから非表示
				testGO.SetActive(false);
			}

			GizmoUtil.useGizmo = false;
			waitTimer = new WaitTimerFrame();
			waitTimer.Start(5, (n) => {

				Game.AssetResourceSceneLoader.InvokeStageSceneLoadEnd(gameObject);
			});
		}

		void OnDestroy()
		{
			if(waitTimer != null) {
				waitTimer.Clear();
			}
		}

		private WaitTimerFrame waitTimer;
	}
}
