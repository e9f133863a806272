/*
 * Moves a fighter toward its locked-on destructible item and decides when to attack it. Every 0.1
 * s a repeating timer scores each neighborhood way point and picks the best one. If the fighter
 * already stands on that point and its body is close enough to the item, control passes to the
 * sibling attack state. Otherwise a move loop is started toward the point. attackDistanceScaling
 * is shared by the scoring and the attack check. It is reset to 1 on activation, rises by 0.1
 * whenever the best point is not the fighter's own pin, and falls by 0.1 when the fighter is on
 * that point but still out of range.
 */
using Prirerex;
using System.Linq;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 破壊オブジェクトに接近状態
    /// </summary>
    public class ApproachToCrashItemAIState : FighterAIState
    {
        /// <summary>
        /// 攻撃距離の定数
        /// </summary>
        const float AIAttackDistanceMax = 5.0f;
        /// <summary>
        /// 思考タイマー
        /// 一定時間ごとに思考する。
        /// </summary>
        LogicRepeatTimer repeatTimer;

        /// <summary>
        /// 移動ループ
        /// </summary>
        AIMoveLoop moveLoop;

        /// <summary>
        /// attackDistanceMinからattackDistanceMaxまでを
        /// 0-1の割合であらわした値を、定数AIAttackDistanceMaxとかけた結果をattackDistanceScalingとする。
        /// wrkLockOnCrathItemと自分の距離が遠ざかったら、1-0.0まで徐々に引きつつ接近の攻撃が許可される距離範囲を最大まで広げる。
        /// wrkLockOnCrathItemと自分の距離が近づいたら、0.0-1まで徐々に進めつつ接近の攻撃が許可される距離範囲を縮める。
        /// </summary>
        float attackDistanceScaling;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">戦闘AI</param>
        public ApproachToCrashItemAIState(FighterAI ai) : base(ai)
        {
            // Both helpers are built once and reused on every activation; OnDeactive clears them
            // so the next activation starts without a running move or timer.
            moveLoop = new AIMoveLoop(work);
            repeatTimer = new LogicRepeatTimer();
        }

        // ---- IStateNode ----

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            Log.Assert(work.lockOnCrashItemPlug != null);
            // The tick count passed to the callback is ignored, and the timer keeps running until
            // OnDeactive clears it.
            repeatTimer.Start( 0.1f, (n) => { OnRepeatMove(); } );
            // 関連の初期化
            attackDistanceScaling = 1.0f;
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            repeatTimer.Clear();
            moveLoop.Clear();
        }

        // ---- IStateBase ----

        /// <summary>
        /// 思考ループ
        /// </summary>
        void OnRepeatMove()
        {
            // Null means the fighter's pin, the item's way point or the neighborhood is missing;
            // the tick then does nothing and the next tick tries again.
            WayPoint approachPoint = FindApproachPoint();
            if (approachPoint == null) {
                return;
            }
            // 攻撃可能なら攻撃
            if (ToAttack(approachPoint)) {
                // Returning here keeps this tick from also starting a move after control has
                // already moved to the attack state.
                return;
            }

            // When the random value is 0 the retargeting is skipped for this tick, and any move
            // loop already running simply continues.
            if (ActionUtil.RandomRangeInt(0,30) != 0) {
                // 移動開始   移動中でないか、目的地が異なっていたら
                if (!moveLoop.isStarted || moveLoop.targetWayPoint != approachPoint) {
                    moveLoop.Clear();
                    moveLoop.Start(approachPoint);
                }
            }
        }

        /// <summary>
        /// Returns true only after switching to the attack state. When the best point is elsewhere,
        /// the scaling grows, which pushes both scoring bounds outward. When the fighter is on the
        /// point but too far from the item, the scaling shrinks, so later scoring prefers points
        /// nearer the item.
        /// </summary>
        private bool ToAttack(WayPoint target)
        {
            if (target != work.wrkPinWayPoint) {
                attackDistanceScaling = Util.Clamp(attackDistanceScaling + 0.1f, 0.0f, 1.0f);
                return false;
            }
            var _fromPos = fighterPlug.bodyPosition;
            var _toPos = work.lockOnCrashItemPlug.stageItem.bodyPosition;
            float dist = (_fromPos - _toPos).magnitude;
            // The check uses body positions and the unscaled aiAttackDistanceMax, so the scaling
            // only changes which point is chosen, not whether an attack is allowed; a distance
            // exactly equal to the maximum still counts as too far.
            if (work.actionParamInfo.aiAttackDistanceMax <= dist) {
                attackDistanceScaling = Util.Clamp(attackDistanceScaling - 0.1f, 0.0f, 1.0f);
                return false;
            }
            // 仕切りなおし
            this.GetSibling<AttackToCrashItemAIState>(true).SetCurrent(null);
            return true;
        }

        private WayPoint FindApproachPoint()
        {
            WayPoint approachPoint = work.wrkPinWayPoint;
            WayPoint targetPoint = work.lockOnCrashItemWayPoint;
            // The Count check also protects the [0] access when the best point is picked below.
            if (approachPoint == null || targetPoint == null || work.wrkNeighborhood.Count <= 0) {
                return null;
            }
            // 接近値を一旦リセット
            foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
                // Scores restart each tick from a penalty for distance from the fighter's pin; for
                // example, a point 8 units away starts at -2.
                info.approachValue = -info.fromPinDistance*0.25f;
            }

            Vector2 toPos = targetPoint.position;
            float dmin = work.actionParamInfo.aiAttackDistanceMin * attackDistanceScaling;
            // Example: with aiAttackDistanceMin 1, aiAttackDistanceMax 6 and scaling 1, the bounds
            // are dmin 1 and dmax min(6, 5) = 5; at scaling 0.5 they become 0.5 and 2.5.
            float dmax = Mathf.Min(work.actionParamInfo.aiAttackDistanceMax, AIAttackDistanceMax) * attackDistanceScaling;
            foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
                float targetDistance = (info.wayPoint.position - toPos).magnitude;
                if (IsAttackablePoint(targetDistance, info.wayPoint, dmin, dmax)) {
                    info.approachValue += Slope.AttackDistanceSlope2(targetDistance, dmin, dmax, 0.1f, 0.5f) * 3.0f;
                }
                else {
                    // The -10 pushes points that fail the attackable test far below the points
                    // that pass it.
                    info.approachValue -= 10.0f;
                }
            }
            // 最大の近傍を決定
            FigureNeighborhood.Info maxinfo = work.wrkNeighborhood[0];
            foreach(var newInfo in work.wrkNeighborhood) {
                // The comparison is strict, so on a tie the earliest point in neighborhood order
                // wins.
                if (newInfo.approachValue > maxinfo.approachValue) {
                    maxinfo = newInfo;
                }
            }
            return maxinfo.wayPoint;
        }

        /// <summary>
        /// 攻撃形態にあわせて、指定したポイントが攻撃に向いているか調べます
        /// </summary>
        private bool IsAttackablePoint(float dist, WayPoint w, float dmin, float dmax)
        {
            // Sword and Bow share one check. Any other attack type logs an error and counts as not
            // attackable, and this happens once for every neighborhood point on every tick.
            switch (fighterPlug.fighterInfo.actionParamInfo.attackType) {
                case AttackType.Sword:
                case AttackType.Bow:
                    return IsAttackablePointNormal(dist, w, dmin, dmax);
                default:
                    Log.Error("不明なタイプ {0}", fighterPlug.fighterInfo.actionParamInfo.attackType);
                    break;
            }
            return false;
        }
        private bool IsAttackablePointNormal(float dist, WayPoint w, float dmin, float dmax)
        {
            // Only the upper bound dmax is tested here; dmin affects a point only through its
            // slope score. The point must also be ground, and the ground-layer ray from it to the
            // item's way point must hit nothing.
            if ( (dist <= dmax)
                    && ( w.HitFigureWhereType(FigureWhereType.Ground) )
                    && ( !w.Raycast(work.lockOnCrashItemWayPoint, 1 << ActionLayer.actionGroundLayer) ) ) {
                return true;
            }
            return false;
        }


    }  // ApproachToCrashItemAIState

}
