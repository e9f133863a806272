/*
 * Runs the limited-quest result in sequence: a score dialog, then one achievement dialog per
 * reward present, then a reward list if any items were got, and finally the prayer state or the
 * end of the result. The frame button drives only the score dialog. After that, each dialog's own
 * close callback moves the chain forward.
 */
namespace ValriNex.Result
{
	using System;
	using Prirerex;
	
	/// <summary>
	/// 限定クエストイベントアイテムステート.
	/// </summary>
	public class LimitedQuestEventItemState : StateNode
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
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			// Next when prayers follow, since MoveNextState then goes to the prayer state; OK when
			// the sequence ends the result.
			if ( ResultContext.gameResult.resultReward.dropPrayerInfoCount > 0 ) ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.Next );
			else ResultContext.root.resultFrame.SetButtonType( ResultFrame.ButtonType.OK );
			ResultContext.root.resultFrame.onClickButton += OnClickButton;
			
			presentIndex = 0;
			
			scoreDialog = ResultLimitedQuestScoreDialog.MakeDialog( );
			scoreDialog.Show( ResultContext.root.dialogParent, ResultContext.soundMaker, ResultContext.gameResult, null );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			// The button is disabled during the achievement chain, so it is enabled again on
			// leaving to keep the shared frame usable.
			ResultContext.root.resultFrame.SetButtonEnabled( true );
			ResultContext.root.resultFrame.onClickButton -= OnClickButton;
			
			if ( scoreDialog != null )
			{
				scoreDialog.HideAndDestroy( );
				scoreDialog = null;
			}
			
			if ( achievementDialog != null )
			{
				achievementDialog.HideAndDestroy( );
				achievementDialog = null;
			}
			
			if ( rewardListDialog != null )
			{
				rewardListDialog.HideAndDestroy( );
				rewardListDialog = null;
			}
		}
		
		/// <summary>
		/// ボタンが押された時.
		/// </summary>
		void OnClickButton( )
		{
			if ( scoreDialog.nowAnimation == true )
			{
				scoreDialog.SkipAnimation( );
				return;
			}
			
			// Disabling the button keeps further taps from starting the achievement chain again
			// while its dialogs run.
			ResultContext.root.resultFrame.SetButtonEnabled( false );
			ShowAchievement( );
		}
		
		/// <summary>
		/// 結果を表示.
		/// </summary>
		void ShowAchievement( )
		{
			// Called once from the button, then again from each achievement dialog's close
			// callback; presentIndex counts the dialogs already shown. With two presents, the
			// calls at 0 and 1 show dialogs and the call at 2 moves on to the reward list.
			System.Collections.Generic.List< QuestPresentInfo > resultPresentList = ResultContext.gameResult.resultReward.limitedQuestRewardList.GetRewardPresentInfoList( );
			if ( resultPresentList.Count <= presentIndex )
			{
				ShowRewardListDialog( );
				return;
			}
			
			// Only one achievement dialog exists at a time, so the previous one is removed before
			// its successor is made.
			if ( achievementDialog != null )
			{
				achievementDialog.HideAndDestroy( );
				achievementDialog = null;
			}
			
			achievementDialog = ResultLimitedQuestAchievementDialog.MakeDialog( );
			achievementDialog.Show(
				ResultContext.root.dialogParentPrayer,
				ResultContext.soundMaker,
				ResultContext.gameResult.resultReward.eventItemInfo,
				ResultContext.gameResult.resultReward.eventItemNum,
				resultPresentList[ presentIndex ],
				delegate( )
				{
					ShowAchievement( );
				}
			);
			presentIndex++;
		}
		
		/// <summary>
		/// 恵リストを表示.
		/// </summary>
		void ShowRewardListDialog( )
		{
			// With no items got, the list dialog is skipped and the state moves on at once.
			if ( ResultContext.gameResult.resultReward.limitedQuestRewardList.itemGetCount <= 0 )
			{
				MoveNextState( );
				return;
			}
			
			rewardListDialog = ResultLimitedQuestRewardListDialog.MakeDialog( );
			rewardListDialog.Show(
				ResultContext.root.dialogParentPrayer,
				ResultContext.gameResult.resultReward.eventItemInfo,
				ResultContext.gameResult.resultReward.eventItemNum,
				ResultContext.gameResult.resultReward.limitedQuestRewardList,
				delegate( )
				{
					MoveNextState( );
				}
			);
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
