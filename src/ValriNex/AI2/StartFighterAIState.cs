/*
 * Pre-battle state. Activation hides the figure and subscribes to the start and countdown events.
 * When the countdown event arrives, the fighter waits 0.5 s per place index and then applies its
 * AI mode, which leaves this state. When the logic start event arrives, the entry animation plays.
 * Deactivation restores the figure's alpha and unsubscribes both handlers.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// ゲーム開始前の待機状態
    /// カウントが終わり次第、OnLogicStartが入ってくるので
    /// AIModeステートへと遷移
    /// </summary>
    public class StartFighterAIState : FighterAIState
    {
        /// <summary>
        /// 戦闘開始前の待機時間
        /// </summary>
        LogicWaitTimer waitTimer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">戦闘AI</param>
        public StartFighterAIState(FighterAI ai) : base(ai)
        {
            waitTimer = new LogicWaitTimer();
        }

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            Logic.logicEvent.onLogicStart += OnLogicStart;
            Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
            work.figure.alpha = 0.0f;
            work.figure.figureEffectController.MoveEnd();

            // In this service status the countdown handler is called directly rather than waiting
            // for the event.
            if(Service.serviceStatus == ServiceStatus.SingleMCCE1){
                OnStartRemainTimeCountDown();
            }
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            work.figure.alpha = 1.0f;
            Logic.logicEvent.onLogicStart -= OnLogicStart;
            Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;

            waitTimer.Clear();
        }

        /// <summary>
        /// 戦闘開始を検知し、戦闘機を動かす
        /// </summary>
        private void OnLogicStart()
        {
            fighterPlug.fighterFigure.FighterEntry(work.stageWayGraph.wayGroupStart.moveFacing, fighterPlug.fighterFigure.place);
        }

        /// <summary>
        /// 画面がフェードインし終わったら呼ばれるので、それを検知する
        /// </summary>
        private void OnStartRemainTimeCountDown()
        {
            int _place = (int)fighterPlug.fighterFigure.place;
            Log.Assert(_place >= 0 && _place <= 2);
            // The wait staggers fighters by place: places 0, 1 and 2 wait 0, 0.5 and 1.0 s.
            float skipTime = _place * 0.5f;
            // オートか手動操作か設定
            waitTimer.Start(skipTime, (_n) => {
                // SetAIMode makes another root child current, or clears the current child for
                // NoMove, either of which ends this state.
                fighterAI.SetAIMode(fighterAI.aiMode);
            });
        }

    }  // StartFighterAIState
}
