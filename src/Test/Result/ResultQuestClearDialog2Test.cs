/*
 * Debug screen for the quest clear dialog. One button builds the dialog from a daily quest result.
 * While it is open, helper methods set its clear rank logo, its remaining seconds and its gauge
 * indicator position.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Test;

namespace Test.Result
{
	public class ResultQuestClearDialog2Test : TestCmp<ResultTest>
	{
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "ダイアログテスト" );
			m.debugGUI.AddButton( "ノーマルクエスト結果", () => { ShowNormalQuestClearDialog(); } );
		}

		//-------------------------------------------------------------
		//
		//	クエストクリア
		//
		//-------------------------------------------------------------
		ResultQuestClearDialog questClearDialog;
		
		void ShowNormalQuestClearDialog()
		{
			// Hides the previous dialog before building a new one.
			if( questClearDialog != null ) { questClearDialog.Hide(); questClearDialog = null; }

			questClearDialog = ResultQuestClearDialog.MakeQuestClearDialog();
			// Subscribed before Show, so any rank event the gauge raises from Show onward reaches
			// OnAnimationClearRank.
			questClearDialog.remainTimeGauge.onAnimationClearRank += OnAnimationClearRank;
			questClearDialog.Show( m.dialogParent, m.param.MakeGameResultDailyQuest(), m.characterDataMaker, m.soundMaker );
		}

		void SetClearRank( ClearRank rank )
		{
			if( questClearDialog == null ) { return; }
			
			questClearDialog.clearRankLogo.SetClearRank( rank );
		}

		void SetTime( int sec )
		{
			if( questClearDialog == null ) { return; }
			
			questClearDialog.remainTimeGauge.remainSecond = sec;
		}

		/// <summary>
		/// Receives the gauge's clear rank event and does nothing with it.
		/// </summary>
		void OnAnimationClearRank( ClearRank rank )
		{
		}

		public void SetIndicateAPosition( float rate )
		{
			if( questClearDialog == null ) { return; }
			
			// Found by name under the dialog on each call.
			RemainGauge remainGauge = Prirerex.Util.FindAndGetComponent<RemainGauge>( questClearDialog.gameObject, "RemainGauge", true );
			remainGauge.SetIndicateAPosition( rate );
		}
	}
}
