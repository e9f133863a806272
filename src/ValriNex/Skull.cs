/*
 * Skull that is flung off with random motion, plays its animation three times, fades out and then
 * raises onEndAnimation. Awake creates the job list and adds the alpha and animator helpers, and
 * Initialize stores the ActionTool and sets up child sound players. MoveStart gives the rigidbody
 * a random launch and spin within the inspector limits. It then adds three plays of the Animation
 * state and a 0.25 fade-out to a JobLinear, whose end callback raises onEndAnimation. MoveEnd only
 * stops the animator player.
 */
using UnityEngine;
using System;
using Prirerex;
namespace ValriNex
{
    public class Skull : StageItem, IPlugConnectable
    {
        public event System.Action onEndAnimation;

        [Header("上に飛ぶときの上昇距離")]
        public float maxJumpHeight = 3.0f;
        [Header("水平方向に飛ぶ速度")]
        public float horizontalSpeedRange = 2.0f;
        [Header("回転最大速度")]
        public float angularMaxVelocity = 300.0f;

        private void Awake()
        {
            this.jobLinear = new JobLinear();
            this.spriteRendererAlpha = Prirerex.Util.AddComponentIfNotExist<SpriteRendererAlpha>(this.gameObject);
            this.animatorPlayer = Prirerex.Util.AddComponentIfNotExist<AnimatorPlayer>(this.gameObject);
        }

        public void Initialize(ActionTool tool)
        {
            this.figureActionTool = tool;
            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);
        }

        public void MoveStart()
        {
            Vector2 vec = new Vector2();
            // A random height up to maxJumpHeight, combined with the body's gravity scale, becomes
            // the upward launch speed.
            vec.y = ActionUtil.MaxHeightToVelocityY(
                ActionUtil.RandomRangeFloat(0, this.maxJumpHeight),
                this.rigidbody2D.gravityScale);
            // The range is symmetric, so 2.0 gives a horizontal speed between -2.0 and 2.0.
            vec.x = ActionUtil.RandomRangeFloat(
                -this.horizontalSpeedRange, 
                this.horizontalSpeedRange);

            this.rigidbody2D.velocity = vec;
            this.rigidbody2D.angularVelocity = ActionUtil.RandomRangeFloat(
                0,
                this.angularMaxVelocity);

            // Three separate jobs for the same state are added one after another, ahead of the
            // fade.
            for (int i = 0 ; i < 3 ; i++)
            {
                var jobanimator = new JobAnimator();
                jobanimator.animatorPlayer = this.animatorPlayer;
                jobanimator.playStateName = "Animation";

                this.jobLinear.Add(jobanimator);
            }

            var jobalphafade = new JobAlphaFade();
            jobalphafade.iAlpha = this.spriteRendererAlpha;
            jobalphafade.fadeTime = 0.25f;
            // Fade out to transparent over a fade time of 0.25, the same value
            // SkullTowerAnimation.Hide uses.
            jobalphafade.SetFadeOut();

            this.jobLinear.Add(jobalphafade);

            // Set on each MoveStart, replacing any earlier callback.
            this.jobLinear.endCallback = () =>
            {
                if (this.onEndAnimation != null)
                {
                    this.onEndAnimation();
                }
            };

            this.jobLinear.Start();
        }

        public void MoveEnd()
        {
            this.animatorPlayer.Stop();
        }

        public ActionTool figureActionTool { get; private set; }

        public PlugConnection plugConnection { get; set; }

        public override StageItemType stageItemType { get { return StageItemType.Skull; } }

        private JobLinear jobLinear = null;
        private AnimatorPlayer animatorPlayer = null;
        private SpriteRendererAlpha spriteRendererAlpha = null;
    }
}
