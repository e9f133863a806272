/*
 * Debug screen with two buttons. Each creates a tutorial message dialog showing the script for
 * tutorial ID RESULT_MESSAGE1 or RESULT_MESSAGE2, placed under the result root's prayer dialog
 * parent.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Test;

namespace Test.Result
{
	public class ResultTutorialMessageDialogTest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "ResultTutorialMessageDialogTest" );
			m.debugGUI.AddButton( "RESULT_MESSAGE1", () => {

				HudTutorialMessageDialog dialog = HudTutorialMessageDialog.MakeDialog();
				// Each press creates another dialog; none is kept or destroyed here.
				dialog.Show( m.resultRoot.dialogParentPrayer, DefTutorialMessage.ByTutorialID( "RESULT_MESSAGE1" ).script, () => { } );
			} );
			
			m.debugGUI.AddButton( "RESULT_MESSAGE2", () => {

				HudTutorialMessageDialog dialog = HudTutorialMessageDialog.MakeDialog();
				dialog.Show( m.resultRoot.dialogParentPrayer, DefTutorialMessage.ByTutorialID( "RESULT_MESSAGE2" ).script, () => { } );
			} );
		}
	}
}
