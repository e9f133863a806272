/*
 * Turns an enemy to face its spawn start point when the state activates, using an AIMoveFacing
 * helper, and clears the helper on deactivation.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// デイリーありバージョン
    /// 進むべき方向を向き
    /// プレイヤーを自由にさせる
    /// </summary>
    public class RetreatDailyQuestEnemyAIState : EnemyAIState
    {
        /// <summary>
        /// 移動する方向を向く状態
        /// </summary>
        AIMoveFacing moveFacing;

        public RetreatDailyQuestEnemyAIState(EnemyAI _ai) : base(_ai)
        {
            moveFacing = new AIMoveFacing(work);
        }

        #region override

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            // The direction is computed once, from the body position at activation to the start
            // point, and is not updated if the enemy moves afterward.
            Facing facingDir = ActionUtil.Vector2ToFacing(
                                 enemyPlug.figure.bodyPosition,
                                 enemyPlug.enemySpawnParam.startStageWayPoint.wayPoint.position,
                                 Facing.L, 0.01f);
            moveFacing.Start(facingDir);
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            moveFacing.Clear();
        }

        #endregion
    }  // RetreatDailyQuestEnemyAIState
}
