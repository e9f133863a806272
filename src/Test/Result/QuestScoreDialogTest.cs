/*
 * Debug screen that shows the quest score dialog for a normal game result, skips its count
 * animation and hides it. scoreDialog holds the single open dialog.
 */
using UnityEngine;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	public class QuestScoreDialogTest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "ダイアログScore" );
			m.debugGUI.AddButton( "表示", ShowDialog );
			m.debugGUI.AddButton( "スキップ", SkipCountAnimation );
			m.debugGUI.AddButton( "クリア", ClearDialog );
		}
		
		//-------------------------------------------------------------
		//
		//	ダイアログ
		//
		//-------------------------------------------------------------
		ResultQuestScoreDialog scoreDialog;
		
		void ShowDialog()
		{
			// Hiding the old dialog first keeps at most one on screen.
			ClearDialog();
			
			scoreDialog = ResultQuestScoreDialog.MakeDialog();
			scoreDialog.Show( m.dialogParent, m.param.MakeGameResultNormal(), m.soundMaker, () => { } );
		}
		
		void SkipCountAnimation()
		{
			if( scoreDialog == null ) { return; }

			scoreDialog.SkipAnimation();
		}

		void ClearDialog()
		{
			if( scoreDialog == null ) { return; }
			
			scoreDialog.Hide();
			// Set to null so that Skip and a second Clear do nothing afterwards.
			scoreDialog = null;
		}
	}
}
