/*
 * Plays the Fatatatai animation and waits 10 more seconds, then returns to GroundStandWalk. It has
 * no per-step logic. Leaving early clears the job list.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// ファタタイ
    /// </summary>
    public class GroundFatata : ActionState
    {
        JobLinear jobLinear;

        public GroundFatata(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        #region states

        public override void OnActive(StateTransitionInfo info)
        {
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Fatatatai"));
            // The wait is measured in logic time after the animation completes.
            jobLinear.Add(new JobLogicWaitSecond(10));

            jobLinear.endCallback = () => {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
            };
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Fatata;
        }
    }
}
