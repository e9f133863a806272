/*
 * Swings a trigger-collider beam from a start angle to an end angle over moveDuration while
 * pinning its position to a followed transform. StartMove sets up the sweep and a looping sound,
 * and FixedUpdate advances the sweep until the duration has elapsed, then stops the sound and
 * raises onEnd. Hits on objects carrying StageItemWeakPoint are reported through onHitStageItem
 * for the listener to handle.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;

namespace ValriNex
{
    /** ビーム */
    [RequireComponent(typeof(Rigidbody2D))]
    public class Beam : StageItem, IPlugConnectable {
        // ----------------------------------------
        #region Variable

        public bool				moveFlg { get; private set; }
        public PlugConnection	plugConnection { get; set; }
        public BoxCollider2D	boxCollider2D { get; private set; }
        private Rigidbody2D		mRigidbody2D;
        private Transform		mTransform;

        [HeaderAttribute("回転時間")]
        public float			moveDuration = 1.0f;						/**< 回転時間 */
        [HeaderAttribute("開始")]
        public float			zRotationStart;								/**< 開始回転角 */
        [HeaderAttribute("終了")]
        public float			zRotationEnd;								/**< 終了回転角 */
        [HeaderAttribute("ビーム発生待ちサウンド")]
        [SoundSEIDAttribute]
        public string			waitSEID;									/**< SEID */
        [HeaderAttribute("ビーム発射時サウンド")]
        [SoundSEIDAttribute]
        public string			flushSEID;									/**< SEID */

        private float			progressTime;
        private Transform		stickyTransform;
        private SoundMaker		soundMaker;
        private float			moveZRotationStart;
        private float			moveZRotationEnd;
        private int				flushSESerial;
        private int				waitSESerial;

        #endregion


        // ----------------------------------------
        #region Method
        public event Action<Beam, StageItem> onHitStageItem;
        public event Action onEnd;

        /** @override */
        void Awake() {
            boxCollider2D = Util.GetComponent<BoxCollider2D>(gameObject, true);
            // The collider only detects overlaps, so hits arrive through OnTriggerEnter2D.
            boxCollider2D.isTrigger = true;
            mRigidbody2D = Util.GetComponent<Rigidbody2D>(gameObject, true);
            mTransform = Util.GetComponent<Transform>(gameObject, true);
            moveFlg = false;
        }

        void OnDestroy() {
            // Stops the flush sound if the beam is destroyed partway through a sweep.
            SoundUtil.Stop(flushSESerial);
        }

        /** ビーム移動開始 */
        public void StartMove(Transform stickytransform, SoundMaker soundmaker, Facing facing) {
            moveFlg = true;
            soundMaker = soundmaker;
            stickyTransform = stickytransform;
            // Left facing mirrors both angles: with zRotationStart 30 and zRotationEnd -60, facing
            // L sweeps from -30 to 60.
            moveZRotationStart = facing == Facing.R ? zRotationStart : -zRotationStart;
            moveZRotationEnd = facing == Facing.R ? zRotationEnd : -zRotationEnd;
            mTransform.rotation = Quaternion.Euler(0.0f, 0.0f, moveZRotationStart);
            Vector2 v = stickyTransform.position;
            // Only x and y follow the sticky transform; the beam keeps its own z.
            mTransform.position = new Vector3(v.x, v.y, mTransform.position.z);
            progressTime = 0.0f;
            // The serial is kept so the loop can be stopped at the end of the sweep or on destroy.
            flushSESerial = SoundUtil.PlayLoopSE(soundMaker.GetSE(flushSEID), 0.0f);
        }

        /** @override */
        void FixedUpdate() {
            if (!moveFlg) return;
            progressTime += Time.fixedDeltaTime;
            // progressTime / moveDuration is the fraction of the sweep done; with moveDuration 1
            // and a 0.02 s step, the first step uses 0.02.
            float ang = LerpEaseIn.Calc(moveZRotationStart, moveZRotationEnd, progressTime / moveDuration);
            mTransform.rotation = Quaternion.Euler(0.0f, 0.0f, ang);

            Vector2 v = stickyTransform.position;
            mTransform.position = new Vector3(v.x, v.y, mTransform.position.z);
            // The last step can overshoot, so that step's angle comes from a fraction above 1
            // before the sweep ends.
            if (progressTime >= moveDuration) {
                SoundUtil.Stop(flushSESerial);
                moveFlg = false;
                progressTime = 0.0f;
                if (onEnd != null) {
                    onEnd();
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collider) {
            GameObject hit = collider.gameObject;
            // Objects without a weak point are ignored.
            StageItemWeakPoint weakpoint = Util.GetComponent<StageItemWeakPoint>(hit, false);
            if (weakpoint == null) {
                return;
            }

            if (onHitStageItem != null) {
                onHitStageItem(this, weakpoint.stageItem);
            }
        }


        #endregion


        // ----------------------------------------
        #region Override

        public override StageItemType stageItemType { get { return StageItemType.Bullet; } }
        
        #endregion 
    }
}
