/*
 * Debug screen whose Show button replaces any open prayer image dialog with a new one for the
 * prayer in param.prayerID1.
 */
using UnityEngine;
using ValriNex.Result;
using Test;

namespace Test.Result
{
	public class ResultPrayerImageDialogTest : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "祈り人ダイアログテスト" );
			m.debugGUI.AddButton( "Show", () => {

				if( dialog != null )
				{
					dialog.HideAndDestroy();
					dialog = null;
				}
				
				var prayerInfo = m.actionData.MakePrayerInfo( m.param.prayerID1, -1 );
				
				dialog = ResultPrayerImageDialog.MakeDialog();
				// Prayer info is set before Show. The dialog goes under resultRoot's dialogParent,
				// not the test's own DialogParent.
				dialog.SetPrayerInfo( m.characterDataMaker, m.soundMaker, prayerInfo );
				dialog.Show( m.resultRoot.dialogParent );
			} );
		}

		//-------------------------------------------------------------
		//
		//	ダイアログ
		//
		//-------------------------------------------------------------
		ResultPrayerImageDialog dialog;
	}
}
