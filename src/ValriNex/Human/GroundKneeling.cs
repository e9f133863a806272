/*
 * Plays Kneeling and then KneelingLoop, and returns to GroundStandWalk as soon as figure.kneeling
 * is cleared. The job list is cleared both on entry and on exit.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 地上四足膝立て
    /// </summary>
    public class GroundKneeling : ActionState
    {
        JobLinear jobLinear;

        #region states

        public GroundKneeling(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            // Clearing first keeps a second entry from queuing behind jobs left from the last one.
            jobLinear.Clear();

            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Kneeling"));
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "KneelingLoop"));
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        public override void FixedUpdate()
        {
            // Checked every step, so the return can interrupt either animation.
            if(!a.figure.kneeling) {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
                return;
            }
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Kneeling;
        }
    }
}
