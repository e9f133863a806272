/*
 * Top-level enemy logic for normal quests. Every 0.1 s it updates the fighter weights and then
 * acts on the result. When the game is over, it clears the spawn beam and retreats. When there is
 * a target, it shows the beam and re-locks only if the target changed. When there is no target, it
 * returns to moving around. The state starts in move-around.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 思考状態
    /// </summary>
    public class ThinkEnemyAIState : EnemyAIState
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
        /// ランダムに動いたり移動したりする
        /// </summary>
        RetreatNormalQuestEnemyAIState retreatNormalQuestState;

        /// <summary>
        /// 思考タイマー
        /// </summary>
        LogicRepeatTimer repeatTimer;

        /// <summary>
        /// 索敵相手を決める(weight)する
        /// </summary>
        EnemyFighterWeight fighterWeight;


        public ThinkEnemyAIState(EnemyAI ai) : base(ai)
        {
            moveAroundState = new MoveAroundEnemyAIState(ai);
            lockOnState = new LockOnFighterAIState(ai);

            retreatNormalQuestState = new RetreatNormalQuestEnemyAIState(ai);

            fighterWeight = new EnemyFighterWeight(ai);
            repeatTimer = new LogicRepeatTimer();

            AddChildNode(moveAroundState);
            AddChildNode(lockOnState);
            AddChildNode(retreatNormalQuestState);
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
                // ゲーム終了なら、移動状態へ遷移
                work.enemyPlug.ClearSpawnBeam();
                // The isActive check keeps retreat from being re-entered on every tick, which
                // would restart its random wait.
                if (retreatNormalQuestState.isActive == false) {
                    retreatNormalQuestState.SetCurrent(null);
                }
                return;
            }

            if(fighterWeight.targetFighter != null) {
                // The beam is requested on every tick that has a target, not only when the target
                // changes.
                work.enemyPlug.InvokeSpawnBeam();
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

    }  // ThinkEnemyAIState
}
