/*
 * Shows the clear dialog after the damage dialog in a boss result. Each tap of the shared result
 * frame button moves the dialog through its stages, and the last tap moves on to the score state.
 */
namespace ValriNex.Result
{
	using Prirerex;

	/// <summary>
	/// ボスクエストクリアステート.
	/// </summary>
	public class BossQuestClearState : StateNode
	{
		/// <summary>
		/// クリアダイアログ.
		/// </summary>
		ResultQuestClearDialog clearDialog;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			// The button starts disabled and is enabled only once the dialog reports that its
			// animation has started, so no tap reaches OnClickButton before that.
			ResultContext.root.resultFrame.SetButtonEnabled( false );
			ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.OK );
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			
			clearDialog = ResultQuestClearDialog.MakeQuestClearDialog( );
			clearDialog.onStartAnimation += delegate( )
			{
				ResultContext.root.resultFrame.SetButtonEnabled( true );
			};
			clearDialog.Show(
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
			
			if ( clearDialog != null )
			{
				clearDialog.Hide( );
				clearDialog = null;
			}
		}
		
		/// <summary>
		/// ボタンがタップされた時.
		/// </summary>
		void OnClickButton( )
		{
			// Each tap handles one stage in this order: skip a running animation, else open a
			// closed treasure box, else skip a box that is still opening. Only when none of these
			// applies does the state move on to the score state.
			if ( clearDialog.nowAnimation == true )
			{
				clearDialog.SkipAnimation( );
			}
			else if ( clearDialog.ExistsClosedTreasureBox( ) == true )
			{
				clearDialog.StartTreasureBoxOpenAnimation( );
			}
			else if ( clearDialog.ExistsOpeningTreasureBox( ) == true )
			{
				clearDialog.SkipOpeningTreasureBox( );
			}
			else
			{
				GetSibling< GeneralScoreState >( ).SetCurrent( null );
			}
		}
	}
}
