/*
 * Chooses a landing animation from the peak fall speed that GroundFall passed in, then returns to
 * GroundStandWalk when it ends. A peak at or above the speed that ActionUtil.MaxHeightToVelocityY
 * gives for a height of 2.0 rolls. At or above the value for 1.0 it plays Landing. Below that
 * nothing is queued. While rolling, the x velocity is forced each step toward the facing
 * direction, using the peak x speed capped at maxSpeed.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 着地
    /// </summary>
    public class GroundLanding : ActionState
    {
        /// <summary>
        /// Heights that are converted into fall-speed thresholds for a roll and for a landing.
        /// </summary>
        const float RollingHeight = 2.0f;
        const float LandingHeight = 1.0f;

        JobLinear jobLinear;
        bool rollingFlg;

        #region states

        public GroundLanding(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        /// <summary>
        /// Written by GroundFall just before activation. They are reset to 0 on exit so a later
        /// entry does not reuse them.
        /// </summary>
        public float maxAbsVelocityY { get; set; }
        public float maxAbsVelocityX { get; set; }

        public override void OnActive(StateTransitionInfo info)
        {
            jobLinear.Clear();

            // The roll is checked first, because its threshold is the higher one.
            if(maxAbsVelocityY >= ActionUtil.MaxHeightToVelocityY(RollingHeight, 1.0f)){
                Rolling();
            } else if(maxAbsVelocityY >= ActionUtil.MaxHeightToVelocityY(LandingHeight, 1.0f)) {
                Landing();
            }

            jobLinear.endCallback = () => {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
            };
            jobLinear.Start();
        }

        public override void FixedUpdate()
        {
            //ローリングは移動する
            if(rollingFlg) {
                Vector2 velocity = a.figure.figureRigidbody2D.velocity;
                // The speed is the peak x speed held within 0 and maxSpeed, with its direction
                // taken from the figure's facing: a peak of 8 with a maxSpeed of 5 gives 5 toward
                // the facing side. Vertical velocity is kept.
                velocity.x = (int)a.figure.facing * Prirerex.Util.Clamp(maxAbsVelocityX, 0, a.actionParamInfo.maxSpeed);
                a.figure.figureRigidbody2D.velocity = velocity;
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();

            maxAbsVelocityY = 0;
            maxAbsVelocityX = 0;
            // Cleared so that a later non-rolling landing does not keep pushing the body.
            rollingFlg = false;
        }

        void Rolling()
        {
            rollingFlg = true;
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Rolling"));
        }

        void Landing()
        {
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Landing"));
        }

        #endregion

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Ground;
        }
    }
}
