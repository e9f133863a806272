/*
 * Once either root is initialised, disables gizmos and reports the stage scene load end after a
 * WaitTimerFrame wait of 5. The wait is cancelled if the object is destroyed first.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class FleetScene : MonoBehaviour {
		WaitTimerFrame waitTimer;

		void Start () {
			if(!ActionPartRoot.isInitialized && !Root.isInitialized){
				return;
			}

			GizmoUtil.useGizmo = false;

			waitTimer = new WaitTimerFrame();
			waitTimer.Start(5,delegate(int _n) {
				Game.AssetResourceSceneLoader.InvokeStageSceneLoadEnd(gameObject);
			});
		}
		
		void OnDestroy () {
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}
	}
}
