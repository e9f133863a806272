/*
 * Handles the airborne phase after a jump or a drop. Each step it records the peak absolute x and
 * y speeds and picks the Up or Fall animation from the sign of the y velocity. It then hands off
 * in priority order: landing if grounded, then a hang feature, then the wall attitude, and
 * otherwise it steers with the shared horizontal controller. A landing reached while falling
 * passes the peak speeds to GroundLanding, which chooses its animation from them.
 */
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 落下中
    /// </summary>
    public class GroundFall : ActionState
    {
        State playerState;
        /// <summary>
        /// Peaks for the whole airborne phase, reset on entry.
        /// </summary>
        private float maxAbsVelocityY;
        private float maxAbsVelocityX;

        enum State
        {
            None,
            Up,
            Fall
        }

        #region states

        public GroundFall(ParamAccessor param)
        : base(param)
        {
        }

        public override void OnActive(StateTransitionInfo info)
        {
            maxAbsVelocityY = 0.0f;
            maxAbsVelocityX = 0.0f;
            playerState = State.None;
            // Picks the first animation at once instead of on the next step.
            SetUpOrFall();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
        }

        public override void FixedUpdate()
        {
            maxAbsVelocityY = Mathf.Max(maxAbsVelocityY, Mathf.Abs(a.figureRigidbody2D.velocity.y));
            maxAbsVelocityX = Mathf.Max(maxAbsVelocityX, Mathf.Abs(a.figureRigidbody2D.velocity.x));

            // Only a landing in the Fall phase goes through GroundLanding. If the body becomes
            // grounded while still rising, it goes straight to GroundStandWalk.
            if(a.controller.figure.grounded) {
                //落下から遷移
                if(playerState == State.Fall) {
                    //速度を渡す
                    GetSibling<GroundLanding>(true).maxAbsVelocityY = maxAbsVelocityY;
                    // The speeds are set before SetCurrent so that GroundLanding.OnActive can read
                    // them.
                    GetSibling<GroundLanding>(true).maxAbsVelocityX = maxAbsVelocityX;
                    GetSibling<GroundLanding>(true).SetCurrent(null);
                } else {
                    GetSibling<GroundStandWalk>(true).SetCurrent(null);
                }

                return;
            }

            // A hang feature takes priority over switching to the wall attitude.
            FeatureHang featureHang = FigureActionUtil.TouchHangFeature(a);
            if(featureHang != null) {
                GetSibling<GroundHang>(true).SetCurrent(null);
                return;
            }

            //壁ジャンへ
            if(GetParent<GroundAttitude>(true).GetSibling<WallAttitude>(true).SetCurrentIfEnable()) {
                // When the wall attitude has taken over, this state does nothing more this step.
                return;
            }

            //上昇、落下判定
            SetUpOrFall();

            //移動
            Move();
        }

        #endregion

        void Move()
        {
            // With no input in the air the controller is not run at all, so the set point is not
            // decayed and the x velocity is left to physics.
            if(a.figure.horizontalMove != 0) {
                FigureActionUtil.MoveHorizontal(a);
            }
        }

        void SetUpOrFall()
        {
            // A small positive threshold, so a y velocity at or near zero counts as falling.
            if(a.figureRigidbody2D.velocity.y > 0.01f){
                SetState(State.Up);
            } else {
                SetState(State.Fall);
            }
        }

        void SetState(State state)
        {
            // The animation plays only when the phase changes, not on every step.
            if(state == playerState) {
                return;
            }
            playerState = state;

            switch(state) {
                case State.Up :
                    a.controller.figure.PlayAnimation("Up");
                    break;
                case State.Fall :
                    a.controller.figure.PlayAnimation("Fall");
                    break;
                default :
                    Log.Error("state:{0}", state);
                    break;
            }
        }

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.Air;
        }
    }
}
