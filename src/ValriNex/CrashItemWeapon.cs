/*
 * Attack collider of a crash item. On Awake it moves itself and its children to the Action layer.
 * When its trigger meets a fighter's weak point, it passes that fighter to the owning CrashItem's
 * OnAttackToFighter. The owning item and the box collider are looked up on first use and cached.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// 障害物の重量判定
    /// </summary>
    public class CrashItemWeapon : MonoBehaviour
    {
        private void Awake() 
        {
            Prirerex.Util.SetLayerRecursive(this.gameObject, Prirerex.Util.NameToLayer("Action"));
        }

        public CrashItem crashItem
        {
            get
            {
                if (this.mCrashItem == null)
                {
                    // Searched up the hierarchy, so the weapon can sit on a child of its
                    // CrashItem.
                    this.mCrashItem = Prirerex.Util.GetComponentInParent<CrashItem>(this.gameObject, true);
                }

                return this.mCrashItem;
            }
        }

        public BoxCollider2D boxCollider2D
        {
            get
            {
                if (this.mBoxCollider2D == null)
                {
                    this.mBoxCollider2D = Prirerex.Util.GetComponent<BoxCollider2D>(this.gameObject, true);
                }

                return this.mBoxCollider2D;
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            var weakpoint = Prirerex.Util.GetComponent<StageItemWeakPoint>(
                collider.gameObject, false);

            // Colliders without a weak point are ignored, and weak points of stage items other
            // than fighters fall through without effect.
            if (weakpoint == null)
            {
                return;
            }

            if (weakpoint.stageItem.stageItemType == StageItemType.FighterFigure)
            {
                Prirerex.Log.Assert(
                    (weakpoint.stageItem as FighterFigure) != null);

                this.crashItem.OnAttackToFighter(weakpoint.stageItem as FighterFigure);
            }
        }

        private BoxCollider2D mBoxCollider2D = null;
        private CrashItem mCrashItem = null;
    }
}
