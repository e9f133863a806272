/*
 * Holds the chant loop animation while figure.chantMagic stays set, then plays the end animation
 * and returns to GroundStandWalk. The State field guards each phase. Once the flag drops,
 * FixedUpdate calls SetEndAction on every step, but only the first call queues anything.
 */
using Prirerex;

namespace ValriNex.Human
{
    public class GroundChantMagic : ActionState
    {
        /// <summary>
        /// None marks a fresh entry. Start and End make their setup methods run once per phase.
        /// </summary>
        public enum State
        {
            None,
            Start,
            End
        }

        JobLinear jobLinear;
        State playerState;

        #region states

        public GroundChantMagic(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            playerState = State.None;
            // Clears jobs left from a previous run before the loop is queued.
            jobLinear.Clear();

            SetStartAction();
        }

        public override void FixedUpdate()
        {
            if(!a.figure.chantMagic) {
                SetEndAction();
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            playerState = State.None;
            jobLinear.Clear();
        }

        #endregion

        void SetStartAction()
        {
            if(playerState == State.Start) {
                return;
            }
            playerState = State.Start;

            jobLinear.Add(new JobFigureAnim(a.controller.figure, "MagicAttack.MagicAttack1Loop"));
            jobLinear.Start();
        }

        void SetEndAction()
        {
            if(playerState == State.End) {
                return;
            }
            playerState = State.End;

            // The pending loop animation is cleared first, so the end animation is the only job in
            // the queue.
            jobLinear.Clear();

            jobLinear.Add(new JobFigureAnim(a.controller.figure, "MagicAttack.AttackEnd"));
            // The return to GroundStandWalk happens only after AttackEnd finishes.
            jobLinear.endCallback = () => {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
            };
            jobLinear.Start();
        }

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.ChantMagic;
        }
    }
}
