/*
 * Daily quest version of the enemy logic. Every 0.1 s it updates the fighter weights and then acts
 * on the result. When the game is over, it turns the enemy toward its start point instead of
 * wandering, and it never touches the spawn beam. It also stops kneeling once the body leaves the
 * spawn move range. Lock-on and move-around switching work as in the normal version, and the state
 * starts in move-around.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// Daily版
    /// 思考状態
    /// </summary>
    public class ThinkEnemyDailyQuestAIState : EnemyAIState
    {
        /// <summary>
        /// 移動する状態
        /// </summary>
        MoveAroundEnemyAIState moveAroundState;

        /// <summary>
        /// Enemyがロックオン(プレイヤーを索敵)する状態
        /// </summary>
        LockOnFighterAIState lockOnState;

        /// <summary>
        /// 進むべき方向を向き
        /// プレイヤーを自由にさせる
        /// </summary>
        RetreatDailyQuestEnemyAIState retreatDailyQuestState;

        /// <summary>
        /// 思考タイマー
        /// </summary>
        LogicRepeatTimer repeatTimer;

        /// <summary>
        /// 索敵相手を決める(weight)する
        /// </summary>
        EnemyFighterDailyQuestWeight fighterWeight;



        public ThinkEnemyDailyQuestAIState(EnemyAI ai) : base(ai)
        {
            moveAroundState = new MoveAroundEnemyAIState(ai);
            lockOnState = new LockOnFighterAIState(ai);

            retreatDailyQuestState = new RetreatDailyQuestEnemyAIState(ai);

            fighterWeight = new EnemyFighterDailyQuestWeight(ai);

            repeatTimer = new LogicRepeatTimer();
            AddChildNode(moveAroundState);
            AddChildNode(lockOnState);
            AddChildNode(retreatDailyQuestState);
        }

        #region override

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            repeatTimer.Start(0.1f, (_n) => { OnRepeatThink(); });
            moveAroundState.SetCurrent(null);
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            // 解放
            repeatTimer.Clear();
        }

        #endregion

        /// <summary>
        /// 思考ループ
        /// </summary>
        private void OnRepeatThink()
        {
            // プレイヤーが何処にいるか考える
            fighterWeight.UpdateState();
            if (!Logic.status.gameStatusIsGame) {
                // ゲーム終了なら、定位置に戻るように向きを変えさせる。
                if (retreatDailyQuestState.isActive == false) {
                    retreatDailyQuestState.SetCurrent(null);
                }
                return;
            }

            // Kneeling is kept only inside the spawn move range; outside it the flag is turned off
            // on the next tick.
            if (work.figure.kneeling && !enemyPlug.enemySpawnParam.InMoveRangePosition(work.figure.bodyPosition)) {
                work.figure.kneeling = false;
            }

            if (fighterWeight.targetFighter != null) {
                if (fighterWeight.targetFighter != work.lockOnFighterPlug) {
                    // ロックオン対象が変わったら、ロックオン状態へ遷移
                    this.SetCurrent(null);
                    work.lockOnFighterPlug = fighterWeight.targetFighter;
                    lockOnState.SetCurrent(null);
                }
            }
            else if (moveAroundState.isActive == false) {
                // 誰にもロックオンしておらず、移動状態でもなかったら、移動状態へ遷移
                moveAroundState.SetCurrent(null);
            }
        }

    }  // ThinkEnemyDailyQuestAIState

}
