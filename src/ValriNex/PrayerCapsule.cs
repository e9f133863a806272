/*
 * Capsule whose head is flung off with random motion, and which reports the end through onEnd.
 * Awake hooks the AnimatorEvent on the Anim child, and every event it raises invokes onEnd,
 * whatever the event name. MoveStart starts effects and gives the rigidbody a random launch,
 * horizontal speed and spin within the inspector limits. MoveEnd stops the effects and drops all
 * onEnd subscribers.
 */
using UnityEngine;
using System;
namespace ValriNex
{
    public class PrayerCapsule : StageItem, IPlugConnectable
    {
        /// <summary>
        /// 終了イベント
        /// </summary>
        public event System.Action onEnd;

        [Header("頭が上に飛ぶときの上昇距離")]
        public float headMaxJumpHeight = 3.0f;
        [Header("頭が水平方向に飛ぶ速度")]
        public float headHorizontalSpeedRange = 2.0f;
        [Header("飛ぶときに頭が回転する最大速度")]
        public float headAngularMaxVelocity = 300.0f;

        private void Awake()
        {
            this.animatorEvent = Prirerex.Util.FindAndGetComponent<Prirerex.AnimatorEvent>(this.gameObject, "Anim", true);
            // Subscribed in Awake rather than Initialize, so animator events are already handled
            // before Initialize runs.
            this.animatorEvent.onEvent += this.OnEvent;
        }

        public void Initialize(ActionTool tool)
        {
            this.figureActionTool = tool;
            this.effectController = StageItemEffectController.Initialize(this ,tool);

            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);
        }

        public void MoveStart()
        {
            if (this.effectController != null)
            {
                this.effectController.MoveStart();
            }

            Vector2 vec = new Vector2();
            // A random height between 0 and headMaxJumpHeight, combined with this body's gravity
            // scale, is converted into the upward launch speed.
            vec.y = ActionUtil.MaxHeightToVelocityY(
                ActionUtil.RandomRangeFloat(0, this.headMaxJumpHeight),
                this.rigidbody2D.gravityScale);

            // Horizontal speed is symmetric: a range of 2.0 gives a speed between -2.0 and 2.0, so
            // the head can fly either way.
            vec.x = ActionUtil.RandomRangeFloat(
                -this.headHorizontalSpeedRange, 
                this.headHorizontalSpeedRange);

            this.rigidbody2D.velocity = vec;
            // Spin runs in one direction only, from 0 up to headAngularMaxVelocity.
            this.rigidbody2D.angularVelocity = ActionUtil.RandomRangeFloat(
                0,
                this.headAngularMaxVelocity);
        }

        public void MoveEnd()
        {
            if (this.effectController != null)
            {
                this.effectController.MoveEnd();
            }

            // Clearing the event stops a later animator event from calling old subscribers.
            this.onEnd = null;
        }

        /// <summary>
        /// The event name is ignored; any animator event counts as the end.
        /// </summary>
        private void OnEvent(string s)
        {
            if (this.onEnd != null)
            {
                this.onEnd();
            }
        }

        public ActionTool figureActionTool { get; private set; }

        public PlugConnection plugConnection { get; set; }

        private Prirerex.AnimatorEvent animatorEvent = null;
        private StageItemEffectController effectController = null;

        public override StageItemType stageItemType { get { return StageItemType.PrayerCapsule; } }
    }
}
