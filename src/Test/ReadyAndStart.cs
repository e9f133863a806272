/*
 * Readies and starts Logic with the host's stage and party, once automatically in MainStart and
 * again from a Start button; a Clear button calls Logic.Clear.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class ReadyAndStart : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "LogicReadyAndStart" );
		m.debugGUI.AddButton( "Start", ()=>{
			StartLogic();
		} );
		m.debugGUI.AddButton( "Clear", ()=>{
			Logic.Clear();
		} );

		StartLogic();
	}

	private void StartLogic()
	{
		ActionTableUtil.Clear();
		ActionTableUtil.Initialize( ()=>{
			// Proceeds only while gameStatus is None; otherwise it warns and leaves the running
			// game as it is.
			if ( Logic.status.gameStatus != GameStatus.None ) { Log.Warning(); return; }
			UruSkullScore uruSkullScore = new UruSkullScore();
			Logic.Ready( m.gameData.MakeStageInfo( m.stageID ), m.gameData.MakePartyInfo( m.partyID ), 1, 1.0f, uruSkullScore, null, null );
			Logic.Start();
			Logic.request.StartRemainTimeCountDown();
		} );
	}
}

}
