/*
 * Tests the goal gate stage item and is run by StageItemTest once that host's loading finishes.
 * MainReady builds a small gate, then adds buttons that rebuild it as small or big, show it, hide
 * it, or play its arrival effect.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	public class GoalGateTest:TestCmp<StageItemTest>
	{
		private GoalGateType goalGateType=GoalGateType.Small;

		private GoalGate goalGate;

		public override void MainReady()
		{
			goalGateType = GoalGateType.Small;
			m.debugGUI.AddLabel("GoalGateTest");
			MakeGoalGate();
			m.debugGUI.AddButton("小さい門",()=>{
				goalGateType = GoalGateType.Small;
				ClearGoalGate();
			});
			m.debugGUI.AddButton("大きい門",()=>{
				goalGateType = GoalGateType.Big;
				ClearGoalGate();
			});
			m.debugGUI.AddButton("表示",()=>{
				goalGate.Show();
			});
			m.debugGUI.AddButton("非表示",()=>{
				goalGate.Hide();
			});
			m.debugGUI.AddButton("到着",()=>{
				goalGate.ArriveEffect();
			});
		}

		private void MakeGoalGate()
		{
			goalGate=m.stageItemMaker.MakeGoalGate(goalGateType);
			// Attaches the gate under this object while keeping its own local transform values.
			Util.AddChildKeepLocalParam(gameObject, goalGate.gameObject);
		}

		/// <summary>
		/// Destroys the current gate, if there is one, and builds a new one of the currently
		/// selected type, so the size buttons set goalGateType before calling this.
		/// </summary>
		private void ClearGoalGate()
		{
			if(goalGate!=null)
			{
				GameObject.Destroy(goalGate.gameObject);
				goalGate=null;	
			}
			MakeGoalGate();
		}
	}
}
