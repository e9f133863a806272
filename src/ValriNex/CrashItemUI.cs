/*
 * Stage UI for a crash item that shows a countdown gauge and a timeout animation. Make
 * instantiates the prefab under a parent and returns its component. Initialize must then be called
 * to wire up the Anim child's animator player, the effect controller, the TimeGauge child and the
 * fade helper, and it leaves the UI hidden. StartCountDown fades the UI in and hands the timer to
 * CrashItemTimeGauge. Hide fades it out. StartTimeOutAnimation plays the timeout state, then fades
 * out and calls back.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class CrashItemUI : StageItem
    {
        public static CrashItemUI Make(GameObject parent)
        {
            GameObject res = Prirerex.Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Other/CrashItemUI", true);
            Prirerex.Util.AddChildKeepLocalParam(parent, res);

            return Prirerex.Util.GetComponent<CrashItemUI>(res, true);
        }

        public void Initialize(ActionTool actiontool)
        {
            this.goAnim = Prirerex.Util.Find(this.gameObject, "Anim", true);
            this.animatorPlayer = Prirerex.Util.AddComponentIfNotExist<AnimatorPlayer>(this.goAnim);
            this.animationEvent = Prirerex.Util.GetComponent<StageItemAnimatorEvent>(this.goAnim, true);
            this.effectController = Prirerex.Util.AddComponentIfNotExist<StageItemEffectController>(this.gameObject);
            // The effect controller is bound to this item and the Anim child's animator event, and
            // its effects start right away.
            this.effectController.Initialize(actiontool, this, this.animationEvent);
            this.effectController.MoveStart();

            this.timeGauge = Prirerex.Util.FindAndGetComponent<CrashItemTimeGauge>(this.gameObject, "TimeGauge", true);

            this.fadeSetActive = Prirerex.Util.AddComponentIfNotExist<Prirerex.FadeSetActive>(this.gameObject);
            // The UI starts hidden and only appears when StartCountDown is called.
            this.fadeSetActive.SetActive(false);
        }

        public void Hide()
        {
            this.fadeSetActive.SetActive(false);
        }

        public void StartCountDown(Prirerex.ITime time, float timelimit, System.Action endcountdown)
        {
            this.fadeSetActive.SetActive(true);
            // The gauge calls endcountdown itself when time runs out; this class adds nothing to
            // that path.
            this.timeGauge.StartCountDown(time, timelimit, endcountdown);
        }

        public void StartTimeOutAnimation(System.Action end)
        {
            new Prirerex.JobAnimator()
            {
                animatorPlayer = this.animatorPlayer,
                playStateName = "CrashItemUITimeout",
                endCallback = () =>
                {
                    // Fades out only after the timeout state has finished, then passes control to
                    // the caller; for SkullTower, that caller ends its movement.
                    this.fadeSetActive.SetActive(false);

                    if (end != null)
                    {
                        end();
                    }
                }
            }.Start();
        }

        public override StageItemType stageItemType
        {
            get { return StageItemType.CrashItemUI; }
        }

        private CrashItemTimeGauge timeGauge = null;
        private Prirerex.FadeSetActive fadeSetActive = null;
        private StageItemAnimatorEvent animationEvent = null;
        private StageItemEffectController effectController = null;
        private AnimatorPlayer animatorPlayer = null;
        private GameObject goAnim = null;
    }
}
