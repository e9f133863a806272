/*
 * Plays the rise from a dive back to the surface as one water state. OnActive pauses floating and
 * plays a dive-ready clip. When that clip ends, floating resumes and a dive-swim clip loops.
 * FixedUpdate keeps moving the figure horizontally. The first time the head leaves the water,
 * FixedUpdate replaces the queue with a dive-end clip whose end hands control to WaterMoveSurface.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 浮上
    /// </summary>
    public class WaterToSurface : ActionState
    {
        Prirerex.JobLinear jobLinear;

        public WaterToSurface(ParamAccessor param)
            : base(param)
        {
            jobLinear = new Prirerex.JobLinear();
        }
        /// <summary>
        /// Set once the head has left the water, so the dive-end clip is queued only once per
        /// activation.
        /// </summary>
        bool diveEnd;
        public override void OnActive(Prirerex.StateTransitionInfo info)
        {
            diveEnd = false;
            waterAttitude.waterFloatingFigure.SetPause();
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Dive_Ready"));
            jobLinear.endCallback =
                () => {
                    // Floating resumes only after the ready clip finishes.
                    waterAttitude.waterFloatingFigure.SetFloating();
                    SetDiveSwim();
                };
            jobLinear.Start();
        }

        public override void OnDeactive(Prirerex.StateTransitionInfo info)
        {
            jobLinear.Clear();
        }

        public override void FixedUpdate()
        {
            // 顔が水面に出た場合
            if (!diveEnd) {
                if (!FigureActionUtil.HeadInWater(a)) {
                    diveEnd = true;
                    // Drops the ready clip or the looping swim clip, so the end clip plays next.
                    jobLinear.Clear();
                    jobLinear.Add(new JobFigureAnim(a.controller.figure, "Dive_End"));
                    jobLinear.endCallback =
                        () => {
                            GetSibling<WaterMoveSurface>(true).SetCurrent(null);
                        };
                    jobLinear.Start();
                }
            }
            // Horizontal movement continues through every phase, including the end clip.
            Move();
        }

        void Move()
        {
            FigureActionUtil.MoveHorizontalWater(a);
        }

        /// <summary>
        /// 現在のFigureアクションステートを返す
        /// </summary>
        /// <returns>The action state.</returns>
        override public FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.WaterSurface;
        }

        void SetDiveSwim()
        {
            jobLinear.Clear();
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Dive_Swim"));
            // Requeues itself on finish, looping Dive_Swim until the head surfaces or the queue is
            // cleared.
            jobLinear.endCallback = SetDiveSwim;
            jobLinear.Start();
        }

        WaterAttitude mWaterAttitude;
        WaterAttitude waterAttitude
        {
            get
            {
                if (mWaterAttitude == null) {
                    mWaterAttitude = this.FindParent<WaterAttitude>(true);
                }
                return mWaterAttitude;
            }
        }
    }

}

/* vim: set expandtab: */
