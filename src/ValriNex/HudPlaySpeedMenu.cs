/*
 * Playback speed toggle built from three child objects, SpeedX1, SpeedX2 and SpeedX4; only the one
 * for the current SpeedType is shown. Pressing the shown object's button advances to the next
 * speed, from 1 to 2 to 4 and back to 1, then raises onChange. playSpeed turns the current type
 * into a multiplier.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class HudPlaySpeedMenu : MonoBehaviour
    {
        public System.Action onChange;

        GameObject goSpeedX1;
        GameObject goSpeedX2;
        GameObject goSpeedX4;
        UIButton button1;
        UIButton button2;
        UIButton button4;
        SpeedType speedType;

        public enum SpeedType
        {
            None,
            Speed1,
            Speed2,
            Speed4,
        }

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            goSpeedX1 = Prirerex.Util.Find(this.gameObject, "SpeedX1");
            goSpeedX2 = Prirerex.Util.Find(this.gameObject, "SpeedX2");
            goSpeedX4 = Prirerex.Util.Find(this.gameObject, "SpeedX4");

            button1 = Prirerex.Util.FindAndGetComponent<UIButton>(goSpeedX1, "Button");
            button2 = Prirerex.Util.FindAndGetComponent<UIButton>(goSpeedX2, "Button");
            button4 = Prirerex.Util.FindAndGetComponent<UIButton>(goSpeedX4, "Button");

            // Each button belongs to the object that is visible at that speed, so it selects the
            // next speed in the cycle rather than its own.
            EventDelegate.Set(button1.onClick, () => OnClickSpeedButton(SpeedType.Speed2)); // 逆に見える
            EventDelegate.Set(button2.onClick, () => OnClickSpeedButton(SpeedType.Speed4)); // 逆に見える
            EventDelegate.Set(button4.onClick, () => OnClickSpeedButton(SpeedType.Speed1)); // 逆に見える
            SetSpeedType(SpeedType.Speed1);
        }

        public void SetSpeedType(SpeedType type)
        {
            this.speedType = type;
            // With SpeedType.None all three objects are hidden.
            Prirerex.FadeSetActive.Get(goSpeedX1).SetActive(type == SpeedType.Speed1);
            Prirerex.FadeSetActive.Get(goSpeedX2).SetActive(type == SpeedType.Speed2);
            Prirerex.FadeSetActive.Get(goSpeedX4).SetActive(type == SpeedType.Speed4);
        }

        public void SetSpeedType124(SpeedType type)
        {
            // Anything other than the three real speeds, including None, becomes Speed1, so this
            // call always leaves one object shown.
            if (type != SpeedType.Speed1 && type != SpeedType.Speed2 && type != SpeedType.Speed4)
            {
                type = SpeedType.Speed1;
            }
            SetSpeedType(type);
        }

        public SpeedType GetSpeedType()
        {
            return speedType;
        }

        public void SetButtonEnabled(bool flg)
        {
            this.button1.isEnabled = flg;
            this.button2.isEnabled = flg;
            this.button4.isEnabled = flg;
        }

        public float playSpeed
        {
            get
            {
                switch (this.speedType)
                {
                    case SpeedType.Speed1:
                        return 1;
                    case SpeedType.Speed2:
                        return 2;
                    case SpeedType.Speed4:
                        return 4;
                    // None counts as normal speed.
                    case SpeedType.None:
                        return 1;
                    default:
                        Prirerex.Log.Warning("不明なタイプ:{0}", SpeedType.None);
                        return 1;
                }
            }
        }

        void OnClickSpeedButton(SpeedType type)
        {
            // While the type is None, clicks are ignored and onChange is not raised.
            if (speedType == SpeedType.None)
                return;
            SetSpeedType(type);
            if (this.onChange != null)
                this.onChange();
        }
    }
}
