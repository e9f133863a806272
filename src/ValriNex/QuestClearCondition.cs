/*
 * Turns a GameResult into a clear rank from S to E and into the condition text shown for each
 * rank, with separate rules for Normal, Daily and Boss quests. Every member except Clear and
 * SetGameResult reads gameResult, so SetGameResult must come before any rank or message is read.
 * Condition messages are built on the first request and cached until Clear, which also drops the
 * result. Time-based ranks come from RemainSecondToClearTimeRank, which compares remaining seconds
 * against the stage's two thresholds through IsClearTimeRank and ClearTimeRankToTime.
 */
namespace ValriNex
{
	using System.Collections.Generic;

	/// <summary>
	/// 戦闘クリア条件。
	/// </summary>
	///
	public class QuestClearCondition
	{
		/// <summary>
		/// 戦闘クリア条件メッセージ。
		/// </summary>
		///
		private Dictionary<ClearRank, string> conditionMessage;

		/// <summary>
		/// ゲームリザルト。
		/// </summary>
		private GameResult gameResult;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		///
		public QuestClearCondition()
		{
			this.conditionMessage = new Dictionary<ClearRank, string>();
		}

		/// <summary>
		/// クリア。
		/// </summary>
		///
		public void Clear()
		{
			// Emptying both makes the next GetClearConditionMessage rebuild its text from whatever
			// result is set next.
			this.conditionMessage.Clear();
			this.gameResult = null;
		}

		/// <summary>
		/// ゲームリザルトを設定する。
		/// </summary>
		///
		public void SetGameResult(GameResult r)
		{
			// Setting a new result does not empty the message cache, so call Clear first when
			// reusing this object for another result.
			this.gameResult = r;
		}

