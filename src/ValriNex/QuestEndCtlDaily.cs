/*
 * Decides when a Daily quest ends. All fighters down gives Dead, beating the wave after spawning
 * has finished gives Clear, remaining time reaching zero gives Clear, and a reserved retreat gives
 * Retreat after 5 seconds. Ready subscribes to the logic events and to EnemySpawnCtl's wave-end
 * event, Start starts a remaining-time check every 0.1 seconds, and End reverses all of it; each
 * does nothing for other quest types. Every wave end also records the broken wave count in
 * Logic.status.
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
	public class QuestEndCtlDaily : Ctl
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		///
		public QuestEndCtlDaily()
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
			if(Logic.status.questType != QuestType.Daily)
				return;

			this.waitTimer.Clear();
			this.repeatTimer.Clear();

			Logic.logicEvent.onDamage += OnDamage;
			Logic.logicEvent.onReservedRetreat += OnReserveRetreat;

			// EnemySpawnCtl must already be available from Logic when Ready runs, since its event
			// is hooked here.
			Logic.GetCtl<EnemySpawnCtl>().onWaveEnd += OnEnemySpawnCtlWaveEnd;
		}

		/// <summary>
		/// 開始。
		/// </summary>
		///
		public override void Start()
		{
			if(Logic.status.questType != QuestType.Daily)
				return;

			this.repeatTimer.Start(0.1f, OnRepeatRemainTimeCheck);
		}

		/// <summary>
		/// 終了。
		/// </summary>
		///
		public override void End()
		{
			if(Logic.status.questType != QuestType.Daily)
				return;

			this.repeatTimer.Clear();
			this.waitTimer.Clear();
			this.frameCoroutine.Clear();

			Logic.logicEvent.onDamage -= OnDamage;
			Logic.logicEvent.onReservedRetreat -= OnReserveRetreat;

			Logic.GetCtl<EnemySpawnCtl>().onWaveEnd -= OnEnemySpawnCtlWaveEnd;
		}

		/// <summary>
		/// ダメージ時コールバック。
		/// </summary>
		///
		private void OnDamage(Damage damage)
		{
			if(Logic.status.gameStatusIsGame == false)
				return;

			if(IsAllFighterDead() == false)
				return;

			GameResult gameResult = new GameResult();
			gameResult.SetResult(ResultReason.Dead);
			Logic.status.Result(gameResult);

			// The Dead result is recorded immediately; the result event waits until every fighter
			// reports deadEnd.
			this.frameCoroutine.Start(AllFighterDeadEndCoroutine(() => {
				Logic.logicEvent.InvokeResult();
			} ));
		}

		/// <summary>
		/// 敵スポーンコントローラの１ウェイブ終了時コールバック。
		/// </summary>
		/// <param name="wavenumber">倒したウェーブ番号。</param>
		///
		private void OnEnemySpawnCtlWaveEnd(int wavenumber)
		{
			// The wave number is recorded on every wave end, before checking whether spawning has
			// finished.
			Logic.status.SetBreakEnemyWaveCount(wavenumber);

			// A wave end finishes the quest only once spawnEnd is true. Enemies are then marked
			// all dead, Clear is recorded, and the wave-end event runs the battle cry and then the
			// result event as its continuation.
			if(Logic.GetCtl<EnemySpawnCtl>().spawnEnd == true) {
				// If the game has already ended, a final wave end does nothing, not even raise the
				// wave-end event.
				if(Logic.status.gameStatusIsGame) {
					Logic.status.SetDeadAllEnemies();

					GameResult gameResult = new GameResult();
					gameResult.SetResult(ResultReason.Clear);
					Logic.status.Result(gameResult);

					Logic.logicEvent.InvokeEnemyWaveEnd(wavenumber, () => {
						Logic.logicEvent.InvokeBattleCry(() => {
							Logic.logicEvent.InvokeResult();
						} );
					} );
				}
			}
			else {
				// Earlier waves only raise the wave-end event, with no continuation.
				Logic.logicEvent.InvokeEnemyWaveEnd(wavenumber, null);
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
				// Checked after the delay, so a quest that ended during it keeps its earlier
				// result.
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

			// Time running out counts as Clear here and ends without any wait.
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
				// Fighters set to revive keep the quest going.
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
				// Only deadEnd is tested here; revival flags are not looked at.
				if(currentInfo.Value.deadEnd == false)
					return false;
			}

			return true;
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
