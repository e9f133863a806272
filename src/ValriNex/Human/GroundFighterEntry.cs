/*
 * Stages a fighter's arrival. The figure starts invisible. After a delay based on fighterPlace it
 * is lifted 5 units, falls to the ground and plays Landing, while its alpha fades from 0 to 1 over
 * 0.5 s in parallel. The passive skill balloon is then shown, and only after that can horizontal
 * input move the figure on to GroundStandWalk. moveFacing and fighterPlace must be set before
 * activation, because the jobs read them.
 */
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
    public class GroundFighterEntry : ActionState
    {
        /// <summary>
        /// Length of the fade in logic seconds.
        /// </summary>
        private const float ColorAnimDuration = 0.5f;

        JobLinear jobLinear;
        bool enableMoveCheck;//移動フラグ

        #region states

        public GroundFighterEntry(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        //開始時の向き
        public Facing moveFacing { get; set; }

        //位置
        public FighterPlace fighterPlace { get; set; }

        public override void OnActive(StateTransitionInfo info)
        {
            //カラーをクリア
            a.figure.alpha = 0;

            a.figure.figureEffectController.MoveEnd();

            enableMoveCheck = false;

            var parallelJob = new JobParallel();
            parallelJob.Add(MakeFallJob());
            // The fade coroutine runs every 0.01 s. FigureAlphaAnimSkip is passed as its skip
            // action and sets full opacity.
            parallelJob.Add(new JobLogicInvervalCoroutine(0.01f, FigureAlphaCoroutine(), FigureAlphaAnimSkip));

            // The delay staggers the fighters by place: place 2 waits 2 * 0.3 = 0.6 s.
            jobLinear.Add(new JobWaitSecond((int)fighterPlace * 0.3f));
            jobLinear.Add(parallelJob);

            jobLinear.Add(new JobAction(() => {
                a.figure.figureUI.passiveSkillBalloon.Show(null);
            }));

            jobLinear.endCallback = () => {
                enableMoveCheck = true;
            };
            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        #endregion

        Prirerex.JobLinear MakeFallJob()
        {
            JobLinear result = new JobLinear();
            result.Add(new Prirerex.JobAction(() => {

                a.figure.SetFacing(moveFacing);

                // The figure starts 5 units above its spot. Clearing grounded, blocking ground
                // updates for 0.1 s and zeroing the velocity make the fall start from rest without
                // being cut short by an immediate grounded report.
                a.figure.bodyPosition = a.figure.bodyPosition + new UnityEngine.Vector2(0, 5);
                a.figure.PlayAnimation("Fall");
                a.figure.groundCheck.SetNoGrounded();
                a.figure.groundCheck.SetUpdateBlockTimer(0.1f);
                a.figureRigidbody2D.velocity = UnityEngine.Vector2.zero;

                a.figure.figureEffectController.MoveStart();
            }));

            // Landing waits until the ground check reports grounded.
            result.Add(new JobFigureWaitGrounded(a.figure));

            //着陸
            result.Add(new JobFigureAnim(a.controller.figure, "Landing"));

            return result;
        }

        public override void FixedUpdate()
        {
            // Input is ignored until the whole entry sequence has finished.
            if(enableMoveCheck && a.figure.horizontalMove != 0) {
                GetSibling<GroundStandWalk>(true).SetCurrent(null);
            }
        }


        //カラーのアニメーション
        System.Collections.IEnumerator FigureAlphaCoroutine()
        {
            float start = Logic.logicTime.time;
            while(Logic.logicTime.time < start + ColorAnimDuration) {
                // Alpha is the elapsed fraction of the fade: 0.25 s into 0.5 s gives 0.5.
                a.figure.alpha = (Logic.logicTime.time- start) / ColorAnimDuration;
                yield return 0;
            }
        }

        void FigureAlphaAnimSkip()
        {
            a.figure.alpha = 1.0f;
        }

        public override FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.FighterEntry;
        }
    }
}
