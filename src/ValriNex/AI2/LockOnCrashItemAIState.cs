/*
 * Parent state for a locked destructible item, holding the attack, approach and watch children.
 * Activation sends Magic fighters to the watch state and all others to the approach state. After
 * that, approach and attack pass control back and forth through sibling lookups. Deactivation
 * clears lockOnCrashItemPlug, so it must be set again before this state is re-entered, which
 * OnActive asserts.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 破壊オブジェクトをロックオンしている状態
    /// </summary>
    public class LockOnCrashItemAIState : FighterAIState
    {
        /// <summary>
        /// ロックオンしている破壊オブジェクトに対し、攻撃する状態
        /// </summary>
        AttackToCrashItemAIState attackToCrashItem;

        /// <summary>
        /// ロックオンしている破壊オブジェクトに対し接近する状態
        /// </summary>
        ApproachToCrashItemAIState approachToCrashItem;

        /// <summary>
        /// ロックオンしている破壊オブジェクトを見つめ続ける状態
        /// </summary>
        WatchCrashItemAIState watchCrashItem;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">戦闘AI</param>
        public LockOnCrashItemAIState(FighterAI ai) : base(ai)
        {
            attackToCrashItem = new AttackToCrashItemAIState(ai);
            approachToCrashItem = new ApproachToCrashItemAIState(ai);
            watchCrashItem = new WatchCrashItemAIState(ai);

            // Registering all three children here is what lets GetSibling in the approach and
            // attack states find each other.
            AddChildNode(attackToCrashItem);
            AddChildNode(approachToCrashItem);
            AddChildNode(watchCrashItem);
        }

        // ---- IStateNode ----

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            Log.Assert (work.lockOnCrashItemPlug != null);
            // Magic is sent to the watch state because the approach scoring only handles Sword and
            // Bow.
            if (fighterPlug.fighterInfo.actionParamInfo.attackType == AttackType.Magic) {
                watchCrashItem.SetCurrent(null);
            }
            else {
                // 接近ステートを開始
                approachToCrashItem.SetCurrent(null);
            }
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            // ロックオン対象のクリア
            work.lockOnCrashItemPlug = null;
        }

    }  // LockOnCrashItemAIState
}  // namespace ValriNex.AI2
