/*
 * Plays the Brake animation and returns to GroundStandWalk once the body has slowed down. The
 * speed check starts only after 0.25 s, so entering at a speed already below the threshold does
 * not end the state at once. OnDeactive clears both the timer and the job list.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// ブレーキ
    /// </summary>
    public class GroundBrake : ActionState
    {
        JobLinear jobLinear;
        LogicWaitTimer waitTimer;
        /// <summary>
        /// Set by the timer callback. Until then FixedUpdate does nothing.
        /// </summary>
        bool speedCheckFlg;

        #region states

        public GroundBrake(ParamAccessor param)
        : base(param)
        {
            waitTimer = new LogicWaitTimer();
            jobLinear = new JobLinear();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            // Reset on every entry, so each braking phase waits its own 0.25 s.
            speedCheckFlg = false;

            //時間で抜ける
            waitTimer.Start(0.25f, _n => {
                speedCheckFlg = true;
            });

            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Brake"));
            jobLinear.Start();
        }

        public override void FixedUpdate()
        {
            if(speedCheckFlg) {
                //速度が0になったら抜ける
                if(UnityEngine.Mathf.Abs(a.figureRigidbody2D.velocity.x) < 0.5f) {
                    // The exit threshold is 0.5 on x. Vertical speed is not considered.
                    GetSibling<GroundStandWalk>(true).SetCurrent(null);
                }
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            waitTimer.Clear();
            jobLinear.Clear();
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Ground;
        }
    }
}
