/*
 * Debug screen that shows, skips and destroys the limited quest score dialog. The dialog is fed a
 * normal game result that SetResultLimited has marked before Show.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	public class LimitedQuestScoreDialogTest : TestCmp<ResultTest>
	{
		ResultLimitedQuestScoreDialog dialog;
		GameResult gameResult;
		
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "限定クエストスコアダイアログ" );
			m.debugGUI.AddButton( "Show", () => {
				dialog = ResultLimitedQuestScoreDialog.MakeDialog();
				gameResult = m.param.MakeGameResultNormal();
				m.param.SetResultLimited( gameResult );
				dialog.Show( m.dialogParent, m.soundMaker, gameResult, () => { } );
			} );
			
			m.debugGUI.AddButton( "Skip", () => {
				// Skip and Clear ignore presses made before the first Show.
				if( dialog != null ) { dialog.SkipAnimation(); }
			} );
			
			m.debugGUI.AddButton( "Clear", () => {
				if( dialog != null ) { dialog.HideAndDestroy(); }
			} );
		}
	}
}
