/*
 * Moves an enemy between ground way points inside its spawn move range. A 0.1 s repeat timer
 * checks progress on each tick. On reaching the target, the enemy pauses, the timer stops, and
 * movement restarts after a random 0 to 3 s. If the current target is outside the range or not
 * ground, a new target is chosen; if no move is running, one is started. MoveRestart restarts the
 * timer when needed and picks a random qualifying neighborhood point, falling back to moveRange1's
 * point when no point qualifies.
 */
using Prirerex;
using System.Linq;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// EnemyがWayGroudに沿って移動する状態です。
    /// </summary>
    public class MoveAroundEnemyAIState : EnemyAIState
    {
        /// <summary>
        /// 移動ループ
        /// </summary>
        AIMoveLoop aiMoveLoop;

        /// <summary>
        /// 繰り返しタイマー
        /// </summary>
        LogicRepeatTimer repeatTimer;

        /// <summary>
        /// 休憩
        /// </summary>
        LogicWaitTimer pauseWaitTimer;

        public MoveAroundEnemyAIState(EnemyAI _ai) : base(_ai)
        {
            aiMoveLoop = new AIMoveLoop(work);
            repeatTimer = new LogicRepeatTimer();
            pauseWaitTimer = new LogicWaitTimer();
        }

        #region override

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            repeatTimer.Start(0.1f, OnRepeat);
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            aiMoveLoop.Clear();
            repeatTimer.Clear();
            pauseWaitTimer.Clear();
        }

        #endregion

        /// <summary>
        /// 思考ループ
        /// </summary>
        void OnRepeat(int n)
        {
            if (work.wrkPinWayPoint == null) {
                return;
            }
            // Arrival is detected by the enemy's own pin matching the move target.
            if (work.wrkPinWayPoint == aiMoveLoop.targetWayPoint) {

                // 次の移動ポイントが現在地なら一時停止
                aiMoveLoop.PauseAndClear();
                // The think timer is stopped so that no ticks run during the pause; MoveRestart
                // starts it again when the wait ends.
                repeatTimer.Clear();
                pauseWaitTimer.Clear();
                pauseWaitTimer.Start(ActionUtil.RandomRangeFloat(0, 3.0f), (_n) => {
                    MoveRestart();
                });
            }
            // 次のポイントが移動先範囲外 or 向かう先のポイント自体の種別が異なる なら移動先を再決定
            else if (aiMoveLoop.isStarted) {
                if (!InRangeAndEnableType(aiMoveLoop.targetWayPoint)) {
                    MoveRestart();
                }
            }
            // 次のポイントが存在しないなら移動先決定
            else {
                MoveRestart();
            }
        }

        /// <summary>
        /// 移動再決定
        /// </summary>
        private void MoveRestart()
        {
            // The timer is started only when Count is not positive, which covers resuming after
            // the pause without starting a second timer while one is running.
            if (repeatTimer.Count <= 0) {
                // 思考開始
                repeatTimer.Start(0.1f, OnRepeat);
            }
            WayPoint newPoint = FindNewMoveWayPoint();
            if (newPoint != null) {
                // 移動開始
                aiMoveLoop.Clear();
                aiMoveLoop.Start(newPoint);
            }
        }

        /// <summary>
        /// 移動できる場所をリストアップし、
        /// その中からランダムに次に移動する場所を決めます。
        /// </summary>
        public WayPoint FindNewMoveWayPoint()
        {
            // The query is lazy, so both Count and ElementAt run the range and ground tests over
            // the neighborhood again.
            var candidateList = work.wrkNeighborhood
                                    .Where( _info => {
                                        return InRangeAndEnableType(_info.wayPoint);
                                    });
            int len = candidateList.Count();
            if (len <= 0) {
                // With no qualifying neighbor, the enemy heads for the way point of its first move
                // range.
                return enemyPlug.enemySpawnParam.moveRange1.wayPoint;
            }
            // With a single candidate the call is RandomRangeInt(0, 0).
            int n = ActionUtil.RandomRangeInt(0, len-1);
            var info = candidateList.ElementAt(n);
            Log.Assert(info != null);
            return info.wayPoint;
        }

        /// <summary>
        /// 移動先範囲内であり、かつ
        /// 地上のwayPointか確認
        /// </summary>
        public bool InRangeAndEnableType(WayPoint p)
        {
            // The range test runs first; a point outside the range is rejected without the ground
            // test.
            if (!enemyPlug.enemySpawnParam.InMoveRangePosition(p.position)) {
                return false;
            }
            if (!p.HitFigureWhereType(FigureWhereType.Ground)) {
                return false;
            }
            return true;
        }
    }  // MoveAroundEnemyAIState
}
