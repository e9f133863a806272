/*
 * Decides when a Normal quest ends, based on damage, fighters entering the goal, a reserved
 * retreat and a time-limit damage event. Ready subscribes to those four logic events, and End
 * unsubscribes them and stops the wait timer and coroutine; Start has no work, and every entry
 * returns at once for other quest types. Damage and goal events share one check, which ends the
 * quest once every fighter that is alive or set to revive has entered the goal. It records Clear
 * if anyone reached the goal and Dead otherwise.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;


namespace ValriNex
{
	/// <summary>
	/// ミッション終了コントローラ。
	/// </summary>
	///
	public class QuestEndCtlNormal : Ctl
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		///
		public QuestEndCtlNormal()
			: base()
		{
			this.waitTimer = new LogicWaitTimer();
			this.frameCoroutine = new FrameCoroutine();
		}

		/// <summary>
		/// 準備。
		/// </summary>
		///
		public override void Ready()
		{
			if(Logic.status.questType != QuestType.Normal)
				return;

			this.waitTimer.Clear();

			Logic.logicEvent.onDamage += OnDamage;
			Logic.logicEvent.onReservedRetreat += OnReserveRetreat;
			Logic.logicEvent.onLimitRemainTimeFighterDamage += OnLimitRemainTimeFighterDamage;
			Logic.logicEvent.onEnterGoal += OnEnterGoal;
		}

		/// <summary>
		/// 開始。
		/// </summary>
		///
		public override void Start()
		{
			if(Logic.status.questType != QuestType.Normal)
				return;
		}

		/// <summary>
		/// 終了。
		/// </summary>
		///
		public override void End()
		{
			if(Logic.status.questType != QuestType.Normal)
				return;

			this.waitTimer.Clear();
			this.frameCoroutine.Clear();

			Logic.logicEvent.onDamage -= OnDamage;
			Logic.logicEvent.onReservedRetreat -= OnReserveRetreat;
			Logic.logicEvent.onLimitRemainTimeFighterDamage -= OnLimitRemainTimeFighterDamage;
			Logic.logicEvent.onEnterGoal -= OnEnterGoal;
		}

		/// <summary>
		/// ダメージ時コールバック。
		/// </summary>
		///
		private void OnDamage(Damage damage)
		{
			// Both damage and goal entry run the same end check.
			DamageEnterGoalEndCheck();
		}

		/// <summary>
		/// ゴールへの到達コールバック。
		/// </summary>
		/// <param name="fighter">ファイター情報。</param>
		///
		private void OnEnterGoal(FighterInfo fighter)
		{
			DamageEnterGoalEndCheck();
		}

		/// <summary>
		/// ダメージ＆ゴール到達終了チェック。
		/// </summary>
		///
		private void DamageEnterGoalEndCheck()
		{
			if(Logic.status.gameStatusIsGame == false)
				return;

			// For example, three fighters with one in the goal and two dead without revival pass
			// this check, and since one reached the goal, Clear is recorded.
			if(IsAllFighterDeadOrGoal() == false)
				return;

			GameResult gameResult = new GameResult();
			if(ExistsGoalFighter() == true) {
				gameResult.SetResult(ResultReason.Clear);
			}
			else {
				gameResult.SetResult(ResultReason.Dead);
			}

			Logic.status.Result(gameResult);

			// The result is recorded now; the result event waits until each fighter has either
			// finished its dead end or entered the goal.
			this.frameCoroutine.Start(AllFighterDeadEndOrGoalCoroutine(() => {
				Logic.logicEvent.InvokeResult();
			} ));
		}

		/// <summary>
		/// 撤退予約時コールバック。
		/// </summary>
		///
		private void OnReserveRetreat()
		{
			// アイテムを有効に効果を待つために待ち時間を入れる
			this.waitTimer.Start(5.0f, delegate(int _n) {
				// Checked after the delay, so a quest that ended during it keeps its result.
				if(Logic.status.gameStatusIsGame) {
					GameResult gameResult = new GameResult();
					gameResult.SetResult(ResultReason.Retreat);

					Logic.status.Result(gameResult);
					Logic.logicEvent.InvokeResult();
				}
			} );
		}

		/// <summary>
		/// 戦士残り時間制限ダメージ時コールバック。
		/// </summary>
		///
		private void OnLimitRemainTimeFighterDamage()
		{
			// 実質ゲームオーバー
			if(Logic.status.gameStatusIsGame) {
				// A time-limit hit records TimeOut and fires the result event at once, skipping
				// the goal wait.
				GameResult gameResult = new GameResult();
				gameResult.SetResult(ResultReason.TimeOut);
				Logic.status.Result(gameResult);
				Logic.logicEvent.InvokeResult();
			}
		}
		
		/// <summary>
		/// 全戦士が戦闘不能終了ゴールしているか？
		/// </summary>
		///
		private bool IsAllFighterDeadOrGoal()
		{
			foreach(KeyValuePair<int, FighterInfo> currentInfo in Logic.status.fighters) {
				// Fighters that are down without revival are ignored; only standing or reviving
				// fighters must be in the goal.
				if(currentInfo.Value.isAlive == true || currentInfo.Value.isRevivalOnDeadEnd == true) {
					if(currentInfo.Value.isEnterGoal == false)
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 全戦士が戦闘不能終了ゴールしているまで待つコルーチン。
		/// </summary>
		///
		private IEnumerator AllFighterDeadEndOrGoalCoroutine(System.Action end)
		{
			while(IsAllFighterDeadEndOrGoal() == false)
				yield return 0;

			// ゴール表示とコンティニュー表示の間に間をとる
			if(Logic.status.stageInfo.isTutorial == true) {
				// Tutorial stages add half a second, summed from frame deltas, before the result
				// event.
				float time = 0.5f;
				float nowTime = 0;
				while(nowTime < time) {
					nowTime += UnityEngine.Time.deltaTime;
					yield return 0;
				}
			}

			if(end != null)
				end();
		}

		/// <summary>
		/// 全戦士が戦闘不能終了ゴールしているか？
		/// </summary>
		///
		private bool IsAllFighterDeadEndOrGoal()
		{
			foreach(KeyValuePair<int, FighterInfo> currentInfo in Logic.status.fighters) {
				// A fighter passes when it has finished its dead end or has entered the goal.
				if(currentInfo.Value.deadEnd == false && currentInfo.Value.isEnterGoal == false)
					return false;
			}

			return true;
		}

		/// <summary>
		/// ゴール者がいるか?
		/// </summary>
		///
		private bool ExistsGoalFighter()
		{
			foreach(KeyValuePair<int, FighterInfo> currentInfo in Logic.status.fighters) {
				// A single goal entry is enough to make the ending a Clear.
				if(currentInfo.Value.isEnterGoal == true)
					return true;
			}

			return false;
		}

		/// <summary>
		/// 戦闘終了コントローラ。
		/// </summary>
		///
		private IQuestEnd questEnd;

		/// <summary>
		/// 待ちタイマー。
		/// </summary>
		///
		private LogicWaitTimer waitTimer;

		/// <summary>
		/// フレームコルーチン。
		/// </summary>
		///
		private FrameCoroutine frameCoroutine;
	}
}
