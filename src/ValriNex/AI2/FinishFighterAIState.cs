/*
 * Post-battle behavior for a fighter. In Normal quests the fighter walks to the goal way point. In
 * other quests it stays in place with attackReady set. Each time the battle-cry event fires, it
 * waits a random 0.1 to 1.0 s and then calls FighterFatata. OnDeactive clears the move loop, the
 * wait and the timer, and unsubscribes the handler added in OnActive.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 戦闘後の帰還行動
    /// </summary>
    public class FinishFighterAIState : FighterAIState
    {
        /// <summary>
        /// 移動ループ
        /// </summary>
        AIMoveLoop aiMoveLoop;

        /// <summary>
        /// 停止
        /// </summary>
        AIWait aiWait;

        /// <summary>
        /// 待機時間タイマー
        /// </summary>
        LogicWaitTimer pauseWaitTimer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_ai">戦闘AI</param>
        public FinishFighterAIState(FighterAI _ai) : base(_ai)
        {
            aiMoveLoop = new AIMoveLoop(work);
            aiWait = new AIWait(work);
            pauseWaitTimer = new LogicWaitTimer();
        }

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            if (Logic.status.questType == QuestType.Normal) {
                // ノーマルクエストのゴール地点へ移動 (移動終了したらイベント発生)
                aiMoveLoop.Start(work.stageWayGraph.wayGroupGoal.endStagePoint.wayPoint);
            }
            else {
                // ノーマルクエスト以外はその場に滞在 (戦勝パフォーマンス)
                aiWait.Start();
                work.fighterPlug.fighterFigure.attackReady = true;
                // Only the non-Normal path subscribes, but OnDeactive always unsubscribes;
                // removing a handler that was never added has no effect on a C# event.
                Logic.logicEvent.onFightersBattleCry += OnFighterBattleCry;
            }
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            // 停止解除
            aiWait.Clear();
            // 移動解除
            aiMoveLoop.Clear();

            pauseWaitTimer.Clear();

            Logic.logicEvent.onFightersBattleCry -= OnFighterBattleCry;
        }

        private void OnFighterBattleCry()
        {
            // The random delay staggers each fighter's response instead of having all of them
            // react on the same frame.
            pauseWaitTimer.Start( ActionUtil.RandomRangeFloat(0.1f, 1.0f), (_n) => {
                work.fighterPlug.fighterFigure.FighterFatata();
            });
        }

    }  // FinishFighterAIState
}
