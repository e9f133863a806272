/*
 * Shows the yuba result dialog. On a tap after its animation, it moves to the prayer state when
 * prayers dropped, or ends the result otherwise.
 */
namespace ValriNex.Result
{
	using Prirerex;
	
	/// <summary>
	/// 湯場クエストステート.
	/// </summary>
	public class YubaQuestState : StateNode
	{
		/// <summary>
		/// リザルトスコアダイアログ.
		/// </summary>
		ResultLimitedQuestScoreDialog scoreDialog;
		/// <summary>
		/// 結果ダイアログ.
		/// </summary>
		ResultLimitedQuestAchievementDialog achievementDialog;
		/// <summary>
		/// 恵リスト一覧.
		/// </summary>
		ResultLimitedQuestRewardListDialog rewardListDialog;
		/// <summary>
		/// 表示中の恵インデックス.
		/// </summary>
		int presentIndex;
		/// <summary>
		/// This is the only dialog this state creates, shows and destroys.
		/// </summary>
		ResultQuestYubaDialog yubaDialog;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.OK );
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			
			presentIndex = 0;
			
			yubaDialog = ResultQuestYubaDialog.MakeDialog( );
			yubaDialog.Show( ResultContext.root.dialogParent, ResultContext.soundMaker, ResultContext.gameResult, null );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			// The tap that leaves this state disables the button, so it is enabled again here to
			// keep the shared frame usable for the next state.
			ResultContext.root.resultFrame.SetButtonEnabled( true );
			ResultContext.root.resultFrame.onClickButton -= OnClickButton;
			
			if ( yubaDialog != null )
			{
				yubaDialog.HideAndDestroy( );
				yubaDialog = null;
			}
		}
		
		/// <summary>
		/// ボタンが押された時.
		/// </summary>
		void OnClickButton( )
		{
			// A tap during the animation only skips it. The next tap disables the button before
			// moving on, so the move happens once.
			if ( yubaDialog.nowAnimation == true )
			{
				yubaDialog.SkipAnimation( );
				return;
			}
			ResultContext.root.resultFrame.SetButtonEnabled( false );
			MoveNextState( );
		}
		
		/// <summary>
		/// 結果を表示.
		/// </summary>
		void ShowAchievement( )
		{
		}
		
		/// <summary>
		/// 恵リストを表示.
		/// </summary>
		void ShowRewardListDialog( )
		{
		}
		
		/// <summary>
		/// 次のステートへ移行.
		/// </summary>
		void MoveNextState( )
		{
			if ( ResultContext.gameResult.resultReward.dropPrayerInfoCount > 0 ) GetSibling< GeneralPrayerState >( ).SetCurrent( null );
			else ResultContext.ctl.End( );
		}
	}
}
