using UnityEngine;
using System;
using Prirerex;
namespace ValriNex
{
    /// <summary>
    /// The head an enemy leaves when it dies. It hops off, lies for a while, fades out and then
    /// raises onEnd.
    /// </summary>
    public class EnemyHead : StageItem, IPlugConnectable
    {
        public event System.Action onEnd;

        [Header("上に飛ぶときの上昇距離")]
        public float maxJumpHeight = 2.0f;
        [Header("水平方向に飛ぶ速度")]
        public float horizontalSpeedRange = 1.0f;
        [Header("消えるまでの時間")]
        public float lifeTime = 2.0f;

        private void Awake()
        {
            this.jobLinear = new JobLinear();
            this.spriteRendererAlpha = Prirerex.Util.AddComponentIfNotExist<SpriteRendererAlpha>(this.gameObject);
        }

        public void Initialize(ActionTool tool)
        {
            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);
        }

        /// <summary>
        /// The prefab faces right; left mirrors it on x.
        /// </summary>
        public void SetFacing(Facing f)
        {
            Vector3 scal = this.transform.localScale;
            scal.x = Mathf.Abs(scal.x) * (int)f;
            this.transform.localScale = scal;
        }

        public void MoveStart()
        {
            Vector2 vec = new Vector2();
            vec.y = ActionUtil.MaxHeightToVelocityY(
                ActionUtil.RandomRangeFloat(0, this.maxJumpHeight),
                this.rigidbody2D.gravityScale);
            vec.x = ActionUtil.RandomRangeFloat(
                -this.horizontalSpeedRange,
                this.horizontalSpeedRange);
            this.rigidbody2D.velocity = vec;

            this.jobLinear.Add(new JobLogicWaitSecond(this.lifeTime));

            var jobalphafade = new JobAlphaFade();
            jobalphafade.iAlpha = this.spriteRendererAlpha;
            jobalphafade.fadeTime = 0.25f;
            jobalphafade.SetFadeOut();
            this.jobLinear.Add(jobalphafade);

            this.jobLinear.endCallback = () =>
            {
                if (this.onEnd != null)
                {
                    this.onEnd();
                }
            };
            this.jobLinear.Start();
        }

        public void MoveEnd()
        {
            this.jobLinear.Clear();
        }

        public PlugConnection plugConnection { get; set; }

        // A head is hit by nothing, so it has no item type of its own.
        public override StageItemType stageItemType { get { return StageItemType.None; } }

        private JobLinear jobLinear = null;
        private SpriteRendererAlpha spriteRendererAlpha = null;
    }
}
