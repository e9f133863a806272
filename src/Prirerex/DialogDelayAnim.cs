/*
 * Once the dialog's show animation ends, activates objTarget, or does nothing when objTarget is
 * unassigned.
 */
using UnityEngine;

namespace Prirerex {

    public class DialogDelayAnim : MonoBehaviour {

        [Header("アニメーションオブジェクト")]
        public GameObject objTarget;

        public void OnDialogShowAnimationEnd() {
            if (objTarget == null) {
                return;
            }
            objTarget.SetActive(true);
        }
    }
}
