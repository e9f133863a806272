/*
 * Plays the Gacha animation once and has no exit of its own, so the figure stays here until
 * another state is made current. OnDeactive clears the job list.
 */
using Prirerex;

namespace ValriNex.Human
{
    public class GroundFighterGacha : ActionState
    {
        JobLinear jobLinear;

        public GroundFighterGacha(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        #region states

        public override void OnActive(StateTransitionInfo info)
        {
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Gacha"));
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.FighterGacha;
        }
    }
}
