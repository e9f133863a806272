/*
 * Sets this object's local rotation from one of two Euler angles set in the inspector, chosen by
 * facing.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /** 左右で回転量を変えるやつ */
    public class FacingRotation : MonoBehaviour {
		[HeaderAttribute("右向き時の回転量")]
		public			Vector3		rRotation = new Vector3(0, 0, 0);
		[HeaderAttribute("左向き時の回転量")]
		public			Vector3		lRotation = new Vector3(0, 0, 0);

        private			Transform	mTransform;

        public void SetFacing(Facing facing) {
            // The transform is fetched once, on the first call, and cached.
            if (mTransform == null) mTransform = Util.GetComponent<Transform>(gameObject, true);            
            if (facing == Facing.R) {
                mTransform.localRotation = Quaternion.Euler(rRotation);
            } else {
                mTransform.localRotation = Quaternion.Euler(lRotation);
            }
        }
    }
}
