/*
 * Holds the state of one quest run: the stage, the starting party, the boss copies, the field
 * collections (fighters, enemies, bullets, magic, urus, crash items), the score and the countdown
 * clock. Callers move it through Ready, Start and Result. Asserts check that Start follows Ready
 * and Result follows Start, and Clear returns the state to None. Times read from Logic.logicTime
 * become remaining time and progress time, and both freeze once a result is recorded. Drop prayers
 * are pulled in order from the stage's candidate list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex
{
	// ロジックの状態を保持するクラス
	public class LogicStatus
	{
		#region プロパティ
		public StageInfo stageInfo{ get; private set; }
		public PartyInfo startPartyInfo{ get; private set; }
		public FieldFighters fighters{ get; private set; }
		public EnemyInfo activeBossInfo{ get; private set; }
		public EnemyInfo startBossInfo{ get; private set; }
		public int bossFightCount{ get; private set; }
		public float prayerDropRate{ get; private set; }
		public PrayerInfo shiftPrayer{ get; private set; }
		public FieldEnemies enemies{ get; private set; }
		public FieldBullets bullets{ get; private set; }
		public FieldMagicks magicks{ get; private set; }
		public FieldUrus urus{ get; private set; }
		public FieldCrashItems crashItems{ get; private set; }
		public StageScore stageScore{ get; private set; }
		public GameStatus gameStatus{ get; private set; }
		public GameResult gameResult{ get; private set; }
		/// <summary>
		/// Falls back to QuestType.None when no stage is loaded, as after construction or Clear.
		/// </summary>
		public QuestType questType{get{ if( stageInfo == null ) return QuestType.None; return stageInfo.questType;}}
		public List<string> startSkitScripts{ get; private set; } // ゴールまで順にこなしていくスキット
		public bool retreatReserved{ get; set; } // 逃げ帰った
		#endregion

		/// <summary>
		/// Creates the field collections once; Ready and Clear only empty them, so the same
		/// instances are reused across runs.
		/// </summary>
		public LogicStatus()
		{
			nextPrayerIndex = 0;

			enemies       = new FieldEnemies();
			fighters      = new FieldFighters();
			bullets       = new FieldBullets();
			urus          = new FieldUrus();
			stageScore    = new StageScore();
			crashItems    = new FieldCrashItems();
			magicks       = new FieldMagicks();
			gameStatus    = GameStatus.None;
			mEnableTimeCountDown = false;
			countDownStartTimeForRemainSecond = 0.0f;
			countDownStartTime = 0.0f;
			resultTime  = 0.0f;
			stageInfo   = null;
			dailyQuestClearRankInfo = null;
		}
		
		/// <summary>
		/// Resets per-run counters and collections, then stores new objects built from the stage,
		/// party, start score and boss info. A Boss quest must arrive with bossfightcount above
		/// zero or the assert fires, and a null skit list becomes an empty one.
		/// </summary>
		public void Ready( StageInfo stage, PartyInfo party, int bossfightcount, float prayerdroprate, UruSkullScore startscore, List<string> startskitscripts, DailyQuestClearRankInfo dailyquestinfo )
		{
			retreatReserved = false;
			nextPrayerIndex = 0;
			countDownStartTimeForRemainSecond = 0.0f;
			mEnableTimeCountDown = false;
			// Runs before the party is copied, so the raised HP reaches both the field fighters
			// and startPartyInfo; it changes the caller's own FighterInfo objects.
			FighterHPLargeForDebug( party );
			enemies.Clear();
			fighters.Clear();
			urus.Clear();
			stageScore.Clear();
			crashItems.Clear();
			magicks.Clear();
			fighters.AddFromList( new PartyInfo(party).fighterInfoList );
			stageInfo = new StageInfo(stage);
			startPartyInfo = new PartyInfo(party);
			startUruSkullScore = new UruSkullScore( startscore );
			// ボスを倒すクエスト
			if( stageInfo.useBossInfo != null )
				 startBossInfo = new EnemyInfo( stageInfo.useBossInfo );
			else startBossInfo = null;
			gameStatus = GameStatus.Ready;
			countDownStartTime = 0.0f;
			prayerDropRate = prayerdroprate;
			bossFightCount = bossfightcount;
			Prirerex.Log.Assert( stage.questType != QuestType.Boss || bossFightCount > 0, "ボスとの対戦回数が異常 bossFightCount:{0}", bossFightCount );
			resultTime = 0.0f;
			startSkitScripts = startskitscripts != null ? startskitscripts : new List<string>();
			dailyQuestClearRankInfo = dailyquestinfo;
			// The shift prayer is drawn at random from all prayer infos of the starting party;
			// with none it stays null.
			if( startPartyInfo.allPrayerInfoCount > 0 )
			{
				int index = ActionUtil.RandomRangeInt( 0, (startPartyInfo.allPrayerInfoCount-1) );
				// 祈られるのはシフト前の祈り人【重要】
				shiftPrayer = new PrayerInfo( startPartyInfo.AllPrayerInfoAt(index) );
			}
			else shiftPrayer = null;
		}
		
		public void Start()
		{
			Prirerex.Log.Assert( gameStatus == GameStatus.Ready, "gameStatus:{0}", gameStatus );
			gameStatus = GameStatus.Game;
		}
		
		/// <summary>
		/// Returns to None and empties collections and run values; unlike Ready it sets stageInfo
		/// to null, so remainTime reads 0 and questType reads None afterwards.
		/// </summary>
		public void Clear()
		{
			deadAllEnemies = false;
			breakEnemyWaveCount = 0;
			nextPrayerIndex = 0;
			mEnableTimeCountDown = false; // カウントダウン止める
			enemies.Clear();
			fighters.Clear();
			urus.Clear();
			stageScore.Clear();
			crashItems.Clear();
			magicks.Clear();
			gameStatus = GameStatus.None;
			countDownStartTimeForRemainSecond = 0.0f;
			gameResult = null;
			stageInfo  = null;
			startUruSkullScore = null;
			countDownStartTime = 0.0f;
			resultTime  = 0.0f;
			prayerDropRate = 0.0f;
			dailyQuestClearRankInfo = null;
			startSkitScripts = new List<string>();
		}
		
		public void Result( GameResult result )
		{
			Prirerex.Log.Assert( gameStatus == GameStatus.Game, "gameStatus:{0}", gameStatus );
			gameResult = result;
			// Must run before gameStatus becomes Result, because in that state remainTime returns
			// resultRemainTime and would give the old value instead of the live one.
			resultRemainTime = remainTime; // 結果を出した当時は残り時間を止める
			resultTime = Logic.logicTime.time;
			gameStatus = GameStatus.Result;
		}

		public UruSkullScore startUruSkullScore{ get; private set; } // 初期ウル髑髏点
		public void SetActiveBossInfo( EnemyInfo enemyinfo ){activeBossInfo = enemyinfo;}
		/// <summary>
		/// Marks now as the start of both clocks; before this, remainTime reports the full limit
		/// and progressTime reports 0.
		/// </summary>
		public void StartRemainTimeCountDown()
		{
			countDownStartTime = Logic.logicTime.time;
			countDownStartTimeForRemainSecond = Logic.logicTime.time;
			mEnableTimeCountDown = true;
		}
		public bool gameStatusIsGame{get{ return gameStatus == GameStatus.Game;}}
		public void SetDeadAllEnemies(){deadAllEnemies = true;} // 全滅した
		public void SetBreakEnemyWaveCount( int n ){breakEnemyWaveCount = n;} // 敵ウェーブを破った数をセット
		public DailyQuestClearRankInfo dailyQuestClearRankInfo{ get; private set; } // デイリークエスト攻略ランク情報

		public bool deadAllEnemies{ get; private set; } // 敵が全滅しているか
		public int breakEnemyWaveCount{ get; private set; } // 敵ウェーブを破った回数

		// 残り時間
		public float remainTime
		{
			// Example: limitTime 60, countdown started at logic time 10, now 25: 60 - 25 + 10 = 45
			// seconds left. The result is clamped so it never drops below 0.
			get
			{
				if( stageInfo == null ) return 0.0f;
				if( gameStatus == GameStatus.Result ) return resultRemainTime;
				if( mEnableTimeCountDown == false ) return stageInfo.limitTime;
				float remain = stageInfo.limitTime - Logic.logicTime.time + countDownStartTimeForRemainSecond;
				return System.Math.Max( remain, 0.0f );
			}
		}
		public float remainTimeOverTime
		{
			get
			{
				// Seconds past the possibly extended limit: limit 60 started at 10 and now 75
				// gives 75 - 70 = 5, and it stays 0 while time remains.
				float remain = Logic.logicTime.time - ( stageInfo.limitTime + countDownStartTimeForRemainSecond );
				return System.Math.Max( remain, 0.0f );
			}
		}
		/// <summary>
		/// Only Normal quests get the death wind, once remaining time is at or below the stage's
		/// deathWindRemainTime.
		/// </summary>
		public bool enableDeathWind{get{return ( stageInfo.questType == QuestType.Normal && ( remainTime <= stageInfo.deathWindRemainTime ));}} // 死の風が吹くか
		/// <summary>
		/// Counts from StartRemainTimeCountDown; in Result it is frozen at resultTime minus that
		/// start, and before the countdown it is 0.
		/// </summary>
		public float progressTime{get{ if( gameStatus == GameStatus.Result ) return resultTime - countDownStartTime; if( mEnableTimeCountDown == false ) return 0.0f; return Logic.logicTime.time - countDownStartTime;}}
		/// <summary>
		/// Treated as paused in Result, before the countdown starts, or while logic time itself is
		/// paused.
		/// </summary>
		public bool isPauseProgressTime{get{ return gameStatus == GameStatus.Result || mEnableTimeCountDown == false || Logic.logicTime.isPause; }}
		/// <summary>
		/// Moves the offset so remainTime becomes the current remainder plus second. With 45 left,
		/// second 10, limit 60 and now 25, the offset is 45 + 10 - 60 + 25 = 20, and remainTime
		/// becomes 60 - 25 + 20 = 55.
		/// </summary>
		public void AddRemainSecond( float second ) // 残り追加
		{
			Prirerex.Log.Assert( Logic.logicTime.isStart, "logicTimeは動作してない" );
			// 値を入れることで残り時間延長する。。
			countDownStartTimeForRemainSecond = remainTime + second - stageInfo.limitTime + Logic.logicTime.time;
		}
		/// <summary>
		/// Hands out the stage's prayer candidates in list order, each as a new PrayerInfo with its
		/// drop lot drawn at prayerDropRate. Once the list is used up it logs a warning and returns
		/// a default PrayerInfo without moving the index.
		/// </summary>
		public PrayerInfo PullDropPrayerInfo()
		{
			if( stageInfo.prayerCandidateList.Count <= nextPrayerIndex )
			{
				Prirerex.Log.Warning( "祈り人候補リスト不足 stageInfo.prayerCandidateList.Count:{0} nextPrayerIndex:{1}", stageInfo.prayerCandidateList.Count, nextPrayerIndex );
				return new PrayerInfo();
			}
			PrayerInfo prayer = new PrayerInfo( stageInfo.prayerCandidateList[nextPrayerIndex] );
			prayer.LotDropPrayer( prayerDropRate );
			nextPrayerIndex ++;
			return prayer;
		}
		/// <summary>
		/// Counts field fighters whose isEnterGoal is set; 0 when none are.
		/// </summary>
		public int GetGoalFighterCount()
		{
			int count  = 0;
			foreach( KeyValuePair<int,FighterInfo> kv in fighters )
				if( kv.Value.isEnterGoal ) ++count;
			return count;
		}
		/// <summary>
		/// Only when the debug option fighterHPLarge is on: sets each party fighter's max HP to
		/// 100000 and fills HP to it.
		/// </summary>
		void FighterHPLargeForDebug( PartyInfo party )
		{
			if( Service.serviceDebugOption.fighterHPLarge == false ) return;
			foreach( FighterInfo fighterInfo in party.fighterInfoList )
			{
				fighterInfo.maxHP = 100000;
				fighterInfo.hp    = fighterInfo.maxHP;
			}
		}
		
		/// <summary>
		/// Gates the live countdown; set by StartRemainTimeCountDown and cleared by Ready and
		/// Clear.
		/// </summary>
		bool mEnableTimeCountDown;
		/// <summary>
		/// Base of remainTime; AddRemainSecond shifts it, while countDownStartTime stays fixed.
		/// </summary>
		float countDownStartTimeForRemainSecond;
		/// <summary>
		/// Logic time at which the countdown began; the base of progressTime.
		/// </summary>
		float countDownStartTime;
		/// <summary>
		/// Remaining time captured by Result and returned from then on.
		/// </summary>
		float resultRemainTime;
		float resultTime;
		/// <summary>
		/// Index in stageInfo.prayerCandidateList of the next prayer PullDropPrayerInfo returns.
		/// </summary>
		int nextPrayerIndex;
	}
}
