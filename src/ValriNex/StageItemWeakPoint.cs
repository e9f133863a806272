/*
 * Turns a stage item's hittable weak point into a trigger BoxCollider2D. The collider is switched
 * off while the point is invincible. Invincibility comes from either a flag set from outside or a
 * timed window, and the collider stays off while either one holds. Setup runs lazily, so the
 * public accessors and setters work even before Awake has run on this object.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ステージアイテムの弱点
	/// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class StageItemWeakPoint : MonoBehaviour
    {
        private BoxCollider2D mBoxCollider2D;
        private LogicWaitTimer logicWaitTimer;
        private StageItem mStageItem;
        private bool initializedFlg = false;
        /// <summary>
        /// Both flags feed UpdateInvincible, and neither one clears the other.
        /// </summary>
        private bool mInvincible = false;   // ユーザーが無敵にするためのフラグ
        private bool mTimerInvincible = false;  // タイマーによる一時無敵

        void Awake()
        {
            Initialize();
        }

        void OnDestroy()
        {
            // Clearing stops a pending timer from calling back after the object is gone; while the
            // object is only turned off, the timer runs on and still ends the timed invincibility.
            if (logicWaitTimer != null)
                logicWaitTimer.Clear();
        }

        private void Initialize()
        {
            // Awake and every accessor call this, so the guard makes sure setup runs only once.
            if (initializedFlg) return;
            initializedFlg = true;
            mInvincible = false;
            mTimerInvincible = false;
            logicWaitTimer = new LogicWaitTimer();

            // 自分の弱点が親に逃げているはず
            mStageItem = this.gameObject.GetComponentFromParent<StageItem>();

            // 自分の当たり判定
            mBoxCollider2D = this.gameObject.GetComponent<BoxCollider2D>(true);

            // As a trigger, the weak point detects overlaps without pushing other bodies.
            mBoxCollider2D.isTrigger = true;
        }

        public Vector2 position { get { return this.transform.position; } }

        public StageItem stageItem
        {
            get
            {
                Initialize();
                return mStageItem;
            }
        }

        public BoxCollider2D boxCollider2D
        {
            get
            {
                Initialize();
                return mBoxCollider2D;
            }
        }

        // 外部から無敵状態にする
        public bool invincible { get { return mInvincible; } set { Initialize(); mInvincible = value; UpdateInvincible(); } }

        // 外部から一定時間無敵状態にする(タイマーが経過したら解除)
        public void SetInvincibleTimer(float second)
        {
            // Calling this again restarts the window rather than extending it. For example,
            // calling with 2 and then with 1 half a second later ends the window 1.5 seconds after
            // the first call.
            Initialize();
            mTimerInvincible = true;
            logicWaitTimer.Clear();
            logicWaitTimer.Start(second, (_n) =>
            {
                mTimerInvincible = false;
                UpdateInvincible();
            });
        }

        private void UpdateInvincible()
        {
            // どっちかが1でもあった場合は無敵状態にしておく
            mBoxCollider2D.enabled = !(mInvincible || mTimerInvincible);
        }
    }
}
