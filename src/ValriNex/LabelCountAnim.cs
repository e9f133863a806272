/*
 * Number label that can count to a new value. SetValue records the target in nowValue at once;
 * with animation a coroutine steps the shown number toward it over 0.5 seconds, holds for another
 * 0.5 seconds, then clears nowAnimation and raises onFinished, and without animation the number is
 * set directly and onFinished is not raised.
 */
using System;
using System.Collections;

namespace ValriNex
{
    [UnityEngine.RequireComponent(typeof(UILabel))]
    public class LabelCountAnim : UnityEngine.MonoBehaviour
    {
        private const float LabelUpdateDuration = 0.5f;
        private const float LabelUpdateWait = 0.5f;

        private UILabel uiLabel;
        public Action<LabelCountAnim> onFinished;
        private Prirerex.FrameCoroutine frameCoroutine;

        private void Awake()
        {
            nowAnimation = false;
            frameCoroutine = new Prirerex.FrameCoroutine();
            displayValue = 0;
            nowValue = 0;
            uiLabel = Prirerex.Util.GetComponent<UILabel>(gameObject);
            uiLabel.text = "0";
        }

        private void OnDestroy()
        {
            if (frameCoroutine != null) {
                frameCoroutine.Clear();
            }
        }

        public bool nowAnimation {
            get;
            private set;
        }

        public int nowValue {
            get;
            private set;
        }
        
        public int displayValue {
            get;
            private set;
        }

        public void SetValue(int n, bool anim)
        {
            nowValue = n;
            // Stopping the previous coroutine first means a new value restarts the count from
            // whatever number is currently shown.
            frameCoroutine.Clear();
            if (anim) {
                nowAnimation = true;
                frameCoroutine.Start(TextUpdateCoroutine(n));
            } else {
                nowAnimation = false;
                frameCoroutine.Clear();
                SetValuePriv(n);
            }
        }

        private System.Collections.IEnumerator TextUpdateCoroutine(int endvalue)
        {
            int startvalue = displayValue;
            // Real time is used, so the count runs its full length even when Time.timeScale is
            // zero or slowed.
            float start_time = UnityEngine.Time.realtimeSinceStartup;
            while (UnityEngine.Time.realtimeSinceStartup - start_time < LabelUpdateDuration) {
                // The value is truncated toward zero: from 10 to 30, a quarter second in gives
                // Lerp 20.0 and shows 20, and the exact end value is written after the loop.
                int n = (int)UnityEngine.Mathf.Lerp(startvalue, endvalue, (UnityEngine.Time.realtimeSinceStartup - start_time) / LabelUpdateDuration);
                SetValuePriv(n);
                yield return 0;
            }
            SetValuePriv(endvalue);

            start_time = UnityEngine.Time.realtimeSinceStartup;
            while (UnityEngine.Time.realtimeSinceStartup - start_time < LabelUpdateWait) {
                yield return 0;
            }

            nowAnimation = false;
            if (onFinished != null) {
                onFinished(this);
            }
        }

        private void SetValuePriv(int n)
        {
            // Skipping an unchanged value avoids rewriting the label text on frames where the
            // count has not moved.
            if (displayValue == n) {
                return;
            }

            displayValue = n;
            uiLabel.text = string.Format("{0}", n);
        }
    }
}
