/*
 * Shows or hides an assigned accessory from the mEnable flag and the game time scale, checking
 * every frame once SetAccessory has enabled the component.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /** 所属アクセサリのenableやdisableを切り替えるコンポーネント */
    public class AccessoryEnable : MonoBehaviour {

        public bool mEnable = true;

        private bool accessoryActiveFlg;
        private Accessory accessory;

        void Awake() {
            // Update dereferences the accessory, so the component stays off until SetAccessory
            // supplies one.
            if (accessory == null) enabled = false;
        }

        public void SetAccessory(Accessory a) {
            if (a == null) {
                enabled = false;
                accessory = null;
                return;
            }
            enabled = true;
            accessory = a;
            accessoryActiveFlg = mEnable;
            accessory.gameObject.SetActive(accessoryActiveFlg);
        }

        void Update() {
            if (accessoryActiveFlg != GetAccessoryActive()) {
                accessoryActiveFlg = GetAccessoryActive();
                accessory.gameObject.SetActive(accessoryActiveFlg);
            }
        }

        private bool GetAccessoryActive() {
            // While time is stopped, the current state is kept. Otherwise the accessory is shown
            // only when mEnable is set and timeScale is at most 1; for example, timeScale 2 hides
            // it.
            if (Time.timeScale <= 0.0f) return accessoryActiveFlg;
            return mEnable && 1.0f >= Time.timeScale;
        }
    }
}
