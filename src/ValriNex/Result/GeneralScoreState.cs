/*
 * Shows the score dialog shared by the quest types. On the frame button it routes to the next
 * step: the yuba state, the limited-quest item state, the prayer state, or the end of the result.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// スコアステート.
	/// </summary>
	public class GeneralScoreState : StateNode
	{
		/// <summary>
		/// リザルトスコアダイアログ.
		/// </summary>
		ResultQuestScoreDialog scoreDialog;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			// The button label follows the limited-quest and dropped-prayer checks in
			// OnClickButton: Next when another state follows, OK otherwise.
			if ( ResultContext.gameResult.isLimitedQuest == true ) ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.Next );
			else if ( ResultContext.gameResult.resultReward.dropPrayerInfoCount > 0 ) ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.Next );
			else ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.OK );
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			
			scoreDialog = ResultQuestScoreDialog.MakeDialog( );
			scoreDialog.Show( ResultContext.root.dialogParent, ResultContext.gameResult, ResultContext.soundMaker, OnShowEnd );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.onClickButton -= OnClickButton;
			
			if ( scoreDialog != null )
			{
				scoreDialog.Hide( );
				scoreDialog = null;
			}
		}
		
		/// <summary>
		/// スコアダイアログを表示完了.
		/// </summary>
		void OnShowEnd( )
		{
			// Runs when the score dialog finishes showing and enables the frame button. In a
			// tutorial stage it also shows the RESULT_MESSAGE2 text, but only when that row exists
			// and its script is non-empty.
			ResultContext.root.resultFrame.SetButtonEnabled( true );
			if ( ResultContext.gameResult.stageInfo.isTutorial )
			{
				HudTutorialMessageDialog tutorialDialog = HudTutorialMessageDialog.MakeDialog( );
				DefTutorialMessage.Row row = DefTutorialMessage.ByTutorialID( "RESULT_MESSAGE2" );
				if ( row != null && string.IsNullOrEmpty( row.script ) == false )
				{
					tutorialDialog.Show( ResultContext.root.dialogParentPrayer, row.script, null );
				}
			}
		}

		void OnClickButton( )
		{
			if ( scoreDialog.nowAnimation == true )
			{
				scoreDialog.SkipAnimation( );
				return;
			}
			
			// The checks run in priority order, so a yuba quest goes to its own state even when
			// prayers also dropped; that state then leads on to the prayers.
			if ( ResultContext.gameResult.isYubaQuest == true )
			{
				GetSibling< YubaQuestState >( ).SetCurrent( null );
			}
			else if ( ResultContext.gameResult.isLimitedQuest == true )
			{
				GetSibling< LimitedQuestEventItemState >( ).SetCurrent( null );
			}
			else if ( ResultContext.gameResult.resultReward.dropPrayerInfoCount > 0 )
			{
				GetSibling< GeneralPrayerState >( ).SetCurrent( null );
			}
			else
			{
				ResultContext.ctl.End( );
			}
		}
	}
}
