/*
 * Runs the whole result flow through one reused ResultCtl. There are buttons for normal, boss and
 * daily quest results, each with and without SetResultLimited, and a Clear button to tear the flow
 * down.
 */
using UnityEngine;
using ValriNex.Result;
using Test;

namespace Test.Result
{
	public class ResultCtlTest : TestCmp<ResultTest>
	{
		ResultCtl resultCtl;
		
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			resultCtl = new ResultCtl();
		
			m.debugGUI.AddLabel( "ResultCtlTest" );
			m.debugGUI.AddButton( "ノーマルQuest", () => { ResultCtlStart( m.param.MakeGameResultNormal() ); } );
			// The limited variants apply SetResultLimited to the new result before handing it to
			// ResultCtlStart.
			m.debugGUI.AddButton( "ノーマル限定", () => { var r = m.param.MakeGameResultNormal(); m.param.SetResultLimited( r ); ResultCtlStart( r ); } );
			m.debugGUI.AddButton( "ボスQuest", () => { ResultCtlStart( m.param.MakeGameResultBoss() ); } );
			m.debugGUI.AddButton( "ボス限定", () => { var r = m.param.MakeGameResultBoss(); m.param.SetResultLimited( r ); ResultCtlStart( r ); } );
			m.debugGUI.AddButton( "デイリーQuest", () => { ResultCtlStart( m.param.MakeGameResultDailyQuest() ); } );
			m.debugGUI.AddButton( "デイリー限定", () => { var r = m.param.MakeGameResultDailyQuest(); m.param.SetResultLimited( r ); ResultCtlStart( r ); } );
			m.debugGUI.AddButton( "Clear", () => { resultCtl.Clear(); } );
		}

		void ResultCtlStart( ValriNex.GameResult result )
		{
			// Clearing first resets the controller before every new start.
			resultCtl.Clear();
			resultCtl.Start( m.resultRoot, m.characterDataMaker, m.soundMaker, result, () => { } );
		}
	}
}
