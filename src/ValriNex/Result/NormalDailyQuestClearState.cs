/*
 * Shows the clear dialog as the first step of a normal or daily result. The frame button drives
 * the dialog's stages, and the last tap moves on to the score state.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// リザルトクリアステート.
	/// </summary>
	public class NormalDailyQuestClearState : StateNode
	{
		/// <summary>
		/// クリアダイアログ.
		/// </summary>
		ResultQuestClearDialog questClearDialog;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			// The button stays disabled until the dialog's animation starts. The dialog's end
			// event runs OnShowEnd, which shows the tutorial text.
			ResultContext.root.resultFrame.SetButtonEnabled( false );
			ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.Next );
			
			questClearDialog = ResultQuestClearDialog.MakeQuestClearDialog( );
			questClearDialog.onStartAnimation += delegate( )
			{
				ResultContext.root.resultFrame.SetButtonEnabled( true );
			};
			questClearDialog.onEndAnimation += OnShowEnd;
			questClearDialog.Show(
				ResultContext.root.dialogParent,
				ResultContext.gameResult,
				ResultContext.characterDataMaker,
				ResultContext.soundMaker );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.onClickButton -= OnClickButton;
			// If the state is left before the dialog's animation starts, the shared button would
			// still be disabled, so it is enabled again here.
			ResultContext.root.resultFrame.SetButtonEnabled( true );
			
			if ( questClearDialog != null )
			{
				questClearDialog.Hide( );
				questClearDialog = null;
			}
		}
		
		/// <summary>
		/// ボタンがタップされた時.
		/// </summary>
		void OnClickButton( )
		{
			// One stage per tap: skip the running animation and run OnShowEnd right away, else
			// open a closed treasure box, else skip an opening box, else go to the score state.
			if ( questClearDialog.nowAnimation == true )
			{
				questClearDialog.SkipAnimation( );
				OnShowEnd( );
			}
			else if ( questClearDialog.ExistsClosedTreasureBox( ) == true )
			{
				questClearDialog.StartTreasureBoxOpenAnimation( );
			}
			else if ( questClearDialog.ExistsOpeningTreasureBox( ) == true )
			{
				questClearDialog.SkipOpeningTreasureBox( );
			}
			else
			{
				GetSibling< GeneralScoreState >( ).SetCurrent( null );
			}
		}
		
		/// <summary>
		/// 表示完了時.
		/// </summary>
		void OnShowEnd( )
		{
			// In a tutorial stage, RESULT_MESSAGE1 is shown only if its row exists and its script
			// is non-empty.
			if ( ResultContext.gameResult.stageInfo.isTutorial )
			{
				HudTutorialMessageDialog tutorialDialog = HudTutorialMessageDialog.MakeDialog( );
				DefTutorialMessage.Row row = DefTutorialMessage.ByTutorialID( "RESULT_MESSAGE1" );
				if ( row != null && string.IsNullOrEmpty( row.script ) == false )
				{
					tutorialDialog.Show( ResultContext.root.dialogParentPrayer, row.script, null );
				}
			}
		}
	}
}
