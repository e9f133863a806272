/*
 * Decides when a Boss quest ends and with what GameResult, reacting to damage, a reserved retreat
 * and a remaining-time check every 0.1 seconds. Ready subscribes to the logic events, Start starts
 * the repeating timer, and End stops the timers and coroutine and unsubscribes; each returns at
 * once for other quest types. A result is always recorded with Logic.status.Result first. The
 * result event fires afterwards, and in the damage paths it waits for a frame coroutine to see
 * every fighter's deadEnd, or the boss leave the enemy list.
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
	public class QuestEndCtlBoss : Ctl
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		///
		public QuestEndCtlBoss()
			: base()
		{
			this.waitTimer = new LogicWaitTimer();
			this.frameCoroutine = new FrameCoroutine();
			this.repeatTimer = new LogicRepeatTimer();
		}

		/// <summary>
		/// 準備。
		/// </summary>
		///
		public override void Ready()
		{
			if(Logic.status.questType != QuestType.Boss)
				return;

			this.waitTimer.Clear();
			this.repeatTimer.Clear();

			Logic.logicEvent.onDamage += OnDamage;
			Logic.logicEvent.onReservedRetreat += OnReserveRetreat;
		}

		/// <summary>
		/// 開始。
		/// </summary>
		///
		public override void Start()
		{
			if(Logic.status.questType != QuestType.Boss)
				return;

			this.repeatTimer.Start(0.1f, OnRepeatRemainTimeCheck);
		}

		/// <summary>
		/// 終了。
		/// </summary>
		///
		public override void End()
		{
			if(Logic.status.questType != QuestType.Boss)
				return;

			this.repeatTimer.Clear();
			this.waitTimer.Clear();
			this.frameCoroutine.Clear();

			Logic.logicEvent.onDamage -= OnDamage;
			Logic.logicEvent.onReservedRetreat -= OnReserveRetreat;
		}

		/// <summary>
		/// ダメージ時コールバック。
		/// </summary>
		///
		private void OnDamage(Damage damage)
		{
			if(Logic.status.gameStatusIsGame == false)
				return;

			// Fighter loss is checked before the boss, so if both happen on the same damage the
			// result is Dead.
			if(IsAllFighterDead() == true) {
				GameResult gameResult = new GameResult();
				gameResult.SetResult(ResultReason.Dead);
				Logic.status.Result(gameResult);

				// The result is recorded now, but the result event waits until every fighter has
				// finished its dead end.
				this.frameCoroutine.Start(AllFighterDeadEndCoroutine(() => {
					Logic.logicEvent.InvokeResult();
				} ));
			}
			else if(IsBossAlive() == false) {
				GameResult gameResult = new GameResult();
				gameResult.SetResult(ResultReason.Clear);
				Logic.status.Result(gameResult);

				// After a boss kill, the battle cry runs once the boss is gone from the enemy
				// list, and the result event is its continuation.
				this.frameCoroutine.Start(BossDeadEndCoroutine(() => {
					Logic.logicEvent.InvokeBattleCry(() => {
						Logic.logicEvent.InvokeResult();
					} );
				} ));
			}
		}

		/// <summary>
		/// 撤退予約時コールバック。
		/// </summary>
		///
		private void OnReserveRetreat()
		{
			// アイテムを有効に効果を待つために待ち時間を入れる
			this.waitTimer.Start(5.0f, delegate(int _n) {
				// Checked again after the 5 seconds, so a quest that ended in the meantime gets no
				// Retreat result.
				if(Logic.status.gameStatusIsGame) {
					GameResult gameResult = new GameResult();
					gameResult.SetResult(ResultReason.Retreat);

					Logic.status.Result(gameResult);
					Logic.logicEvent.InvokeResult();
				}
			} );
		}

		/// <summary>
		/// 回数時間残り時間チェック。
		/// </summary>
		///
		private void OnRepeatRemainTimeCheck(int serial)
		{
			if(Logic.status.gameStatusIsGame == false)
				return;

			// Running out of time in a Boss quest records Clear and fires the result event
			// immediately, with no wait.
			if(Logic.status.remainTime <= 0) {
				GameResult gameResult = new GameResult();
				gameResult.SetResult(ResultReason.Clear);
				Logic.status.Result(gameResult);
				Logic.logicEvent.InvokeResult();
			}
		}

		/// <summary>
		/// 全戦士が戦闘不能終了したか？
		/// </summary>
		///
		private bool IsAllFighterDead()
		{
			foreach(KeyValuePair<int, FighterInfo> currentInfo in Logic.status.fighters) {
				// A fighter that is down but set to revive still counts, so its death does not end
				// the quest.
				if(currentInfo.Value.isAlive == true || currentInfo.Value.isRevivalOnDeadEnd == true)
					return false;
			}

			return true;
		}

		/// <summary>
		/// 全戦士が戦闘不能終了処理の終了まで待つコルーチン。
		/// </summary>
		///
		private IEnumerator AllFighterDeadEndCoroutine(System.Action end)
		{
			while(IsAllFighterDeadEnd() == false)
				yield return 0;
			if(end != null)
				end();
		}

		/// <summary>
		/// 全戦士が戦闘不能終了処理を終えたか？
		/// </summary>
		///
		private bool IsAllFighterDeadEnd()
		{
			foreach(KeyValuePair<int, FighterInfo> currentInfo in Logic.status.fighters) {
				// Fighters set to revive also hold the wait open, matching IsAllFighterDead.
				if(currentInfo.Value.deadEnd == false || currentInfo.Value.isRevivalOnDeadEnd == true)
					return false;
			}

			return true;
		}

		/// <summary>
		/// ボスが倒れるまで待つコルーチン。
		/// </summary>
		///
		private IEnumerator BossDeadEndCoroutine(System.Action end)
		{
			// The boss may not be registered yet, so this first waits for activeBossInfo, then
			// waits until enemies no longer contains it.
			while(Logic.status.activeBossInfo == null)
				yield return 0;

			while(Logic.status.enemies.Exists(Logic.status.activeBossInfo) == true)
				yield return 0;

			if(end != null)
				end();
		}

		/// <summary>
		/// ボスが生きているか？
		/// </summary>
		///
		private bool IsBossAlive()
		{
			// With no active boss, the boss counts as alive, so damage before the boss appears
			// cannot clear the quest.
			if(Logic.status.activeBossInfo == null)
				return true;

			return Logic.status.activeBossInfo.isAlive;
		}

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

		/// <summary>
		/// 繰り返しタイマー。
		/// </summary>
		///
		private LogicRepeatTimer repeatTimer;
	}
}
