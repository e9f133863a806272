/*
 * Hands the fighter to player input. Activation starts a HUD key controller on the fighter figure
 * and deactivation ends it, so input is handled only while this state is current. The controller
 * is created once and reused on every activation.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 人間の操作状態
    /// </summary>
    public class ManualFighterAIState : FighterAIState
    {
        FigureHudKeyController controller;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ai">戦闘AI</param>
        public ManualFighterAIState(FighterAI ai) : base(ai)
        {
            controller = new FigureHudKeyController();
        }

        #region override

        /// <summary>
        /// ステートの開始
        /// </summary>
        public override void OnActive(StateTransitionInfo info)
        {
            controller.Start(fighterPlug.fighterFigure);
        }

        /// <summary>
        /// ステートの終了
        /// </summary>
        public override void OnDeactive(StateTransitionInfo info)
        {
            controller.End();
        }
        #endregion
    }
}
