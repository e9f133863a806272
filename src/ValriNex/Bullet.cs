/*
 * Moves a projectile with its Rigidbody2D and reports, through events, ground contact seen by a
 * child GroundHitTrigger and hits on weak points. If velocityRotationFlg is set, it turns to face
 * its velocity on every physics step. Reflect throws it back at a random angle and speed with
 * gravity, sets reflectFlg and can spawn an effect at the hit point; StopMove freezes it and
 * leaves only trail renderers visible.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;

namespace ValriNex
{
    /** 弾 */
    [RequireComponent(typeof(Rigidbody2D))]
    public class Bullet : StageItem, IPlugConnectable {
        // ----------------------------------------
        #region Variable

        public event Action<Bullet>			onHitGround;
        public event Action<Bullet, StageItem>	onHitStageItem;

        [HeaderAttribute("移動速度に合わせて回転させる")]
        public bool velocityRotationFlg;

        [HeaderAttribute("戦士に当たって跳ね返ったときの速度範囲")]
        public float rapelMaxSpeed = 20;
        public float rapelMinSpeed = 10;
        [HeaderAttribute("戦士に当たって跳ね返ったときの反射角度範囲")]
        [RangeAttribute(0.0f, 180.0f)]
        public float rapelMinAngle;
        [RangeAttribute(0.0f, 180.0f)]
        public float rapelMaxAngle = 90;

        public PlugConnection plugConnection { get; set; } /**< 使われているPlugConnectionの参照 */
        public BoxCollider2D boxCollider2D { get; private set; } /**< 使われているboxCollider2Dの参照 */
        public float gravityScale {
            get { return mRigidbody2D.gravityScale; }
            set {
                mRigidbody2D.gravityScale = value;
            }
        }
        public string		reflectEtcEffect { get; set; } /**< エフェクトタグ */
        public bool			reflectFlg { get; private set; } /**< 跳ね返りフラグ */

        private Rigidbody2D	mRigidbody2D;
        private Transform	mTransform;
        private GroundHitTrigger	groundHitTrigger;

        #endregion


        // ----------------------------------------
        #region Method

        /** @override */
        void Awake() {
            reflectEtcEffect = string.Empty;
            reflectFlg = false;

            // The child named GroundHitTrigger is looked up, and its ground event is relayed as
            // onHitGround with this bullet.
            groundHitTrigger = Util.FindAndGetComponent<GroundHitTrigger>(gameObject, "GroundHitTrigger", true);
            groundHitTrigger.onHitGround += OnHitGround;
            boxCollider2D = Util.GetComponent<BoxCollider2D>(gameObject, true);
            boxCollider2D.isTrigger = true;
            mRigidbody2D = Util.GetComponent<Rigidbody2D>(gameObject, true);
            mTransform = Util.GetComponent<Transform>(gameObject, true);
            // Applies the initial rotation from any velocity the body already has at Awake.
            UpdateDirection();
        }

		/** @override */
        void FixedUpdate() {
			UpdateDirection();
        }
        /** 回転方向の調整 */
        public void UpdateDirection() {
            
            if (!velocityRotationFlg) return;

			// At zero velocity the last rotation is kept, so a stopped bullet does not snap to 0
			// degrees. For example, velocity (0, -1) gives -90 degrees.
			if (mRigidbody2D.velocity.sqrMagnitude > 0) {
				mTransform.rotation = Quaternion.Euler(0, 0,
													   Mathf.Atan2(mRigidbody2D.velocity.y, mRigidbody2D.velocity.x) * Mathf.Rad2Deg);
			}
        }

        /** 移動をやめる */
        public void StopMove(){
            // Once kinematic, the body no longer responds to gravity or forces, and with its
            // collider off it reports no more hits.
            mRigidbody2D.isKinematic = true;
            boxCollider2D.enabled = false;
			foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>()) {             
				// Trail renderers are switched on and every other renderer off, so only the trail
				// remains visible.
				if (renderer is TrailRenderer) renderer.enabled = true;
				else renderer.enabled = false;

			}
		}

		/** はね返り */
		public void Reflect(EffectMaker effectmaker, Vector2 hitposition)
        {
			reflectFlg = true;
            float ang;
			// A bullet moving right gets an angle in [rapelMinAngle, rapelMaxAngle]; any other
			// bullet gets the mirrored negative range.
			if (mRigidbody2D.velocity.x > 0) {
				ang = ActionUtil.RandomRangeFloat(rapelMinAngle, rapelMaxAngle);
			} else {
				ang = ActionUtil.RandomRangeFloat( -rapelMaxAngle, -rapelMinAngle);
			}
			Quaternion rot = Quaternion.Euler(0, 0, ang);
			// Rotating up by ang counterclockwise means 90 gives (-1, 0), so a bullet moving right
			// is thrown back to the left, while -90 gives (1, 0).
			Vector2 refvelocity = (Vector2)(rot * Vector2.up);
			float   spd = ActionUtil.RandomRangeFloat(rapelMinSpeed, rapelMaxSpeed);
			// The speed is halved: a roll of 20 gives a magnitude of 10.
			mRigidbody2D.velocity = refvelocity * spd * 0.5f;
			mRigidbody2D.gravityScale = 1.0f;
            // The effect is made only when a tag is set and MakeEtcEffect returns one.
            if (!string.IsNullOrEmpty(reflectEtcEffect)) {
				EtcEffect etceffect = effectmaker.MakeEtcEffect(reflectEtcEffect, false);
				if (etceffect != null) {
                    etceffect.SetFixedPositionEffectZ(hitposition);
                    etceffect.PlayAndDestroy(null);
                }     
			}
		}

        // ----------------------------------------
        #region EventProcess

        void OnHitGround(GroundHitTrigger t) {
            if (onHitGround != null) {
                onHitGround(this);
            }
        }

        void OnTriggerEnter2D(Collider2D collider) {
            GameObject hit = collider.gameObject;
            StageItemWeakPoint weakpoint = Util.GetComponent<StageItemWeakPoint>(hit, false);
            if (weakpoint == null) {
                return;
            }

            if (onHitStageItem != null) {
                onHitStageItem(this, weakpoint.stageItem);
            }
        }
        #endregion

        #endregion



        // ----------------------------------------
        #region Override
        public override StageItemType stageItemType { get { return StageItemType.Bullet; } }
        #endregion
    }


}
