/*
 * Debug scene for UruBody. Its buttons create one body of a chosen MatterType, plain or special,
 * and parent it under Go1 in place of any previous one. UruDebugButton adds, for the UruBody at a
 * given child path, buttons that clear it and then run one of its animations, using Go1, Go2 and
 * the child UruTestCamera.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test {
    public class UruTest : MonoBehaviour {
		private UruBody uruBody;
		private bool moveUru;
		
		private GameObject go1;
		private GameObject go2;
		private DebugGUI debugGUI;
		
		UruTestCamera uruTestCamera;
		
		void Awake() {
			// logicTime is started first in Awake, before any body is created from the buttons.
			Logic.logicTime.Start();

			go1 = Util.Find(gameObject, "Go1");
			go2 = Util.Find(gameObject, "Go2");
			
			debugGUI = gameObject.AddComponent<DebugGUI>();
			
			uruTestCamera = Util.GetCompontInChildren<UruTestCamera>(gameObject);
			
			MainReady();
		}
		
		private void UruDebugButton(string path) {
			debugGUI.AddLabel(path);
			UruBody uru = Util.FindAndGetComponent<UruBody>(gameObject, path);
			
			debugGUI.AddButton("getAnimation", () => {
				uru.Clear();
				uru.GetAnimation(() => {});
			});
			debugGUI.AddButton("MoveAnimation1", () => {
				uru.Clear();
				uru.MoveAnimation1(go1.transform);
			});
			debugGUI.AddButton("MoveAnimation2", () => {
				uru.Clear();
				uru.MoveAnimation2(go1.transform, go2.transform);
			});
			debugGUI.AddButton("SetViewVolume", () => {
				uru.Clear();
				uru.SetViewVolume(uruTestCamera);
			});
		}
		
		public void MainReady() {
			debugGUI.AddLabel("ウル作成");
			
			debugGUI.AddButton("Sky", () => {
				MakeUruBody(MatterType.Sky, false);
			});
			debugGUI.AddButton("Wind", () => {
				MakeUruBody(MatterType.Wind, false);
			});
			debugGUI.AddButton("Fire", () => {
				MakeUruBody(MatterType.Fire, false);
			});
			debugGUI.AddButton("Water", () => {
				MakeUruBody(MatterType.Water, false);
			});
			debugGUI.AddButton("特殊 Sky", () => {
				MakeUruBody(MatterType.Sky, true);
			});
			debugGUI.AddButton("特殊 Wind", () => {
				MakeUruBody(MatterType.Wind, true);
			});
			debugGUI.AddButton("特殊 Fire", () => {
				MakeUruBody(MatterType.Fire, true);
			});
			debugGUI.AddButton("特殊 Water", () => {
				MakeUruBody(MatterType.Water, true);
			});
		}
		
		private void MakeUruBody(MatterType type, bool special) {
			ClearUruBody();
			
			uruBody = UruBody.MakeUruBodyYuba(special, type);
			Util.AddChildIdentity(go1, uruBody.gameObject);
		}
		
		private void ClearUruBody() {
			if(uruBody != null) {
				// Object.Destroy takes effect at the end of the frame, so the old body briefly
				// exists alongside the new one; uruBody is cleared at once so that the field
				// tracks only the new body.
				Object.Destroy(uruBody.gameObject);
				uruBody = null;
			}
		}
	}
}
