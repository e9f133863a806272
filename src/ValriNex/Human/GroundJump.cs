/*
 * Makes the figure jump from the ground. On entry it clears grounded, locks the ground check's
 * enter and exit updates, and reseeds the horizontal controller. After the Jump animation it
 * unlocks the updates; then the end callback zeros the velocity, applies the capped jump velocity
 * as an impulse and moves to GroundFall. updateLocked makes sure the lock is released exactly
 * once, whether the animation finishes or the state is left early.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 地上ジャンプ
    /// </summary>
    public class GroundJump : JumpState
    {
        JobLinear jobLinear;
        bool updateLocked;

        #region states

        public GroundJump(ParamAccessor param)
        : base(param)
        {
        }

        public override void OnActive(StateTransitionInfo info)
        {
            //上昇開始
            a.figure.groundCheck.SetNoGrounded();

            //Enter/Exitの切り替わりをロックし、ジャンプ上昇の間に新たなFeatureに触れないようにする
            a.figure.groundCheck.LockUpdateCount();
            updateLocked = true;

            //垂直方向の変化だけ行うので、初期化しておかないとめり込んでくる
            a.actionParamInfo.workVelocitySetPoint = a.figureRigidbody2D.velocity.x;
            // The set point starts from the current x velocity and the integral at zero, so any
            // steering during the wind-up does not force the body away from its current speed.
            a.actionParamInfo.workIntegral = 0;

            //ジャンプインのアニメーション中に一瞬速度が加わってめりこむことがあるので、最後にAddForceにするパターン
            jobLinear = new JobLinear();
            jobLinear.Add(new JobFigureAnim(a.figure, "Jump"));
            jobLinear.Add(new JobAction(() => {
                // Enter/Exit updates unlock after the Jump animation completes, or when the state is left early.
                a.figure.groundCheck.UnLockUpdateCount();
                updateLocked = false;
            }));
            jobLinear.endCallback = () => {

                a.figure.groundCheck.SetNoGrounded();
                a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
                a.figureRigidbody2D.velocity = Vector2.zero;

                //まずはジャンプ初期速度
                Vector2 velocity = ActionUtil.VectorLimit(jumpVelocity, a.actionParamInfo.maxJumpVelocity);

                //逆噴射防止用
                a.actionParamInfo.ResetWork();
                // The set point is made equal to the launch x velocity, so the controller in
                // GroundFall keeps that speed instead of braking it.
                a.actionParamInfo.workVelocitySetPoint = velocity.x;

                // An impulse of velocity times mass changes the velocity by exactly the capped
                // jump vector, from the zero it was just set to.
                a.figureRigidbody2D.AddForce(velocity * a.figureRigidbody2D.mass, ForceMode2D.Impulse);

                GetSibling<GroundFall>(true).SetCurrent(null);
            };
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
            // If the state is left before the animation-end action has run, the lock is released
            // here instead.
            if(updateLocked) {
                a.figure.groundCheck.UnLockUpdateCount();
                updateLocked = false;
            }
        }

        //FixedUpdateだとブレくさ
        void Update()
        {
            // Steering runs only while there is input, as in GroundFall.
            if(a.figure.horizontalMove != 0) {
                FigureActionUtil.MoveHorizontal(a);
            }
        }

        #endregion
    }
}
