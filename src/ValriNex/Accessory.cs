/*
 * Shows one of two child variants, named "L" and "R", according to facing, and forwards a shared
 * alpha to both. Awake attaches an AccessoryAlphaChange to each child and then applies the initial
 * facing, so facing and alpha work only after Awake has run. SetConstraint hands a figure object
 * to every AccessoryConstraint below this object.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class Accessory : MonoBehaviour {
        // ----------------------------------------
        #region Variable

        private AccessoryAlphaChange objectL;
        private AccessoryAlphaChange objectR;

        private float		mAlpha;
        private Facing		mFacing = Facing.R;

        #endregion


        // ----------------------------------------
        #region Method

        void Awake() {
            mAlpha = 1.0f;
            // Both children are looked up with Util.Find given true, and UpdateFacing then asserts
            // that both were obtained.
            objectL = Util.AddComponentIfNotExist<AccessoryAlphaChange>(Util.Find(gameObject, "L", true));
            objectR = Util.AddComponentIfNotExist<AccessoryAlphaChange>(Util.Find(gameObject, "R", true));
            UpdateFacing(mFacing);
        }

        /** 依存関係の楔をつなげる */
        public void SetConstraint(GameObject fig) {
            var constraints = gameObject.GetComponentsInChildren<AccessoryConstraint>(true);
            // Passing true to GetComponentsInChildren includes inactive children, so the
            // constraints on the hidden side are wired as well.
            foreach (var constraint in constraints) {
                constraint.SetConstraint(fig);
            }
        }

        #endregion


        // ----------------------------------------
        #region Accessor

        public float alpha {
            get { return mAlpha; }
            set {
                // Both sides receive the value even while one is inactive; AccessoryAlphaChange
                // stores it and applies it when that side is shown again.
                mAlpha = value;
                objectL.alpha = value;
                objectR.alpha = value;
            }
        }
        public Facing facing {
            get { return mFacing; }
            set {
                // Setting the current facing again does nothing, so the children are not toggled
                // for no reason.
                if (mFacing == value) return;
                UpdateFacing(value);
            }
        }

        #endregion


        // ----------------------------------------
        #region Private

        private void UpdateFacing(Facing _facing) {
            Log.Assert(objectL != null && objectR != null);
            mFacing = _facing;
            // Only L is active for Facing.L, and only R is active for Facing.R.
            objectL.gameObject.SetActive(mFacing == Facing.L);
            objectR.gameObject.SetActive(mFacing == Facing.R);
        }
		
		#endregion
	}
}
