/*
 * Debug GUI test with two buttons that show and hide the prayer relation UI's side panel through
 * ShowSideUI.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace Test
{
	using PR;


public class UISlideInOutTest : TestCmp<PRPrayerRelationUITest>
{
	public UISlideInOutTest()
	{
	}

	public override void MainStart()
	{
		m.debugGUI.AddLabel("サイドテスト");

		m.debugGUI.AddButton("Show", () =>{
			m.prayerRelationUI.ShowSideUI(true);
		});
		m.debugGUI.AddButton("Hide", () =>{
			m.prayerRelationUI.ShowSideUI(false);
		});
	}
}
}
