/*
 * Debug GUI test that starts the real task flow: Start initializes Root without a first task,
 * turns on web mode and logs in.
 */
using UnityEngine;
using Prirerex;
using Game;


namespace Test.PR
{
public class UITaskTest : TestCmp<PRPrayerRelationUITest>
{
	private PRRelationLine	relationLine;

	public UITaskTest()
	{
	}

	public override void MainStart()
	{
		m.debugGUI.AddLabel("TaskTest");

		m.debugGUI.AddButton("Start", () =>{
			Root.Initialize(null);
			_Debug.DebugWebAPI.SetWebMode(true);
			_Debug.DebugWebAPI.Login(() =>{
				// After login, the test host is destroyed a moment later and both test flags are
				// cleared before PrayerRelationTask becomes current.
				GameObject.Destroy(m.gameObject, 0.1f);
				PRPrayerRelationUITest.nowTest = false;
				PRPrayerRelationPageTest.nowTest = false;
				Root.Get().taskRootNode.FindChild<PrayerRelationTask>(true).SetCurrent(null);
			});
		});
	}
}
}
