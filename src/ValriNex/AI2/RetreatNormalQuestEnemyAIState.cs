/*
 * Activates the MoveAroundEnemyAIState child after a random delay so the enemy wanders.
 * Deactivation clears the timer so a pending activation can't fire after this state has been left.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// デイリーなしバージョン
    /// ランダムに動いたり移動したりする
    /// </summary>
    public class RetreatNormalQuestEnemyAIState : EnemyAIState
    {
        /// <summary>
        /// ランダムに動いたり移動したりする
        /// </summary>
        MoveAroundEnemyAIState moveAround;

        /// <summary>
        /// 待機時間タイマー
        /// </summary>
        LogicWaitTimer waitTimer;

        public RetreatNormalQuestEnemyAIState(EnemyAI _ai) : base(_ai)
        {

            waitTimer = new LogicWaitTimer();

            // This child is a separate MoveAroundEnemyAIState instance from the one in
            // ThinkEnemyAIState, with its own move loop and timers.
            moveAround = new MoveAroundEnemyAIState(_ai);

            AddChildNode(moveAround);

        }

        #region override

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            // Random.value lies between 0 and 1, so the delay falls between 1 and 3 s; for
            // example, 0.5 gives 2 s.
            waitTimer.Start(Random.value * 2.0f + 1.0f, (_n) => {
                moveAround.SetCurrent(null);
            });
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            // 解放
            waitTimer.Clear();
        }

        #endregion
    }  // RetreatNormalQuestEnemyAIState
}
