/*
 * Debug screen that finds the TreasureBox under the _Test object and plays its show and open
 * animations on demand.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	public class TreasureBoxTest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			treasureBox = Prirerex.Util.FindAndGetComponent<TreasureBox>( m.goTest, "TreasureBox", true );

			m.debugGUI.AddLabel( "TreasureBoxTest" );
			
			m.debugGUI.AddButton( "SetItemInfo", () => {
			} );
			
			m.debugGUI.AddButton( "StartShowAnimation", () => {
				// ResultTest sets Time.timeScale to zero once initialization ends. It is set back
				// to 1 here so that scaled-time animation can run.
				Time.timeScale = 1.0f;
				treasureBox.StartShowAnimation();
			} );
			
			m.debugGUI.AddButton( "StartOpenAnimation", () => {
				Time.timeScale = 1.0f;
				treasureBox.StartOpenAnimation();
			} );
		}

		//-------------------------------------------------------------
		//
		//	宝箱
		//
		//-------------------------------------------------------------
		TreasureBox treasureBox;
	}
}
