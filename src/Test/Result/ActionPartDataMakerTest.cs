/*
 * Debug screen that shows the limited quest reward list and score dialogs from the saved JSON
 * data. MainStart starts an ActionPartDataMaker and adds the two buttons only inside its
 * Initialize callback, so the maker is ready before any button can use it. Each button calls
 * ActionPartDataMakerDummyData.Load again, builds rewards and item info from the loaded quest end
 * data, and shows its dialog after destroying the previous one.
 */
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	//===================================================================
	//
	//	データ作成
	//	ゲームの練習ステージのデータは
	//	通信でとってくると重いので
	//	力技で作ったデータで動くことにしてた
	//	けど、データ作るの大変で、とってくる方が簡単だから
	//	起動時にサーバーからもらってきて動く
	//	それのをデータに保存する
	//	その保存したデータを読み込んで動く
	//
	//===================================================================
	public class ActionPartDataMakerTest : TestCmp<ResultTest>
	{
		ActionPartDataMaker dataMaker;
		ResultLimitedQuestRewardListDialog rewardListDialog;
		ResultLimitedQuestScoreDialog questScoreDialog;

		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			dataMaker = new ActionPartDataMaker();
			dataMaker.Initialize( OnEndInitialize );
		}

		void OnEndInitialize()
		{
			m.debugGUI.AddLabel( "データ作成リスト" );
			m.debugGUI.AddButton( "LimitedQuestRewardList", () => { ShowRewardList(); } );
			m.debugGUI.AddButton( "LimitedQuestScore", () => { ShowLimitedQuestScoreDialog(); } );
		}

		//-------------------------------------------------------------
		//
		//	リワードリスト
		//
		//-------------------------------------------------------------
		void ShowRewardList()
		{
			// Reloading on every press picks up edits to the JSON files without a restart.
			ActionPartDataMakerDummyData.Load();
			var questEndData = ActionPartDataMakerDummyData.questEndData;
			var list = dataMaker.MakeLimitedQuestRewardList( 
				questEndData.master_event_id, questEndData.event_reward_id, questEndData.present_count
			);
			var itemInfo = dataMaker.MakeLimitedEventItemItemInfo( questEndData.master_event_id );

			// Destroys the previous dialog, so repeated presses leave only one reward list open.
			if( rewardListDialog != null )
			{
				rewardListDialog.HideAndDestroy();
				rewardListDialog = null;
			}

			rewardListDialog = ResultLimitedQuestRewardListDialog.MakeDialog();
			rewardListDialog.Show( m.dialogParent, itemInfo, ActionPartDataMakerDummyData.questEndData.event_item_num, list, () => { } );
		}

		//-------------------------------------------------------------
		//
		//	限定クエスト_スコア
		//
		//-------------------------------------------------------------
		void ShowLimitedQuestScoreDialog()
		{
			ActionPartDataMakerDummyData.Load();

			if( questScoreDialog != null )
			{
				questScoreDialog.HideAndDestroy();
				questScoreDialog = null;
			}

			// The result must be made first: its startFighterInfoList feeds the prayer list below,
			// and its resultReward receives the score.
			var result = m.param.MakeGameResultNormal();
			m.param.SetResultLimited( result );

			var questEndData = ActionPartDataMakerDummyData.questEndData;
			LimitedQuestRewardList rewards = dataMaker.MakeLimitedQuestRewardList(
				questEndData.master_event_id, questEndData.event_reward_id, questEndData.present_count
			);
			var prayerInfoList = dataMaker.MakeLimitedItemPowerPrayerList( questEndData.quest_prayer_list, result.startFighterInfoList );
			// The score values come from the saved quest end data and are applied after
			// SetResultLimited has run on the same result.
			result.resultReward.SetLimitedQuestScore(
				questEndData.event_item_num, questEndData.event_item_get_num,
				dataMaker.MakeLimitedEventItemItemInfo( questEndData.master_event_id ),
				rewards, prayerInfoList
			);
			questScoreDialog = ResultLimitedQuestScoreDialog.MakeDialog();
			questScoreDialog.Show( m.dialogParent, m.soundMaker, result, () => { } );
		}
	}
}
