/*
 * Chooses which enemy a fighter should target. UpdateState rebuilds a weight for each living enemy
 * whose pin lies in the fighter's neighborhood. Closer enemies score higher, and enemies already
 * locked on by other fighters score lower. It then picks the highest weight, but usually keeps the
 * previous target if that enemy is still a candidate. The weights are also written into the
 * neighborhood infos for display, after those values are reset to 0 on each call.
 */
using Prirerex;
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex.AI2
{
    /// <summary>
    /// 敵の重要度判定
    /// </summary>
    public class FighterEnemyWeight
    {
        /// <summary>
        /// AI作業領域
        /// </summary>
        FighterAIWork work;
        
        /// <summary>
        /// 敵ごとの重要度
        /// </summary>
        Dictionary<EnemyPlug, float> enemyWeight;

        EnemyPlugSet enemyPlugSet;

        /// <summary>
        /// 初期化
        /// </summary>
        public FighterEnemyWeight(FighterAI fighterai)
        {
            work = fighterai.fighterAIWork;
            enemyWeight = new Dictionary<EnemyPlug, float>();
            enemyPlugSet = PlugCtl.Get().enemyPlugSet;
        }

        /// <summary>
        /// 索敵する相手を更新
        /// </summary>
        public void UpdateState()
        {
            // The previous target is saved before it is cleared so that it can be preferred again
            // at the end.
            EnemyPlug lastTargetEnemy = targetEnemy;
            targetEnemy = null;

            enemyWeight.Clear();
            // 近傍の描画情報リセット
            foreach(var info in work.wrkNeighborhood){
                info.enemyWeight = 0;
            }

            // プレイヤー機のpinWayPointは取得できているか
            if (work.wrkPinWayPoint == null) {
                // Returning early leaves targetEnemy null, and every display weight stays at 0.
                return;
            }

            float targettingDistance = work.actionParamInfo.aiTargettingDistance; // プレイヤー機からの距離がこれより大きい敵は重要度が最低です
            // 敵一つ一つの重要度をしらべる
            foreach (EnemyPlug enemy in enemyPlugSet) {
                if (enemy.isAlive == false) {
                    continue;
                }
                // プレイヤー機から見て敵はどことどんな距離にいるか
                WayPoint enemyPin = enemy.enemyAI.work.wrkPinWayPoint;
                if (enemyPin == null) {
                    continue;
                }
                FigureNeighborhood.Info info = work.wrkNeighborhood.GetInfo(enemyPin);
                if (info == null) {
                    continue;
                }
                // 近傍に入っていない場合はスルー
                if(Logic.status.questType == QuestType.Normal && info.fromPinDistance > targettingDistance) {
                    continue;
                }
                // 敵の優先度(近い程高く)を計算
                float enemyWeightNum = (1-Slope.Grade(info.fromPinDistance, 0, targettingDistance))*10.0f;
                // 既に多くの戦闘機にロックオンされている程優先度低く
                enemyWeightNum -= LockedCount(enemy) * 0.25f;
                // 敵の重要度描画用
                enemyWeight[enemy] = enemyWeightNum;
                info.enemyWeight = enemyWeightNum;
            }

            EnemyPlug maxEnemy = null;
            foreach(var e in  enemyWeight){
                // The comparison is strict, so on a tie the enemy enumerated first wins.
                if (maxEnemy == null || e.Value > enemyWeight[maxEnemy]) {
                    maxEnemy = e.Key;
                }
            }

            // 今ロックオンしてる敵がまだ候補にいれば、高い確率で変更しない
            if(lastTargetEnemy != null 
               && enemyWeight.ContainsKey(lastTargetEnemy)
               && ActionUtil.RandomRangeInt(0,10) != 0 ){
                maxEnemy = lastTargetEnemy;
            }
            targetEnemy = maxEnemy;
        }

        /// <summary>
        /// プレイヤーの戦闘機が索敵中の敵
        /// </summary>
        public EnemyPlug targetEnemy{ get; private set; }

        /// <summary>
        /// プレイヤー機以外の戦闘機が指定された敵をロックオンしている数
        /// </summary>
        private int LockedCount(EnemyPlug enemy)
        {
            int ans = 0;
            foreach(FighterPlug f in PlugCtl.Get().fighterPlugSet) {
                // The fighter's own lock-on is skipped, so its current target is not penalized for
                // being its own target.
                if (f == work.fighterPlug) {
                    continue;
                }
                if (f.fighterAI.fighterAIWork.lockOnEnemyPlug == enemy) {
                    ans++;
                }
            }
            return ans;
        }
    }
}
