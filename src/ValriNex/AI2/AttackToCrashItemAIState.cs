/*
 * Carries out one attack on the locked destructible item, then hands control back to the approach
 * state. OnActive fills a JobLinear with one of two things. It queues a 0.05 s wait when the
 * fighter can't attack, the item is no longer active or the attack request returns null. Otherwise
 * it starts the attack and queues a repeat job that polls until the figure leaves its Attack
 * action state. When the list finishes, the end callback activates the sibling
 * ApproachToCrashItemAIState, so the two states alternate.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 破壊オブジェクトを攻撃する
    /// </summary>
    public class AttackToCrashItemAIState : FighterAIState
    {
        /// <summary>
        /// AttackStateで行う連続アクションを順番に実行
        /// <see cref="StateNode"/>と違って<see cref="JobLinear"/>は順序を定めたイベントの線形リストで
        /// 逐次的に処理が行われます。<see cref="JobLinear"/>を使用する場合は、
        /// 通常<see cref="StateNode"/>のステップやステート構造ではない
        /// フラットで単純な逐次処理の場合です。
        /// </summary>
        JobLinear jobLinear;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">戦闘AI</param>
        public AttackToCrashItemAIState(FighterAI ai) : base(ai)
        {
            // A single job list serves every activation; it is cleared on both activation and
            // deactivation so jobs or callbacks from an earlier run can't fire.
            jobLinear = new JobLinear();
        }


        // ---- IStateNode ----

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            Log.Assert(work.lockOnCrashItemPlug != null);
            jobLinear.Clear();
            switch (fighterPlug.fighterInfo.actionParamInfo.attackType) {
                case AttackType.Sword:
                case AttackType.Bow:
                    AttackAndWait();
                    break;
                default:
                    Log.Error("type:{0}", fighterPlug.fighterInfo.actionParamInfo.attackType);
                    // For an unsupported attack type this returns before the end callback is set
                    // and before Start, so the state stays current and does nothing until a parent
                    // switches away.
                    return;
            }

            jobLinear.endCallback = () => {
                // 接近ステートへ遷移
                this.GetSibling<ApproachToCrashItemAIState>(true).SetCurrent(null);
            };

            // 前段処理開始
            jobLinear.Start();
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        /// <summary>
        /// Every failure path still queues a short wait rather than returning with an empty list,
        /// so the list ends, the approach state runs again and the attempt is retried.
        /// </summary>
        private void AttackAndWait()
        {
            // 攻撃実行
            if (!work.figure.attackExecutable) {           // アタックが実行可能かどうかを確認する。
                jobLinear.Add(new JobLogicWaitSecond(0.05f));
                return;
            }

            if (!work.lockOnCrashItemPlug.isActive) {   // ロックオンしている破壊オブジェクトがすでにない場合
                jobLinear.Add(new JobLogicWaitSecond(0.05f));
                return;
            }
            // 攻撃の開始処理
            AttackInfo attackInfo = Logic.request.StartFighterAttack(fighterPlug.fighterInfo);
            if (attackInfo == null) {      // 攻撃できない場合
                jobLinear.Add(new JobLogicWaitSecond(0.05f));
                return;
            }

            // 攻撃のアクションを作成
            AttackActionInfo actinfo = new AttackActionInfo();
            // The item's concrete type selects which setup method fills in the action; the as
            // casts give null for any other type.
            if (work.lockOnCrashItemPlug.crashItem as SkullTower != null) {
                actinfo.SetAttackSkullTower(fighterPlug.figure, attackInfo, work.lockOnCrashItemPlug.crashItem as SkullTower);
            }
            else if (work.lockOnCrashItemPlug.crashItem as Rock != null) {
                actinfo.SetAttackRock(fighterPlug.figure, attackInfo, work.lockOnCrashItemPlug.crashItem as Rock);
            }
            else {
                Log.Error();
            }

            work.figure.Attack(actinfo);

            // アタックが終了するまで毎フレームごとに確認してループ
            var repeat = new JobLogicRepeatAction(0.05f, -1f);
            // Polls every 0.05 s and ends the repeat once the figure is no longer in its Attack
            // state; ending the repeat finishes the list and triggers the return to approach.
            repeat.repeatAction = () => {
                if (work.figureActionController.figureActionStateType != FigureActionStateType.Attack) {
                    repeat.EndRepeat();
                }
            };
            jobLinear.Add(repeat);
        }

    }  // AttackToCrashItemAIState

}  // namespace ValriNex.AI2