		/// <summary>
		/// ランクに対応するクリア条件メッセージを取得。
		/// </summary>
		///
		public string GetClearConditionMessage(ClearRank rank)
		{
			// All six entries are built in one pass on the first call; later calls only look up.
			if(this.conditionMessage.Count == 0) {
				if(this.gameResult.questType == QuestType.Normal) {
					// When isYubaInput is false, the text describes three fighters reaching the
					// goal. Otherwise any goal counts, and C and D get empty text, since clearRank
					// never returns them in that branch.
					if(this.gameResult.stageInfo.isYubaInput == false) {
						// The S and A text embeds remainTime1 and remainTime2, the same thresholds
						// ClearTimeRankToTime uses.
						this.conditionMessage[ClearRank.S] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime1);
						this.conditionMessage[ClearRank.A] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime2);
						this.conditionMessage[ClearRank.B] = "戦士3人がゴールへ到達";
						this.conditionMessage[ClearRank.C] = "戦士2人がゴールへ到達\n　戦士[ff0000]３人[-]がゴールしないと\n　Ｂランク以上はとれません";
						this.conditionMessage[ClearRank.D] = "戦士1人がゴールへ到達";
						this.conditionMessage[ClearRank.E] = "ゴール者なし";
					}
					else {
						this.conditionMessage[ClearRank.S] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime1);
						this.conditionMessage[ClearRank.A] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime2);
						this.conditionMessage[ClearRank.B] = "戦士がゴールへ到達";
						this.conditionMessage[ClearRank.C] = "";
						this.conditionMessage[ClearRank.D] = "";
						this.conditionMessage[ClearRank.E] = "ゴール者なし";
					}
				}
				else if(this.gameResult.questType == QuestType.Daily) {
					// Without dailyQuestClearRankInfo, the Daily text is about defeating every
					// enemy in time. With it, the S, A, B and E text comes straight from that
					// info.
					if(this.gameResult.dailyQuestClearRankInfo == null) {
						this.conditionMessage[ClearRank.S] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime1);
						this.conditionMessage[ClearRank.A] = string.Format("残り時間が{0}秒以上", this.gameResult.stageInfo.remainTime2);
						this.conditionMessage[ClearRank.B] = "すべての敵を撃退";
						this.conditionMessage[ClearRank.C] = "";
						this.conditionMessage[ClearRank.D] = "";
						this.conditionMessage[ClearRank.E] = "敵が残っている";
					}
					else {
						this.conditionMessage[ClearRank.S] = this.gameResult.dailyQuestClearRankInfo.clearRankMessageS;
						this.conditionMessage[ClearRank.A] = this.gameResult.dailyQuestClearRankInfo.clearRankMessageA;
						this.conditionMessage[ClearRank.B] = this.gameResult.dailyQuestClearRankInfo.clearRankMessageB;
						this.conditionMessage[ClearRank.C] = "";
						this.conditionMessage[ClearRank.D] = "";
						this.conditionMessage[ClearRank.E] = this.gameResult.dailyQuestClearRankInfo.clearRankMessageE;
					}
				}
				else if(this.gameResult.questType == QuestType.Boss) {
						// Boss text is fixed and matches the fight-count rule in clearRank.
						this.conditionMessage[ClearRank.S] = "わずか1回の戦闘で撃破";
						this.conditionMessage[ClearRank.A] = "戦闘回数2回以下で撃破";
						this.conditionMessage[ClearRank.B] = "ボスを撃破";
						this.conditionMessage[ClearRank.C] = "";
						this.conditionMessage[ClearRank.D] = "";
						this.conditionMessage[ClearRank.E] = "";
					}
				}
			// For a quest type outside the three branches nothing is cached, so this lookup throws
			// KeyNotFoundException.
			return this.conditionMessage[rank];
		}

		/// <summary>
		/// クリアランク。
		/// </summary>
		///
		public ClearRank clearRank { get {
				// Only the Normal branch with isYubaInput false can produce C or D; every other
				// branch returns S, A, B or E.
				if(this.gameResult.questType == QuestType.Normal) {
					if(this.gameResult.stageInfo.isYubaInput == false) {
						// Exactly three goals unlocks the time-based S, A or B. Two goals gives C,
						// one gives D, and any other count, zero included, gives E.
						int goalFighterCount = this.gameResult.GetGoalFighterCount();
						if(goalFighterCount == 3) {
							switch(RemainSecondToClearTimeRank(this.gameResult.remainTime)) {
							case ClearTimeRank.Long:
								return ValriNex.ClearRank.S;

							case ClearTimeRank.Medium:
								return ValriNex.ClearRank.A;

							case ClearTimeRank.Short:
								return ValriNex.ClearRank.B;

							default:
								Prirerex.Log.Error("不明なタイプ rank:{0}", RemainSecondToClearTimeRank(this.gameResult.remainTime));
								return ValriNex.ClearRank.E;
							}
						}
						else if(goalFighterCount == 2) {
							return ValriNex.ClearRank.C;
						}
						else if(goalFighterCount == 1) {
							return ValriNex.ClearRank.D;
						}
						else {
							return ValriNex.ClearRank.E;
						}
					}
					else {
						// With isYubaInput set, one goal or more is enough to reach the time-based
						// ranks.
						int goalFighterCount = this.gameResult.GetGoalFighterCount();
						if(goalFighterCount >= 1) {
							switch(RemainSecondToClearTimeRank(this.gameResult.remainTime)) {
							case ClearTimeRank.Long:
								return ValriNex.ClearRank.S;

							case ClearTimeRank.Medium:
								return ValriNex.ClearRank.A;

							case ClearTimeRank.Short:
								return ValriNex.ClearRank.B;

							default:
								Prirerex.Log.Error("不明なタイプ rank:{0}", RemainSecondToClearTimeRank(this.gameResult.remainTime));
								return ValriNex.ClearRank.E;
							}
						}
						else {
							return ValriNex.ClearRank.E;
						}
					}
				}
				else if(this.gameResult.questType == QuestType.Daily) {
					if(this.gameResult.dailyQuestClearRankInfo == null) {
						// Without rank info, a Daily clear needs every enemy dead and is then
						// ranked by remaining time.
						if(this.gameResult.deadAllEnemies == true) {
							switch(RemainSecondToClearTimeRank(this.gameResult.remainTime)) {
							case ClearTimeRank.Long:
								return ValriNex.ClearRank.S;

							case ClearTimeRank.Medium:
								return ValriNex.ClearRank.A;

							case ClearTimeRank.Short:
								return ValriNex.ClearRank.B;

							default:
								Prirerex.Log.Error("不明なタイプ rank:{0}", RemainSecondToClearTimeRank(this.gameResult.remainTime));
								return ValriNex.ClearRank.E;
							}
						}
						else {
							return ValriNex.ClearRank.E;
						}
					}
					else {
						// Thresholds are tested from S downward, so the highest one met wins. For
						// example, with waveCountS 5, waveCountA 3 and waveCountB 1, breaking 4
						// waves gives A and breaking 0 gives E.
						if(this.gameResult.breakEnemyWaveCount >= this.gameResult.dailyQuestClearRankInfo.waveCountS) {
							return ValriNex.ClearRank.S;
						}
						else if(this.gameResult.breakEnemyWaveCount >= this.gameResult.dailyQuestClearRankInfo.waveCountA) {
							return ValriNex.ClearRank.A;
						}
						else if(this.gameResult.breakEnemyWaveCount >= this.gameResult.dailyQuestClearRankInfo.waveCountB) {
							return ValriNex.ClearRank.B;
						}
						else {
							return ValriNex.ClearRank.E;
						}
					}
				}
				else if(this.gameResult.questType == QuestType.Boss) {
					// The boss counts as beaten when afterBossHP is 0 or below. One fight gives S,
					// two give A, and any other count gives B, including a count the assert has
					// flagged.
					if(this.gameResult.afterBossHP <= 0) {
						Prirerex.Log.Assert(this.gameResult.bossFightCount > 0, "ボスとの戦闘回数がおかしい bossFightCount:{0}", this.gameResult.bossFightCount);
						switch(this.gameResult.bossFightCount) {
						case 1:
							return ValriNex.ClearRank.S;

						case 2:
							return ValriNex.ClearRank.A;

						default:
							return ValriNex.ClearRank.B;
						}
					}
					else {
						return ValriNex.ClearRank.E;
					}
				}
				else {
					Prirerex.Log.Error("不明なタイプ questType:{0}", this.gameResult.questType);
					return ValriNex.ClearRank.E;
				}
			} }

		/// <summary>
		/// 残り秒数をクリア表示ランクに変換。
		/// </summary>
		/// <param name="remainsec">残り秒数。</param>
		/// <returns>クリア表示ランク。</returns>
		///
		public ClearRank RemainSecondToClearRankToView(int remainsec)
		{
			// Caps the displayed rank by the time rank of remainsec: an earned S shows as S, A or
			// B, an earned A shows as A or B, and other ranks pass through. For example, with
			// remainTime1 60 and remainTime2 30, an earned S at remainsec 45 shows as A.
			ClearRank clearRank = this.clearRank;
			ClearTimeRank clearTimeRank = RemainSecondToClearTimeRank(remainsec);

			if(clearRank == ValriNex.ClearRank.S) {
				switch(clearTimeRank) {
				case ClearTimeRank.Long:
					return ValriNex.ClearRank.S;

				case ClearTimeRank.Medium:
					return ValriNex.ClearRank.A;

				case ClearTimeRank.Short:
					return ValriNex.ClearRank.B;

				default:
					Prirerex.Log.Error();
					return ValriNex.ClearRank.None;
				}
			}
			else if(clearRank == ValriNex.ClearRank.A) {
				switch(clearTimeRank) {
				case ClearTimeRank.Medium:
				case ClearTimeRank.Long:
					return ValriNex.ClearRank.A;

				case ClearTimeRank.Short:
					return ValriNex.ClearRank.B;

				default:
					Prirerex.Log.Error();
					return ValriNex.ClearRank.None;
				}
			}
			else {
				return clearRank;
			}
		}

		/// <summary>
		/// 指標1(0:gold 1:silver 2:bronze)をクリア表示ランクに変換。
		/// </summary>
		/// <param name="index">指標1(0:gold 1:silver 2:bronze)。</param>
		/// <returns>クリア表示ランク。</returns>
		///
		public ClearRank IndexToClearRankToView(int index)
		{
			// Caps the displayed rank by an index instead of seconds. For an earned S, index 2 or
			// more shows S, 1 shows A and anything lower shows B; for an earned A, index 1 or more
			// shows A and lower shows B.
			ClearRank clearRank = this.clearRank;

			if(clearRank == ValriNex.ClearRank.S) {
				if(index >= 2)
					return ValriNex.ClearRank.S;
				if(index >= 1)
					return ValriNex.ClearRank.A;
				return ValriNex.ClearRank.B;
			}
			else if(clearRank == ValriNex.ClearRank.A) {
				if(index >= 1)
					return ValriNex.ClearRank.A;
				return ValriNex.ClearRank.B;
			}
			else {
				return clearRank;
			}
		}

		/// <summary>
		/// クリアランクを残り時間(秒)を使用して算出するかどうか。
		/// クエスト中の全ての敵の撃破にかかる時間などは時間で計測
		/// ボス撃破に何回ターンがかかるかなどは残り時間を使用していない
		/// </summary>
		public bool clearRankDependRemainTime { get {
				// Returns false for exactly the clearRank branches that rank by fight count or
				// wave count, so callers can tell whether remaining time affects the rank.
				if(this.gameResult.questType == QuestType.Boss || (this.gameResult.questType == QuestType.Daily && this.gameResult.dailyQuestClearRankInfo != null)) {
					return false;
				}
				else {
					return true;
				}
			} }

		/// <summary>
		/// クリア時間ランク。
		/// </summary>
		/// <param name="remainsec">残り秒数。</param>
		///
		public ClearTimeRank RemainSecondToClearTimeRank(int remainsec)
		{
			// Thresholds are checked from the longest down, so the first one met wins. With
			// remainTime1 60 and remainTime2 30, 75 gives Long, 45 gives Medium and 0 gives Short;
			// a negative value meets none, logs an error and is treated as Long.
			if(IsClearTimeRank(ClearTimeRank.Long, remainsec))
				return ClearTimeRank.Long;
			if(IsClearTimeRank(ClearTimeRank.Medium, remainsec))
				return ClearTimeRank.Medium;
			if(IsClearTimeRank(ClearTimeRank.Short, remainsec))
				return ClearTimeRank.Short;

			Prirerex.Log.Error("remain:{0}", remainsec);
			return ClearTimeRank.Long;
		}

		/// <summary>
		/// 指定のクリア時間ランクか判定。
		/// </summary>
		/// <param name="rank">クリア時間ランク。</param>
		/// <param name="remainsec">残り時間(秒)。</param>
		///
		public bool IsClearTimeRank(ClearTimeRank rank, int remainsec)
		{
			// A rank is met when the remaining seconds are at least its threshold, so equality
			// counts: 30 seconds left meets a threshold of 30.
			int time = ClearTimeRankToTime(rank);
			return (time <= remainsec);
		}

		/// <summary>
		/// クリア時間ランクを時間に変換。
		/// </summary>
		/// <param name="rank">クリア時間ランク。</param>
		/// <returns><c>rank</c>に対応する時間。</returns>
		///
		public int ClearTimeRankToTime(ClearTimeRank rank)
		{
			switch(rank) {
			case ValriNex.ClearTimeRank.Long:
				return this.gameResult.stageInfo.remainTime1;
			case ValriNex.ClearTimeRank.Medium:
				return this.gameResult.stageInfo.remainTime2;
			case ValriNex.ClearTimeRank.Short:
				// Short has a threshold of 0, so any non-negative remaining time meets it.
				return 0;
			default:
				Prirerex.Log.Error("rank:{0}", rank);
				return 0;
			}
		}
	}
}
