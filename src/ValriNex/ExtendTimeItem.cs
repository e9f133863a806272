/*
 * Stage pickup that reports fighter contact. Initialize stores the ActionTool, sets up effects and
 * the child sound and HUD animation handlers, and turns the box collider into a trigger. When a
 * fighter's weak point enters, each onFighterTouch subscriber receives that fighter.
 * PlayTouchAnimation plays the ExtendTime state on the animator player added during Initialize.
 */
using UnityEngine;
using System;
using Prirerex;
namespace ValriNex
{
    public class ExtendTimeItem : StageItem, IPlugConnectable
    {
        public event System.Action<FighterFigure> onFighterTouch;

        public void Initialize(ActionTool tool)
        {
            this.actionTool = tool;
            this.effectController = StageItemEffectController.Initialize(this, tool);
            this.animatorPlayer = this.gameObject.AddComponent<AnimatorPlayer>();


            // The collider must be a trigger for OnTriggerEnter2D to be called rather than a
            // physical collision.
            Prirerex.Util.GetComponent<BoxCollider2D>(this.gameObject, true).isTrigger = true;
            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);
            HudAnimatorEvent.InitializeChildren(this.gameObject, tool.soundMaker);

            if (this.effectController != null)
            {
                // Effects start only when an effect controller was obtained.
                this.effectController.MoveStart();
            }
        }

        public void PlayTouchAnimation()
        {
            this.animatorPlayer.playStateName = "ExtendTime";
            this.animatorPlayer.Play();
        }

        private void OnTriggerEnter2D (Collider2D collider)
        {
            var weakpoint = Prirerex.Util.GetComponent<StageItemWeakPoint>(
                collider.gameObject, false);

            if (weakpoint == null)
            {
                return;
            }

            // Touches are dropped when nothing has subscribed to onFighterTouch.
            if (weakpoint.stageItem.stageItemType == StageItemType.FighterFigure
                && this.onFighterTouch != null)
            {
                Prirerex.Log.Assert(
                    (weakpoint.stageItem as FighterFigure) != null);

                this.onFighterTouch(weakpoint.stageItem as FighterFigure);
            }
        }

        public ActionTool actionTool { get; private set; }

        public PlugConnection plugConnection { get; set; }

        public override StageItemType stageItemType { get { return StageItemType.ExtendTimeItem; } }

        private StageItemEffectController effectController = null;
        private AnimatorPlayer animatorPlayer = null;
    }
}
