/*
 * Spawns enemies row by row from the stage's spawn table. Ready loads the table, preloads its
 * enemies and splits the rows into waves; the countdown start spawns the first row, and after each
 * spawn a wait timer set to the next row's interval re-enables spawning. Every enemy add or remove
 * and every timer end re-runs IfNeedSpawnEnemy, which also holds a row back while the field has at
 * least that row's pauseEnemyCount enemies. Removals count down the current wave and report its
 * 1-based number through onWaveEnd when it empties.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace ValriNex
{
    public class EnemySpawnCtl : Ctl
    {
        public System.Action<int> onWaveEnd;
        
        private DefEnemySpawnTable.Row[] spawnTable;

        /// <summary>
        /// インターバル待機ストッパー
        /// </summary>
        private LogicWaitTimer logicWaitTimer;

        /// <summary>
        /// 次に何番めの産出テーブルを生成するか
        /// </summary>
        private int rowIndex;

        /// <summary>
        /// インターバル終了フラグ
        /// </summary>
        private bool endInterval;
		
        /// <summary>
        /// Enemy count per wave, counted down by removals; waveIndex points at the wave currently
        /// counting.
        /// </summary>
        private List<int> waveEnemyCount;
        private int waveIndex;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EnemySpawnCtl()
        {
            this.logicWaitTimer = new LogicWaitTimer();
            this.waveEnemyCount = new List<int>();
        }

        public override void Ready()
        {
            // スポーンテーブルなし
            if (string.IsNullOrEmpty(Logic.status.stageInfo.enemySpawnTableID))
            {
                return;
            }
			Logic.logicEvent.onEnemyAdded += this.OnEnemyAdded;
			Logic.logicEvent.onEnemyRemoved += this.OnEnemyRemoved;
			Logic.logicEvent.onStartRemainTimeCountDown += this.OnStartRemainTimeCountDown;

            spawnTable = DefEnemySpawnTable.ByEnemySpawnTableID(Logic.status.stageInfo.enemySpawnTableID);
			// An empty table still subscribes; the countdown start then skips spawning, and
			// spawnEnd is true at once.
			if (spawnTable.Length <= 0)
			{
				Log.Warning("stageID:{0} enemySpawnTableID:{1} テーブルサイズが0",
				            Logic.status.stageInfo.stageID,
				            Logic.status.stageInfo.enemySpawnTableID);
			}
			foreach(var t in spawnTable)
			{
				Logic.request.EnemyPreLoad(t.enemyID1);
				Logic.request.EnemyPreLoad(t.enemyID2);
				Logic.request.EnemyPreLoad(t.enemyID3);
			}
			
			// A new wave starts at each row after the first whose pauseEnemyCount is above 0.
			// Example: pause values 0,0,3,0,2 give counts 2,2,1.
			waveEnemyCount.Clear();
			int n = 0;
			for(int i = 0; i < spawnTable.Length; i++)
			{
				if (i > 0 && spawnTable[i].pauseEnemyCount > 0)
				{
					waveEnemyCount.Add(n);
					n = 1;
				}
				else
				{
					n++;
				}
			}
			waveEnemyCount.Add(n);
			waveIndex = 0;
        }

        public override void End()
        {
			// Unsubscribes even if Ready returned early; waveEnemyCount and waveIndex are left for
			// Ready to rebuild.
			Logic.logicEvent.onEnemyAdded -= this.OnEnemyAdded;
			Logic.logicEvent.onEnemyRemoved -= this.OnEnemyRemoved;
			Logic.logicEvent.onStartRemainTimeCountDown -= this.OnStartRemainTimeCountDown;
            spawnTable = null;
            logicWaitTimer.Clear();
            rowIndex = 0;
            endInterval = false;
        }
        
        private void OnStartRemainTimeCountDown()
        {
            if (spawnTable == null)
            {
                return;
            }
            if (spawnTable.Length > 0)
            {
                // The first row spawns at once; row 0's interval is never read, since each timer
                // uses the interval of the row after the one just spawned.
                rowIndex = 0;
                endInterval = true;
                this.IfNeedSpawnEnemy();
            }
        }
        
        /// <summary>
		/// 生成が終了したか
        /// </summary>
        public bool spawnEnd
        {
            get
            {
                // プレイ中以外はtrueを返す
                if (!Logic.status.gameStatusIsGame)
                {
                    return true;
                }
                if (spawnTable == null)
                {
                    return true;
                }
                return (rowIndex >= spawnTable.Length);
            }
        }
        
		/// <summary>
		/// 敵が追加された
		/// </summary>
        private void OnEnemyAdded(EnemyInfo enemy)
        {
            this.IfNeedSpawnEnemy();
        }
        
		/// <summary>
		/// 敵が削除された
		/// </summary>
        private void OnEnemyRemoved(EnemyInfo enemy)
        {
			// Every removal counts toward the current wave, whatever spawned the enemy; once all
			// waves are done, removals change nothing here.
			if (waveIndex < waveEnemyCount.Count && waveEnemyCount[waveIndex] > 0)
			{
				waveEnemyCount[waveIndex]--;
				if (waveEnemyCount[waveIndex] == 0)
				{
					if (onWaveEnd != null)
					{
						onWaveEnd(waveIndex + 1);
					}
					waveIndex++;
				}
			}

            this.IfNeedSpawnEnemy();
        }
        
		/// <summary>
		/// テーブル条件を見て、敵を追加
		/// </summary>
        private void IfNeedSpawnEnemy()
        {
            // 生成終了なら処理しない
            if (this.spawnEnd)
            {
                return;
            }

            // インターバル中なら返す
            if (!endInterval)
            {
                return;
            }
                
            // pause 条件がある、かつ 成立しているなら、保留する
            if (spawnTable[rowIndex].pauseEnemyCount > 0 && spawnTable[rowIndex].pauseEnemyCount <= Logic.status.enemies.Count)
            {
                // A held row is retried by the next enemy add or removal.
                return;
            }
                
            // インターバルフラグをオフにする
            endInterval = false;

            // 出現する敵IDを取得
            string id = DefEnemySpawnTable.SelectRandomEnemyIDFromRow(spawnTable[rowIndex]);
            
            // 出現する敵レベルを取得
            int level = spawnTable[rowIndex].enemyLevel;
            
            // rowIndex and endInterval change before AddEnemy, so an onEnemyAdded raised during
            // the add re-enters and returns at the endInterval check.
            rowIndex++;
            
            // 次回の生成があるなら、インターバル分だけ次回の生成を遅延させる
            if (!this.spawnEnd)
            {
                // Uses the interval of the row about to come, which is now at rowIndex.
                logicWaitTimer.Start(spawnTable[rowIndex].interval, OnEndInterval);
            }

			EnemyInfo enemyInfo = Logic.request.AddEnemy(id, level);
			Logic.logicEvent.InvokeNeedSpawnEnemy(enemyInfo);
        }

        /// <summary>
        /// インターバルフラグを有効にして、条件チェック
        /// </summary>
        private void OnEndInterval(int n)
        {
            endInterval = true;
            this.IfNeedSpawnEnemy();
        }
    }
}
