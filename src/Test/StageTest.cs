/*
 * Initializes the action tables and adds Start and Clear buttons, then calls ServiceStart both
 * from the Start button and from a wait timer started with 5.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test {
    public class StageTest : MonoBehaviour {
		private DebugGUI debugGUI;
		private WaitTimerFrame waitTimer;
		
		private ActionData gameData;
		
		//--- Start
		void Start() {
			debugGUI = gameObject.AddComponent<DebugGUI>();
			waitTimer = new WaitTimerFrame();
			
			ActionTableUtil.Initialize(null);
			
			gameData = new ActionData();
			
			AddDebugButton();
			
			waitTimer.Start(5, (_n) => { ServiceStart(); });
		}
		
		private void AddDebugButton() {
			debugGUI.AddButton("Start", () => {
				ServiceStart();
			});
			
			debugGUI.AddButton("Clear", () => {
				Service.Clear();
			});
		}
		
		private void ServiceStart() {
			// Proceeds only while Service.serviceStatus is None; otherwise the call is ignored and
			// no handler is added.
			if(Service.serviceStatus != ServiceStatus.None) {
				return ;
			}
			
			Service.serviceEvent.onServiceEnd += OnServiceEnd;
			
			Log.Error("未実装");
		}
		
		private void OnServiceEnd() {
			Service.Clear();
			Service.serviceEvent.onServiceEnd += OnServiceEnd;
			
			Log.Error("未実装");
		}
	}
}
