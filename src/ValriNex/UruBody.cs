/*
 * Drives a collectible body object. It steers toward a target Transform through a
 * MoveTowardTransform controller, plays a "get" animation and reports touches through events. The
 * MoveAnimation methods set that controller's gains and target; MoveAnimation2 first chases one
 * target with the second set of gains, and after timeToBeReplaced it switches to another target
 * with the first set. GetAnimation fires an animator trigger, and the animator event that follows
 * hides the object and runs the caller's callback once. Flags let each kind of animation start
 * only once, and the get animation also blocks moves. The static factories load one of the body
 * prefabs, chosen by matter type and the special flag.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class UruBody : MonoBehaviour, IPlugConnectable
    {
        [HeaderAttribute("比例制御値1")]
        [RangeAttribute(0.01f, 100.0f)]
        float proportionalGain1 = 8.0f;
        [RangeAttribute(0.01f, 200.0f)]
        [HeaderAttribute("最大速度1")]
        float maxVelocity1 = 15f;

        [HeaderAttribute("比例制御値2")]
        [RangeAttribute(0.01f, 100.0f)]
        float proportionalGain2 = 6.0f;
        [RangeAttribute(0f, 3.0f)]
        [HeaderAttribute("積分制御値2")]
        float integralGain2 = 0.01f;
        [HeaderAttribute("最大速度2")]
        [RangeAttribute(0.01f, 200.0f)]
        float maxVelocity2 = 25f;
        [HeaderAttribute("切り替わり時間")]
        float timeToBeReplaced = 1f;

        /// <summary>
        /// repeatTimer drives the periodic view-volume check, and waitTimer drives the delayed
        /// target switch in MoveAnimation2.
        /// </summary>
        private LogicRepeatTimer repeatTimer;
        private LogicWaitTimer waitTimer;

        private Animator mAnimatorScale;
        private Animator mAnimator;
        private AnimatorEvent animatorEvent;


        /// <summary>
        /// The callback from GetAnimation, cleared by the move methods and consumed by
        /// OnEndUruGetAnimation.
        /// </summary>
        System.Action getAction;
        public event Action<FighterFigure> onFighterTouch;
        public event Action onCircleTouch;

        GameObject goAnim;
        
        MoveTowardTransform moveTowardTransform;

        void Awake()
        {
            repeatTimer = new LogicRepeatTimer ();
            waitTimer = new LogicWaitTimer ();
            
            BoxCollider2D boxCollider = Util.GetComponent<BoxCollider2D>(gameObject);
            // A trigger collider, so overlaps reach OnTriggerEnter2D without physical collision.
            boxCollider.isTrigger = true;

            goAnim = Util.Find(gameObject, "Anim");
            mAnimator = Util.GetComponent<Animator> (goAnim);

            animatorEvent = Util.GetComponent<AnimatorEvent> (goAnim);
            // Any event from the "Anim" child's AnimatorEvent ends the get animation; its string
            // is ignored.
            animatorEvent.onEvent += OnEndUruGetAnimation;

            // The scale animator may be absent; SetViewVolume returns early when it is null.
            mAnimatorScale = Util.FindAndGetComponent<Animator> (gameObject, "AnimScale", false);

            moveTowardTransform = Util.AddComponentIfNotExist<MoveTowardTransform> (gameObject);
        }

        void OnDestroy()
        {
            if (repeatTimer != null) {
                repeatTimer.Clear ();
            }
            if (waitTimer != null) {
                waitTimer.Clear ();
            }
        }

        /// <summary>
        /// Disabling stops only the repeating view check; a pending switch on waitTimer is cleared
        /// only in OnDestroy or GetAnimation.
        /// </summary>
        void OnDisable() {
            if (repeatTimer != null) {
                repeatTimer.Clear ();
            }
        }
        public bool hasStartedMoveAnimation {
            get;
            private set;
        }

        public bool hasStartedGetAnimation {
            get;
            private set;
        }

        /// <summary>
        /// Resets only the move flag, so after a get animation has started, GetAnimation and both
        /// move methods stay blocked.
        /// </summary>
        public void Clear() {
            hasStartedMoveAnimation = false;
        }

        public void GetAnimation(System.Action end ) {
            if (hasStartedGetAnimation) {
                return;
            }
            hasStartedGetAnimation = true;

            // Activated before the trigger so the animator can play, since OnEndUruGetAnimation
            // may have hidden it.
            gameObject.SetActive (true);

            getAction = end;
            // Cancels a pending MoveAnimation2 target switch so that it cannot retarget the body
            // during the get animation.
            waitTimer.Clear ();
            mAnimator.SetTrigger ("getTrigger");
        }

        public void MoveAnimation1(Transform t) {
            // A move is ignored while another move or the get animation has started.
            if (hasStartedMoveAnimation 
                || hasStartedGetAnimation) {

                return;
            }
            hasStartedMoveAnimation = true;

            moveTowardTransform.proportionalGain = proportionalGain1;
            moveTowardTransform.maxVelocity = maxVelocity1;
            moveTowardTransform.targetTransform = t;
            moveTowardTransform.StartMovement ();
            

            gameObject.SetActive (true);

            getAction = null;

            mAnimator.SetBool("moveFlg", true);
        }

        public void MoveAnimation2(Transform t1, Transform t2) {
            if (hasStartedMoveAnimation 
                || hasStartedGetAnimation) {

                return;
            }
            hasStartedMoveAnimation = true;
            // Reset before setting the gains; the integral gain is set only in this second mode.
            moveTowardTransform.ResetParam ();

            moveTowardTransform.proportionalGain = proportionalGain2;
            moveTowardTransform.integralGain = integralGain2;
            moveTowardTransform.maxVelocity = maxVelocity2;
            moveTowardTransform.targetTransform = t2;
            moveTowardTransform.StartMovement ();

            getAction = null;
            gameObject.SetActive(true);

            mAnimator.SetBool("moveFlg", true);

            // After timeToBeReplaced seconds (1 by default), the chase moves to t1 with the first
            // mode's gain and speed cap, without calling StartMovement again.
            waitTimer.Start(timeToBeReplaced, _n => {
                moveTowardTransform.ResetParam ();

                moveTowardTransform.proportionalGain = proportionalGain1;
                moveTowardTransform.maxVelocity = maxVelocity1;
                moveTowardTransform.targetTransform = t1;
            });
        }



        /// <summary>
        /// Hides the body, then clears getAction before invoking it, so the callback runs at most
        /// once even if the animator sends another event.
        /// </summary>
        private void OnEndUruGetAnimation(string str) {
            gameObject.SetActive(false);
            if (getAction != null) {
                System.Action a = getAction;
                getAction = null;
                a ();
            }
        }

        public void SetViewVolume(ActionToolCamera c) {
            if (mAnimatorScale == null) {
                return;
            }

            // Clearing first stops repeated calls from stacking timers; every 0.25 s the scale
            // flag follows whether the body is inside the camera's view volume.
            repeatTimer.Clear ();
            repeatTimer.Start (0.25f, _n => {
                mAnimatorScale.SetBool("scaleUp", c.InViewVolume (transform.position));
            });
        }

        public PlugConnection plugConnection {get;set;}

        /// <summary>
        /// A fighter collider is checked first, so a collider carrying both components raises only
        /// onFighterTouch.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collider)
        {
            FighterUruCollider uruCollider = collider.gameObject.GetComponent<FighterUruCollider> ();
            if (uruCollider != null) {
                if (onFighterTouch != null) {
                    onFighterTouch (uruCollider.figure);
                }
                return;
            }

            TouchCircle circle = collider.gameObject.GetComponent<TouchCircle> ();
            if (circle != null) {
                if (onCircleTouch != null) {
                    onCircleTouch ();
                }
                return;
            }
        }

        /// <summary>
        /// Chooses the prefab name from matter type and the special flag under
        /// ActionPart/Prefab/Stage/Uru/; another type logs an error and leaves the name empty.
        /// </summary>
        public static UruBody MakeUruBody(bool special, MatterType mattertype) {
            string objName = string.Empty;
            switch (mattertype) {
            case MatterType.Fire:
                objName = special ? "UruBodySpecialFire" : "UruBodyNormalFire";
                break;
            case MatterType.Sky:
                objName = special ? "UruBodySpecialSky" : "UruBodyNormalSky";
                break;
            case MatterType.Water:
                objName = special ? "UruBodySpecialWater" : "UruBodyNormalWater";
                break;
            case MatterType.Wind:
                objName = special ? "UruBodySpecialWind" : "UruBodyNormalWind";
                break;
            default:
                Log.Error("mattertype:{0}", mattertype);
                break;
            }

            GameObject badyobj = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Stage/Uru/" + objName);

            return Util.GetComponent<UruBody>(badyobj);
        }

        /// <summary>
        /// Same choice as MakeUruBody, but from the UruYuba folder, with a "Yuba" suffix on each
        /// name.
        /// </summary>
        public static UruBody MakeUruBodyYuba(bool special, MatterType mattertype) {
            string objName = string.Empty;
            switch (mattertype) {
            case MatterType.Fire:
                objName = special ? "UruBodySpecialFireYuba" : "UruBodyNormalFireYuba";
                break;
            case MatterType.Sky:
                objName = special ? "UruBodySpecialSkyYuba" : "UruBodyNormalSkyYuba";
                break;
            case MatterType.Water:
                objName = special ? "UruBodySpecialWaterYuba" : "UruBodyNormalWaterYuba";
                break;
            case MatterType.Wind:
                objName = special ? "UruBodySpecialWindYuba" : "UruBodyNormalWindYuba";
                break;
            default:
                Log.Error("mattertype:{0}", mattertype);
                break;
            }

            GameObject badyobj = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Stage/UruYuba/" + objName);

            return Util.GetComponent<UruBody>(badyobj);
        }
    }
}
