/*
 * Controls a swimming figure on the water surface as one state in the action state tree. On
 * activation it makes the figure float and starts an idle loop. Each FixedUpdate then does three
 * things. It picks the stand or swim animation from the horizontal speed. It allows jumping only
 * while the head is out of the water. It moves the figure horizontally. Control passes to the
 * sibling WaterMoveBottom state when the figure cannot swim or is grounded. The enclosing
 * WaterAttitude state supplies the floating control.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 水面移動
    /// </summary>
    public class WaterMoveSurface : ActionState
    {
        /// <summary>
        /// 状態
        /// </summary>
        public enum State
        {
            /// <summary>
            /// 不明
            /// </summary>
            None,

            /// <summary>
            /// 立ち
            /// </summary>
            Stand,

            /// <summary>
            /// 歩行
            /// </summary>
            Walk,
        }
        /// <summary>
        /// Records which animation loop is running, so SetStand and SetWalk restart a loop only
        /// when the state changes. None forces the next call to start one.
        /// </summary>
        public State playerState;

        /// <summary>
        /// 次のアクションまでの時間計測
        /// </summary>
        LogicWaitTimer waitTimer;

        Prirerex.JobLinear jobLinear;

        public WaterMoveSurface(ParamAccessor param)
            : base(param)
        {
            waitTimer = new LogicWaitTimer();
            jobLinear = new Prirerex.JobLinear();
        }

        public override void OnActive(Prirerex.StateTransitionInfo info)
        {
            // A figure that cannot swim leaves for WaterMoveBottom immediately and is never set
            // floating.
            if (!a.actionParamInfo.swim) {
                Prirerex.Log.Warning("泳げないキャラクタ WaterMoveSurface OnActive");
                GetSibling<WaterMoveBottom>(true).SetCurrent(null);
                return;
            }
            waterAttitude.waterFloatingFigure.SetFloating();

            waitTimer.Clear();
            // Resetting to None makes the SetStand call below start its loop even if the state was
            // Stand when the figure last left.
            playerState = State.None;

            // 立ちをスタート
            SetStand();
        }

        public override void OnDeactive(Prirerex.StateTransitionInfo info)
        {
            // Stops the animation queue when the state ends, including the loop that SetStandJob
            // keeps requeueing.
            jobLinear.Clear();

            waitTimer.Clear();
            a.controller.ResetEnableFlg();
        }

        public override void FixedUpdate()
        {
            if (!a.actionParamInfo.swim) {
                Prirerex.Log.Warning("泳げないキャラクタ WaterMoveSurface FixedUpdate");
                GetSibling<WaterMoveBottom>(true).SetCurrent(null);
                return;
            }
            // スタンド、移動の切り替え
            if (Mathf.Abs(a.figureRigidbody2D.velocity.x) < 0.01f) {
                SetStand();
            } else {
                SetWalk();
            }

            // 顔が水の中に入っていない場合はジャンプ可能にする
            a.controller.jumpEnable = !FigureActionUtil.HeadInWater(a);

            // The stand/walk choice and the jump flag are still updated on the step that switches
            // to WaterMoveBottom. Only Move is skipped on that step.
            if (a.figure.grounded) {
                GetSibling<WaterMoveBottom>(true).SetCurrent(null);
                return;
            }
            Move();
        }

        void Move()
        {
            FigureActionUtil.MoveHorizontalWater(a);
        }

        void SetStand()
        {
            if (playerState == State.Stand) {
                return;
            }
            playerState = State.Stand;

            // Stand1_water or Stand2_water
            SetStandJob();
        }
        /// <summary>
        /// Picks one of the two idle clips at random, each half the time, and sets itself as the
        /// end callback. As a result, a fresh random pick follows each time a clip ends.
        /// </summary>
        void SetStandJob()
        {
            jobLinear.Clear();
            if (UnityEngine.Random.value < 0.5f) {
                jobLinear.Add(new JobFigureAnim(a.controller.figure, "Stand1_water"));
            } else {
                jobLinear.Add(new JobFigureAnim(a.controller.figure, "Stand2_water"));
            }
            jobLinear.endCallback = SetStandJob;
            jobLinear.Start();
        }

        void SetWalk()
        {
            if (playerState == State.Walk) {
                return;
            }
            // Leaving Stand replaces the idle loop with a single Swim job.
            waitTimer.Clear();
            playerState = State.Walk;

            jobLinear.Clear();
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Swim"));
            jobLinear.Start();
        }
        /// <summary>
        /// 現在のFigureアクションステートを返す
        /// </summary>
        /// <returns>The action state.</returns>
        override public FigureActionStateType GetFigureActionStateType()
        {
            return FigureActionStateType.WaterSurface;
        }

        WaterAttitude mWaterAttitude;
        /// <summary>
        /// Found on first use by searching the parent states, then cached for later reads.
        /// </summary>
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
