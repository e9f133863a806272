/*
 * Goal gate whose visibility is driven by the Animator integer "state": Initialize and Hide set it
 * to 0, and Show sets it to 1. Initialize also makes the box collider a trigger, finds the
 * ArriveEffect child to use as a template and deactivates it, and starts the stage effects.
 * ArriveEffect plays a fresh copy of that template each time and destroys the copy when its
 * ArriveFlash animation finishes. Initialize must run before the other methods, since it fetches
 * the animator and the template.
 */
using UnityEngine;
using System;
using Prirerex;
namespace ValriNex
{
    public class GoalGate : StageItem, IPlugConnectable
    {
        public event System.Action<FighterFigure> onFighterTouch;

        public void Initialize(ActionTool tool)
        {
            HudSEPlayer.InitializeChildren(this.gameObject, tool.soundMaker);

            Util.GetComponent<BoxCollider2D>(this.gameObject, true).isTrigger = true;
            this.animator = Prirerex.Util.GetComponent<Animator>(this.gameObject, true);
            this.animator.enabled = true;
            this.animator.SetInteger("state", 0);
            this.actionTool = tool;
            this.effectController = StageItemEffectController.Initialize(this, tool);
            this.srcArriveEffect = Prirerex.Util.Find(this.gameObject, "ArriveEffect", true);
            // The template stays inactive; only its clones are ever shown.
            this.srcArriveEffect.gameObject.SetActive(false);

            if (this.effectController != null)
            {
                this.effectController.MoveStart();
            }
        }

        public void Show()
        {
            this.animator.SetInteger("state", 1);
        }

        public void ArriveEffect()
        {
            // パーティクルリセット時にスクリプトの更新順で問題が起きるので、
            // コピーして再生
            GameObject clone = (GameObject)GameObject.Instantiate(this.srcArriveEffect);
            // The clone is parented to the gate, so it plays where the gate is.
            Prirerex.Util.AddChildKeepLocalParam(this.gameObject, clone);
            clone.SetActive(true);

            var fl = Prirerex.Util.FindAndAddComponentIfNotExist<AnimatorPlayer>(clone, "ArriveFlash");
            // Each clone removes itself once the flash has finished, so repeated arrivals do not
            // leave objects behind.
            fl.onFinished += (AnimatorPlayer _player) => { GameObject.Destroy(clone); };
            fl.Play();
        }

        public void Hide()
        {
            this.animator.SetInteger("state", 0);
        }

        public ActionTool actionTool { get; private set; }

        public PlugConnection plugConnection { get; set; }

        public override StageItemType stageItemType { get { return StageItemType.GoalGate; } }

        private StageItemEffectController effectController = null;
        private UnityEngine.Animator animator = null;
        private GameObject srcArriveEffect = null;
    }
}
