/*
 * Rolling rock obstacle. Initialize gathers the weak point, weapon, animator and animator event
 * and builds a RockAnimation, so it must run before anything else. Shot launches the rock through
 * its rigidbody, and every frame Update raycasts down to the ground to work out the body position
 * that other code reads. Damage shows the hit effect and, once the rock is dead, plays the down
 * animation and disables both colliders; Hide does the same with the fade-out animation. Both
 * paths end by raising onHideEnd. Weapon hits on a fighter are forwarded through
 * onAttackToFighter.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// 岩
    /// </summary>
    public class Rock : CrashItem, IPlugConnectable
    {
        public event System.Action<FighterFigure> onAttackToFighter;
        public event System.Action onHideEnd;

        public override void Initialize(ActionTool tool)
        {
            this.actionTool = tool;
            this.mWeakPoint = Prirerex.Util.GetCompontInChildren<StageItemWeakPoint>(this.gameObject, true);
            this.mCrashItemWeapon = Prirerex.Util.GetCompontInChildren<CrashItemWeapon>(this.gameObject, true);
            this.stageItemAnimationEvent = Prirerex.Util.GetComponent<StageItemAnimatorEvent>(this.gameObject, true);
            this.effectController = Prirerex.Util.AddComponentIfNotExist<StageItemEffectController>(this.gameObject);
            // The effect controller is bound to this rock and its StageItemAnimatorEvent.
            this.effectController.Initialize(tool, this, this.stageItemAnimationEvent);

            this.animator = Prirerex.Util.GetComponent<Animator>(this.gameObject, true);
            this.animatorEvent = Prirerex.Util.AddComponentIfNotExist<Prirerex.AnimatorEvent>(this.gameObject);
            // RockAnimation subscribes to animatorEvent in its constructor, so it must be built
            // after animatorEvent is set above.
            this.rockAnimation = new RockAnimation(this);
        }

        public void MoveStart()
        {
            this.effectController.MoveStart();
        }

        public void MoveEnd()
        {
            this.gameObject.SetActive(false);
            this.effectController.MoveEnd();
            // Clearing the animation drops any pending end action, so a later animator event does
            // not raise onHideEnd for this run.
            this.rockAnimation.Clear();
        }

        private void Update()
        {
            // Casts 20 units straight down from the item position and only hits the action ground
            // layer.
            var hit = Physics2D.Raycast(
                this.stageItemPosition ,
                new Vector2(0, -1),
                20,
                1 << ActionLayer.actionGroundLayer);

            if (hit)
            {
                // The body position is the ground hit point offset by the current velocity; for
                // example, ground at (5,0) with velocity (2,-1) gives (7,-1).
                this.mBodyPosition = hit.point + this.velocity;
            }
            else
            {
                // With no ground within 20 units, the body position is simply the item position.
                this.mBodyPosition = this.stageItemPosition;
            }
        }

        /// <summary>
        /// 発射
        /// </summary>
        public void Shot(Vector2 velocity, float angular_velocity)
        {
            // 発射速度
            this.rigidbody2D.velocity = velocity;

            // 回転
            this.rigidbody2D.angularVelocity = angular_velocity;
        }

        /// <summary>
        /// 画面表示を隠す
        /// </summary>
        public void Hide()
        {
            // Both colliders are turned off before the fade, so the hiding rock can neither be hit
            // nor hurt a fighter.
            this.crashItemWeapon.gameObject.SetActive(false);
            this.weakPoint.gameObject.SetActive(false);

            this.rockAnimation.Hide(new System.Action(this.OnHideEnd));
        }

        /// <summary>
        /// スピード
        /// </summary>
        public float speed
        {
            get { return this.rigidbody2D.velocity.magnitude; }
        }

        /// <summary>
        /// 速度
        /// </summary>
        public Vector2 velocity
        {
            get { return this.rigidbody2D.velocity; }
        }

        /// <summary>
        /// ボディーの位置
        /// </summary>
        public override Vector2 bodyPosition
        {
            get
            {
                return this.mBodyPosition;
            }
            set
            {
                // Assignments are ignored with a warning; the value only comes from Update.
                Prirerex.Log.Warning ("無視");
            }
        }

        /// <summary>
        /// ダメージ
        /// </summary>
        public void Damage(CrashItemDamageActionInfo damage)
        {
            // Without a hit effect ID no effect is shown, but the death check below still runs.
            if (string.IsNullOrEmpty(damage.hitEffectID) == false)
            {
                HitEffect effect = actionTool.effectMaker.MakeHitEffect(damage.hitEffectID, false);

                if (effect != null)
                {
                    effect.playPosition = damage.hitPosition;
                    // The hit effect plays at the overlap centre computed by
                    // CrashItemDamageActionInfo.
                    effect.PlayAndDestroy(null);
                }
            }

            if (!damage.isAlive)
            {
                // Death plays the down animation instead of the fade-out, and it also ends by
                // raising onHideEnd.
                rockAnimation.Down(new System.Action(this.OnHideEnd));

                // Disabling the weapon and the weak point stops any further hits and fighter
                // attacks from this rock.
                this.crashItemWeapon.gameObject.SetActive(false);
                this.weakPoint.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 弱点
        /// </summary>
        public override StageItemWeakPoint weakPoint
        {
            get { return this.mWeakPoint; }
        }

        public RockPlug rockPlug
        {
            get
            {
                // A plug connection must be set first; the RockPlug is fetched from it on every
                // read.
                Prirerex.Log.Assert(this.plugConnection != null);

                return this.plugConnection.GetPlug<RockPlug>();
            }
        }

        public PlugConnection plugConnection { get; set; }

        public override CrashItemWeapon crashItemWeapon { get { return this.mCrashItemWeapon; } }

        /// <summary>
        /// For the base class, the crash item plug is this rock's RockPlug.
        /// </summary>
        public override CrashItemPlug crashItemPlug { get { return rockPlug; } }

        public override StageItemType stageItemType { get { return StageItemType.Rock; } }

        public Prirerex.AnimatorEvent animatorEvent { get; private set; }

        public Animator animator { get; private set; }

        /// <summary>
        /// 岩の下降が完了した
        /// </summary>
        private void OnHideEnd()
        {
            if (this.onHideEnd != null)
            {
                this.onHideEnd();
            }
        }

        /// <summary>
        /// Called by CrashItemWeapon when it touches a fighter; with no subscribers the contact has
        /// no effect.
        /// </summary>
        public override void OnAttackToFighter(FighterFigure fighter)
        {
            if (this.onAttackToFighter != null)
            {
                this.onAttackToFighter(fighter);
            }
        }

        private StageItemAnimatorEvent stageItemAnimationEvent = null;
        private StageItemEffectController effectController = null;
        private RockAnimation rockAnimation = null;
        private ActionTool actionTool = null;
        private StageItemWeakPoint mWeakPoint = null;
        private CrashItemWeapon mCrashItemWeapon = null;
        /// <summary>
        /// Written by Update every frame and zero until the first Update.
        /// </summary>
        private Vector2 mBodyPosition;
    }
}
