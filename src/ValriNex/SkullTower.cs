/*
 * Skull tower obstacle that takes damage through its weak point, shows a countdown UI, and reports
 * its collapse through onDownEnd. Initialize builds a CrashItemUI under the UIParent child,
 * collects the weak point, animator and effects, and wires up a SkullTowerAnimation whose
 * onDownEnd it relays. MoveStart resets that animation and starts effects. Damage spawns a crash
 * effect at the hit point, moves the animation to the state for the remaining HP, and disables the
 * weak point on death. TimeOutAnimation fades the tower out and plays the UI timeout, then calls
 * MoveEnd and the caller's action. The tower has no weapon, so it never attacks fighters.
 */
using UnityEngine;
namespace ValriNex
{
    /// <summary>
    /// スカルタワー
    /// </summary>
    public class SkullTower : CrashItem, IPlugConnectable
    {
        public event System.Action onDownEnd;

        public SkullTower()
            : base()
        {
        }

        public override void Initialize(ActionTool tool)
        {
            this.actionTool = tool;

            // 体感エフェクト
            this.effectParticleSystem = Prirerex.Util.FindAndGetComponent<ParticleSystem>(
                this.gameObject,
                "effect",
                false);
            
            // ステージ UI
            this.crashItemUI = CrashItemUI.Make(Prirerex.Util.Find(this.gameObject, "UIParent", false));
            // The UI exists only after this, so Initialize must run before StartCountDown, MoveEnd
            // or TimeOutAnimation.
            this.crashItemUI.Initialize(tool);
            this.mWeakPoint = Prirerex.Util.GetCompontInChildren<StageItemWeakPoint>(this.gameObject, true);
            this.animatorPlayer = this.gameObject.AddComponent<Prirerex.AnimatorPlayer>();
            this.animatorEvent = Prirerex.Util.GetComponent<Prirerex.AnimatorEvent>(this.gameObject, true);
            this.stageItemAnimationEvent = Prirerex.Util.GetComponent<StageItemAnimatorEvent>(this.gameObject, true);
            this.effectController = Prirerex.Util.AddComponentIfNotExist<StageItemEffectController>(this.gameObject);
            this.effectController.Initialize(tool, this, this.stageItemAnimationEvent);

            this.spriteRendererAlpha = Prirerex.Util.AddComponentIfNotExist<SpriteRendererAlpha>(this.gameObject);
            // The animation drives both the animator player and the sprite alpha created just
            // above.
            this.skullTowerAnimation = new SkullTowerAnimation(
                this.animatorPlayer,
                this.spriteRendererAlpha);
            // Lets the tower pass on the end of the Down animation as its own onDownEnd.
            this.skullTowerAnimation.onDownEnd += this.OnDownEnd;
        }

        public void MoveStart()
        {
            // Resets the alpha to 1 and the state to Default, so a faded-out tower becomes visible
            // again.
            this.skullTowerAnimation.MoveStart();
            this.effectController.MoveStart();
        }

        public void MoveEnd()
        {
            this.crashItemUI.Hide();
            // The weak point is turned off so no further damage lands; emission stops, but
            // particles already emitted are left to finish.
            this.weakPoint.gameObject.SetActive(false);

            if (this.effectParticleSystem != null)
            {
                this.effectParticleSystem.enableEmission = false;
            }
        }

        public void StartCountDown(Prirerex.ITime time, float timelimit, System.Action endcountdown)
        {
            this.crashItemUI.StartCountDown(time, timelimit, endcountdown);
        }

        public void TimeOutAnimation(System.Action end)
        {
            // Damage is blocked before the fade starts.
            this.weakPoint.gameObject.SetActive(false);

            if (this.effectParticleSystem != null)
            {
                this.effectParticleSystem.enableEmission = false;
            }

            // Hide also sets the fade-out flag, so later damage can no longer change the animation
            // state.
            this.skullTowerAnimation.Hide();
            this.crashItemUI.StartTimeOutAnimation(()=>
            {
                // MoveEnd runs only after the UI timeout animation has finished, just before the
                // caller's action.
                this.MoveEnd();

                if (end != null)
                {
                    end();
                }
            });
        }

        public void Damage(CrashItemDamageActionInfo damage)
        {
            // エフェクトを使い回さない
            var eff = this.actionTool.effectMaker.MakeEtcEffect("CRASHEFFECT", false);
            if (eff != null)
            {
                // Placed at the centre of the collider overlap computed by
                // CrashItemDamageActionInfo.
                eff.SetFixedPositionEffectZ(damage.hitPosition);
                eff.PlayAndDestroy(null);
            }

            // The final hit switches the animation to Down, and the end of that animation raises
            // onDownEnd.
            this.skullTowerAnimation.UpdateAnimation(damage);

            if (!damage.isAlive)
            {
                this.weakPoint.gameObject.SetActive(false);
            }
        }

        public Prirerex.AnimatorPlayer animatorPlayer { get; private set; }

        public Prirerex.AnimatorEvent animatorEvent { get; private set; }

        public override StageItemWeakPoint weakPoint
        {
            get { return this.mWeakPoint; }
        }
        public ActionTool actionTool { get; private set; }

        public SkullTowerPlug skullTowerPlug
        {
            get
            {
                Prirerex.Log.Assert(this.plugConnection != null);

                return this.plugConnection.GetPlug<SkullTowerPlug>();
            }
        }

        public PlugConnection plugConnection { get; set; }

        /// <summary>
        /// The tower has no weapon: reading this property logs an error and returns null.
        /// </summary>
        public override CrashItemWeapon crashItemWeapon { get { Prirerex.Log.Error(); return null; } }

        public override CrashItemPlug crashItemPlug { get { return skullTowerPlug; } }

        /// <summary>
        /// Intentionally empty, since a tower never attacks fighters.
        /// </summary>
        public override void OnAttackToFighter(FighterFigure fighter)
        {
        }

        private void OnDownEnd()
        {
            if (this.onDownEnd != null)
            {
                this.onDownEnd();
            }
        }

        private StageItemAnimatorEvent stageItemAnimationEvent = null;
        private StageItemEffectController effectController = null;
        private SkullTowerAnimation skullTowerAnimation = null;
        private CrashItemUI crashItemUI = null;
        private SpriteRendererAlpha spriteRendererAlpha = null;
        private ParticleSystem effectParticleSystem = null;
        private StageItemWeakPoint mWeakPoint = null;

        public override StageItemType stageItemType { get { return StageItemType.SkullTower; } }
    }
}
