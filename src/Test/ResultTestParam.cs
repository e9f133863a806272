/*
 * Builds dummy GameResult objects for result-screen tests from values set in the inspector,
 * covering normal, daily and boss quests, and adds limited-quest scoring to an existing result.
 * Call SetActionData first: every builder reads actionData to make stage, party, enemy, prayer,
 * treasure and present data. Each MakeGameResult method creates a GameResult and passes it pieces
 * from the private helpers: stage info with the inspector's time limits, fixed start and stage
 * skull scores, and treasure and drop-prayer lists cut to the configured counts. SetResultLimited
 * takes a result made by one of these methods and adds the event item, the reward list and the
 * power-boosted prayers.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;
using ValriNex;

namespace Test
{
	// 結果画面のテスト
	[ExecuteInEditMode]
	public class ResultTestParam : MonoBehaviour
	{
		// ====================
		// メンバー
		// ====================

		// パーティID
		[PartyID][Header("パーティ設定")] public string partyID = "PARTY1";
		
		// クエスト時間
		[Range(0.0f, 300.0f)][Header("クエスト制限時間")] public int limitTime = 300;

		// クリアランクSになる残り時間
		[Range(0.0f, 30.0f)][Header("クリアランクSになる残り時間")] public int remainTime1 = 30;

		// クリアランクAになる残り時間
		[Range(0.0f, 30.0f)][Header("クリアランクAになる残り時間")] public int remainTime2 = 10;

		// クエスト残り時間
		[Range(0.0f, 100.0f)][Header("残り時間")] public int remainTime = 10;

		// クリア結果
		[Header("クリア理由")] public ResultReason resultReason;

		// クリアした戦士の数
		[Range(0.0f, 3.0f)][Header("クリアした戦士の数")] public int clearFighterCount = 3;

		// 宝箱の数
		[Header("宝箱の数")] [Range(0, 3)] public int treasureBoxCount = 3;
		/// <summary>
		/// The three treasure slots are used in order, and MakeTreasureInfoList takes only the
		/// first treasureBoxCount of them.
		/// </summary>
		[Header("宝箱")][TreasureSelectUI] public TreasureSelectInfo treasure1;
		[TreasureSelectUI] public TreasureSelectInfo treasure2;
		[TreasureSelectUI] public TreasureSelectInfo treasure3;

		// 倒した敵の数 デイリークエスト
		[Header("敵を全部倒したか デイリークエスト")] public bool deadAllEnemies = false;

		// ドロップ祈り人ID
		[Header("ドロップ祈り人")][PrayerID] public string prayerID1 = "01001_0";
		/// <summary>
		/// MakeDropPrayerInfoList reads the two IDs in order, skips empty ones and stops adding
		/// once dropPrayerCount entries are in the list.
		/// </summary>
		[PrayerID] public string prayerID2 = "01002_0";

		// ドロップ祈り人数
		[Range(0, 2)][Header("ドロップ祈り人人数")] public int dropPrayerCount = 2;

		// ======== ノーマルクエスト ======
		[StageID][Header("======== ノーマルクエスト ======")] public string normalQuestStageID = "STAGE1";

		// ===========ボスクエスト============
		[StageID][Header("===========ボスクエスト============")] public string bossQuestStageID = "BOSS_STAGE1" ;

		// ボスゲーム前のボスのHP
		[Range(0, 1000)][Header("ボスゲーム前のHP")] public int startBossHP = 10000;

		// ボスのランク
		[Range(1,3)]public int bossRank = 1;
		
		// ボスゲーム後のボスのHP
		[Range(0, 1000)][Header("ボスゲーム後のHP")] public int afterBossHP = 10000;

		// ボスへの挑戦回数
		[Range(1, 10)][Header("ボスへの挑戦回数")] public int bossFightCount = 1;
		
		// ===========デイリークエスト============
		[StageID][Header("===========デイリークエスト============")] public string dailyQuestStageID = "DAILY_QUEST";
		
		// 撃破した敵波の数
		[Range(-1, 10)][Header("撃破した敵波の数")] public int breakEnemyWaveCount = 10;
		
		// 限定クエストリワードの数
		[Range(0, 5)][Header("限定クエストリワード数")] public int limitedQuestRewardCount = 1;

		// 限定クエストのクエストポイントの明示的設定
		[Header("===========限定クエスト============")]
		[QuestPresentSelectUI][Header("限定クエストリワードリスト")] public QuestPresentSelectInfo limitedQuestRewardInfo1;
		/// <summary>
		/// MakeLimitedQuestRewardList gives the five slots fixed points of 10, 20, 30, 30 and 30,
		/// in that order.
		/// </summary>
		[QuestPresentSelectUI] public QuestPresentSelectInfo limitedQuestRewardInfo2;
		[QuestPresentSelectUI] public QuestPresentSelectInfo limitedQuestRewardInfo3;
		[QuestPresentSelectUI] public QuestPresentSelectInfo limitedQuestRewardInfo4;
		[QuestPresentSelectUI] public QuestPresentSelectInfo limitedQuestRewardInfo5;

		// 限定クエスト報酬リストのスタートのインデックス
		[Range(0, 5)][Header("限定クエストリワード初期所持数")]
		public int limitedQuestRewardFirstIndex;

		// 限定ステージ用の祈り人の効果割合
		[Range(0f, 3f)][Header("特別効果祈り人効果割合")] public float limitedEventItemPowerValue1;
		/// <summary>
		/// Each power value goes with the prayer ID of the same number and is ignored when that ID
		/// is empty.
		/// </summary>
		[Range(0f, 3f)] public float limitedEventItemPowerValue2;
		[Range(0f, 3f)] public float limitedEventItemPowerValue3;

		// 限定ステージ用の祈り人ID
		[Header("特別効果祈り人")][PrayerID] public string limitedEventItemPowerPrayerID1 = string.Empty;
		[PrayerID] public string limitedEventItemPowerPrayerID2 = string.Empty;
		[PrayerID] public string limitedEventItemPowerPrayerID3 = string.Empty;

		/// <summary>
		/// Stays null until SetActionData is called, and every Make method dereferences it.
		/// </summary>
		ActionData actionData;


		// ====================
		// 動作
		// ====================

		// ActionDataをセット
		public void SetActionData(ActionData data)
		{
			actionData = data;
		}

		// ゲーム結果の生成
		public GameResult MakeGameResultNormal()
		{
			// 結果
			GameResult gameresult = new GameResult();
			
			// ノーマルステージ用の結果生成
			gameresult.SetNormalDummyData
			(
				resultReason,
				remainTime,
				MakeStageInfo(normalQuestStageID),
				MakeStartUruSkullScore(),
				MakeStageUruSkullScore(),
				actionData.MakePartyInfo(partyID).fighterInfoList,
				MakeAfterFighterInfoList(),
				MakeTreasureInfoList(),
				MakeDropPrayerInfoList()
			);
			return gameresult;
		}

		// ゲーム結果の生成
		public void SetResultLimited(GameResult gameresult )
		{			
			// 限定クエストスコア
			gameresult.resultReward.SetLimitedQuestScore
			(
				100,
				10,
				MakeEventItemInfo(),
				MakeLimitedQuestRewardList(),
				MakeLimitedEventItemPowerPrayerList()
			);
		}
		
		// ゲーム結果の生成
		public GameResult MakeGameResultDailyQuest()
		{
			// 結果
			GameResult gameresult = new GameResult();
			
			// ノーマルステージ用の結果生成
			gameresult.SetDailyDummyData
			(
				resultReason,
				breakEnemyWaveCount >= 0 ? new DailyQuestClearRankInfo(10, 5, 1, "10波倒した", "5波たおした", "1波たおした", "クリアランクE") :　null,
				remainTime,
				MakeStageInfo(dailyQuestStageID),
				MakeStartUruSkullScore(),
				MakeStageUruSkullScore(),
				actionData.MakePartyInfo(partyID).fighterInfoList,
				MakeTreasureInfoList(),
				MakeDropPrayerInfoList(),
				deadAllEnemies,
				breakEnemyWaveCount
			);

			return gameresult;
		}


		
		// ゲーム結果の生成 ボス用
		public GameResult MakeGameResultBoss()
		{
			// 結果
			GameResult gameresult = new GameResult();

			// ステージ情報
			StageInfo stageInfo = MakeStageInfo(bossQuestStageID);
	
			// パーティ情報
			PartyInfo party = actionData.MakePartyInfo(partyID);

			// ボス敵情報
			EnemyInfo bossEnemyInfo = actionData.MakeEnemyInfo(stageInfo.GetBossInfoFromRank(bossRank).enemyID);
			// Replaces the enemy's HP with startBossHP, so the result starts from the inspector
			// value, and afterBossHP is passed separately as the HP left after the fight.
			bossEnemyInfo.hp = startBossHP;
			
			// ボスゲーム用の結果生成
			gameresult.SetBossDummyData
			(
				resultReason,
				remainTime,
				stageInfo,
				MakeStartUruSkullScore(),
				MakeStageUruSkullScore(),
				party.fighterInfoList,
				MakeTreasureInfoList(),
				MakeDropPrayerInfoList(),
				bossEnemyInfo,
				afterBossHP,
				bossFightCount
			);

			return gameresult;
		}

		// ステージ情報の生成
		StageInfo MakeStageInfo(string stageid)
		{
			// ステージ情報の生成
			StageInfo stageInfo = actionData.MakeStageInfo(stageid);
			// Overwrites the stage's time limit and its S and A rank thresholds with inspector
			// values, so all three quest types are judged on the same timing.
			stageInfo.limitTime = limitTime;
			stageInfo.remainTime1 = remainTime1;
			stageInfo.remainTime2 = remainTime2;

			return stageInfo;
		}
	
		// ステージ開始時のウルスカル情報を生成
		UruSkullScore MakeStartUruSkullScore()
		{
			// The start score is zero for skulls and for all four Uru types, so the whole stage
			// score counts as gained.
			UruSkullScore startUruSkullScore = new UruSkullScore();
			startUruSkullScore.skullScore = 0;
			startUruSkullScore.SetUruScore( MatterType.Sky,0 );
			startUruSkullScore.SetUruScore( MatterType.Wind,0 );
			startUruSkullScore.SetUruScore( MatterType.Fire,0 );
			startUruSkullScore.SetUruScore( MatterType.Water,0 );
			return startUruSkullScore;
		}
		
		// ステージで獲得するスカルを生成
		UruSkullScore MakeStageUruSkullScore()
		{
			// The stage score is a fixed 10 for skulls and for each of Sky, Wind, Fire and Water.
			UruSkullScore stageUruSkullScore = new UruSkullScore();
			stageUruSkullScore.skullScore = 10;
			stageUruSkullScore.SetUruScore( MatterType.Sky,10 );
			stageUruSkullScore.SetUruScore( MatterType.Wind,10 );
			stageUruSkullScore.SetUruScore( MatterType.Fire,10 );
			stageUruSkullScore.SetUruScore( MatterType.Water,10 );
			return stageUruSkullScore;
		}

		// 宝箱個数分の情報リストを生成
		List<TreasureInfo> MakeTreasureInfoList()
		{
			List<TreasureInfo> list = new List<TreasureInfo>();
			// These checks add up, so treasureBoxCount 2 adds treasure1 and treasure2, and 0 gives
			// an empty list.
			if ( treasureBoxCount >= 1 ) { list.Add(treasure1.MakeTreasureInfo(actionData)); }
			if ( treasureBoxCount >= 2 ) { list.Add(treasure2.MakeTreasureInfo(actionData)); }
			if ( treasureBoxCount >= 3 ) { list.Add(treasure3.MakeTreasureInfo(actionData)); }
			return list;
		}
		
		// ドロップ祈り人情報リストを生成
		List<PrayerInfo> MakeDropPrayerInfoList()
		{
			List<PrayerInfo> list = new List<PrayerInfo>();
			// list.Count limits the number of prayers. With dropPrayerCount 1 and both IDs set,
			// only prayerID1 is added. If prayerID1 is empty, prayerID2 is added in its place.
			if( !string.IsNullOrEmpty(prayerID1) && list.Count < dropPrayerCount ) { list.Add(actionData.MakePrayerInfo(prayerID1, -1)); };
			if( !string.IsNullOrEmpty(prayerID2) && list.Count < dropPrayerCount ) { list.Add(actionData.MakePrayerInfo(prayerID2, -1)); };
			return list;
		}

		

		// ステージ終了後の戦士情報リストを生成
		List<FighterInfo> MakeAfterFighterInfoList()
		{
			// Uses its own MakePartyInfo call and marks the first clearFighterCount fighters as
			// having entered the goal. For example, with 3 fighters and a count of 2, the first
			// two get isEnterGoal true and the third keeps its value.
			List<FighterInfo> infoList = actionData.MakePartyInfo(partyID).fighterInfoList;
			List<FighterInfo> endFighterInfoList = new List<FighterInfo>();
			int goalCount = 0;
			foreach(FighterInfo info in infoList)
			{
				// ゴールしている数を制限する
				if ( goalCount < clearFighterCount )
				{
					info.isEnterGoal = true;
					++goalCount;
				}

				endFighterInfoList.Add(info);
			}

			return endFighterInfoList;
		}


		// 限定クエストのアイテムを生成
		public ItemInfo MakeEventItemInfo()
		{			
			// Loads the icon as a file URL under Application.dataPath, not through Resources.Load.
			return new ItemInfo()
			{
				iconResourcePath = string.Format( "file:///{0}/{1}", Application.dataPath, "Resources/ItemIcon/icon_Item_01.png" ),
				name = "美しい花びら",
			};
		}

		// 限定クエストのリワードリストを生成
		public LimitedQuestRewardList MakeLimitedQuestRewardList()
		{
			LimitedQuestRewardList list = new LimitedQuestRewardList();

			// MakePresentInfo runs on all five slots, and null results are skipped. Points stay
			// tied to the slot, not the position: if slot 1 is empty, slot 2 comes first and still
			// carries 20.
			QuestPresentInfo questPresentInfo1 = limitedQuestRewardInfo1.MakePresentInfo(actionData);
			QuestPresentInfo questPresentInfo2 = limitedQuestRewardInfo2.MakePresentInfo(actionData);
			QuestPresentInfo questPresentInfo3 = limitedQuestRewardInfo3.MakePresentInfo(actionData);
			QuestPresentInfo questPresentInfo4 = limitedQuestRewardInfo4.MakePresentInfo(actionData);
			QuestPresentInfo questPresentInfo5 = limitedQuestRewardInfo5.MakePresentInfo(actionData);

			if( questPresentInfo1 != null ) { list.Add(questPresentInfo1, 10); }
			if( questPresentInfo2 != null ) { list.Add(questPresentInfo2, 20); }
			if( questPresentInfo3 != null ) { list.Add(questPresentInfo3, 30); }
			if( questPresentInfo4 != null ) { list.Add(questPresentInfo4, 30); }
			if( questPresentInfo5 != null ) { list.Add(questPresentInfo5, 30); }

			Log.Assert(list.allDataList.Count > 0, "アイテムが無い");
			// first is held inside the list, and count is held so that first plus count never goes
			// past the end. For example, with 3 entries, an index of 5 and a count of 4, first
			// becomes 2 and count becomes 1.
			int first = Util.Clamp( limitedQuestRewardFirstIndex, 0, list.allDataList.Count - 1 );
			int count = Util.Clamp( limitedQuestRewardCount, 0, list.allDataList.Count - first );
			
			list.SetRange( first, count );

			return list;
		}

		// 指定した正の力祈り人のリストを生成
		public List<PrayerInfo> MakeLimitedEventItemPowerPrayerList()
		{
			List<PrayerInfo> list = new List<PrayerInfo>();
			PrayerInfo info;
			
			// Each set ID gives one prayer with the matching eventItemPower, so the list holds 0
			// to 3 entries in ID order.
			if( !string.IsNullOrEmpty(limitedEventItemPowerPrayerID1) )
			{
				info = actionData.MakePrayerInfo(limitedEventItemPowerPrayerID1, -1);
				info.eventItemPower = limitedEventItemPowerValue1;
				list.Add(info);
			}
			
			if( !string.IsNullOrEmpty(limitedEventItemPowerPrayerID2) )
			{
				info = actionData.MakePrayerInfo(limitedEventItemPowerPrayerID2, -1);
				info.eventItemPower = limitedEventItemPowerValue2;
				list.Add(info);
			}

			if( !string.IsNullOrEmpty(limitedEventItemPowerPrayerID3) )
			{
				info = actionData.MakePrayerInfo(limitedEventItemPowerPrayerID3, -1);
				info.eventItemPower = limitedEventItemPowerValue3;
				list.Add(info);
			}

			return list;
		}
	}
	
}
