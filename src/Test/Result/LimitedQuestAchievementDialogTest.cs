/*
 * Debug screen whose Show button opens the limited quest achievement dialog with the param's event
 * item info and a present built from limitedQuestRewardInfo1.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	public class LimitedQuestAchievementDialogTest : TestCmp<ResultTest>
	{
		ResultLimitedQuestAchievementDialog dialog;
		GameResult gameResult;
		
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "限定クエスト報酬ダイアログ" );
			m.debugGUI.AddButton( "Show", () => {
				dialog = ResultLimitedQuestAchievementDialog.MakeDialog();
				gameResult = m.param.MakeGameResultNormal();
				// Each press creates a new dialog. The end callback is empty, so nothing follows
				// when the dialog finishes.
				dialog.Show( 
					m.dialogParent, m.soundMaker, m.param.MakeEventItemInfo(),
					100, m.param.limitedQuestRewardInfo1.MakePresentInfo( m.actionData ), () => { }
				);
			} );
		}
	}
}
