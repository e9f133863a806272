/*
 * Enemy-side parent state for a locked fighter, holding approach and attack children. It always
 * starts in approach and clears lockOnFighterPlug on deactivation. The think states assign
 * lockOnFighterPlug just before activating this state, which the assert in OnActive checks.
 */
using Prirerex;

namespace ValriNex.AI2
{
    /// <summary>
    /// ロックオンしたプレイヤー機に接近し攻撃する状態
    /// </summary>
    public class LockOnFighterAIState : EnemyAIState
    {
        /// <summary>
        /// ロックオンしている敵に対し、攻撃する状態
        /// </summary>
        AttackToFighterAIState attackToFighter;

        /// <summary>
        /// ロックオンしている敵に対し接近する状態
        /// </summary>
        ApproachToFighterAIState approachToFighter;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">敵AI</param>
        public LockOnFighterAIState(EnemyAI ai) : base(ai)
        {
            attackToFighter = new AttackToFighterAIState(ai);
            approachToFighter = new ApproachToFighterAIState(ai);

            AddChildNode(attackToFighter);
            // Both children must be registered here so they can be made current and found as
            // siblings of each other.
            AddChildNode(approachToFighter);
        }

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            Log.Assert(work.lockOnFighterPlug != null);
            // 接近ステートを開始
            approachToFighter.SetCurrent(null);
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            // ロックオン対象のクリア
            work.lockOnFighterPlug = null;
        }
    }
}
