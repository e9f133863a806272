/*
 * Drives a countdown gauge. StartCountDown records the start and end times on an ITime clock, and
 * while the component is enabled, Update refreshes the sprite fill and the label with the time
 * left. When time runs out, the component disables itself and fires the end callback once. Awake
 * must run first to find the Label and Gauge children, and it leaves the gauge disabled. Clear
 * stops the gauge and drops the callback without firing it.
 */
using UnityEngine;
using System;

namespace ValriNex
{
    public class CrashItemTimeGauge : MonoBehaviour
    {
        public void Clear()
        {
            this.enabled = false;
            this.endCountDown = null;
        }

        public void StartCountDown(Prirerex.ITime itime, float timelimit, System.Action endcountdown)
        {
            this.iTime = itime;
            this.startTime = itime.time;
            // The end time is absolute on the same clock; for example, a start of 12.0 and a limit
            // of 30 gives 42.0.
            this.timeUpTime = (this.startTime + timelimit);
            this.endCountDown = endcountdown;
            this.enabled = true;

            // Draws the full gauge at once instead of waiting for the next Update.
            UpdateUI();
        }

        private void Awake()
        {
            this.gaugeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(this.gameObject, "Label", true);
            this.uiSprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "Gauge", true);
            this.iTime = null;
            this.enabled = false;
        }

        private void Update()
        {
            UpdateUI();
        }

        private void UpdateUI()
        {
            if (this.iTime == null)
            {
                return;
            }

            float maxtime = this.timeUpTime - this.startTime;
            // Clamped at zero so the fill and the label never go negative; for example, timeUpTime
            // 42 with the clock at 45 gives 0.
            float currenttime = Math.Max(
                0,
                (this.timeUpTime - this.iTime.time));

            this.uiSprite.fillAmount = currenttime / maxtime;
            // The label shows the remaining time rounded to a whole number, so 4.6 shows as 5.
            this.gaugeLabel.text = string.Format("{0}", Mathf.RoundToInt(currenttime));

            if (currenttime <= 0)
            {
                this.enabled = false;

                if (this.endCountDown != null)
                {
                    // The field is cleared before the call, so the callback fires only once, and a
                    // callback that starts a new countdown keeps its new callback.
                    var temp = this.endCountDown;

                    this.endCountDown = null;

                    temp();
                }
            }
        }

        private System.Action endCountDown = null;
        private UILabel gaugeLabel = null;
        private UISprite uiSprite = null;

        private Prirerex.ITime iTime = null;
        private float startTime = 0;
        private float timeUpTime = 0;
    }
}
