/*
 * Revival: the figure is invincible while it waits 0.5 s, plays Revival and waits 1 s more, then
 * returns to GroundStandWalk. On exit, by any route, the flag is cleared and a 2 s invincibility
 * timer is started. Leaving also clears the job list.
 */
using Prirerex;

namespace ValriNex.Human
{
    public class GroundRevival : ActionState
    {
        JobLinear jobLinear;

        #region states

        public GroundRevival(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            // The flag holds for the whole sequence and is cleared only in OnDeactive.
            a.figure.weakPoint.invincible = true;

            jobLinear.Add(new JobLogicWaitSecond(0.5f));
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Revival"));
            jobLinear.Add(new JobLogicWaitSecond(1.0f));

            jobLinear.endCallback = () => { GetSibling<GroundStandWalk>(true).SetCurrent(null); };
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            a.figure.weakPoint.invincible = false;
            // The 2 s timer starts when the flag is cleared, so protection continues after the
            // state ends.
            a.figure.weakPoint.SetInvincibleTimer(2f);

            jobLinear.Clear();
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Revival;
        }
    }
}
