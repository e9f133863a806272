/*
 * Counts a UILabel's number up to a target over unscaled time. SetValue either sets the number at
 * once or starts TextUpdateCoroutine on a frame coroutine, and SkipAnimation jumps to the stored
 * target. nowValue is the target and displayValue is what the label shows. onFinished fires only
 * when counting runs to its end, not on a skip or an instant set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValriNex.Result
{
	[RequireComponent(typeof(UILabel))]
    public class ScoreCountAnim : MonoBehaviour
    {
        public bool nowAnimation {get; private set;}
        public System.Action<ScoreCountAnim> onFinished;
		public int nowValue {get; private set;}
        public int displayValue{get;private set;}

        private UILabel uiLabel;
        private Prirerex.FrameCoroutine frameCoroutine;

        private void Awake()
        {
        	nowAnimation = false;
            frameCoroutine = new Prirerex.FrameCoroutine();
        	displayValue = 0;
			nowValue = 0;
            uiLabel = Prirerex.Util.GetComponent<UILabel>(gameObject, true);
            // The label text matches displayValue so the first count starts from zero.
            uiLabel.text = "0";
        }

        private void OnDestroy()
        {
            if(frameCoroutine!=null) { frameCoroutine.Clear(); }
        }

        public void SetValue(int n, float maxdulation, float perdulation, bool anim)
        {
			nowValue = n;
            // Any running count is cancelled first, so a new target takes over from the number
            // currently shown.
            frameCoroutine.Clear();
            if(anim)
            {
				nowAnimation = true;
                frameCoroutine.Start(TextUpdateCoroutine(n, maxdulation, perdulation));
            }
            else
            {
            	nowAnimation = false;
                frameCoroutine.Clear();
                SetValuePriv(n);                
            }
        }

        public void SkipAnimation()
        {
        	if(!nowAnimation){return;}
            frameCoroutine.Clear();
			SetValuePriv(nowValue);
        	nowAnimation = false;
        }

        private IEnumerator TextUpdateCoroutine(int endvalue, float maxdulation, float perdulation)
        {
			float t= 0.0f;
			// Time grows with the distance and is capped by maxdulation, e.g. 0 to 150 at 0.01
			// takes 1.5 and 0 to 500 is capped to 2; if the target is not above the shown value,
			// the loop is skipped and the value is set at once.
			float dulation = Mathf.Min(maxdulation, (endvalue - displayValue) * perdulation);
			int startvalue = displayValue;
			while(t<dulation)
			{
				// Unscaled time keeps the count independent of Time.timeScale.
				t += Time.unscaledDeltaTime;
				// The cast truncates, so intermediate values round down.
				int n = (int)Mathf.Lerp(startvalue, endvalue, t / dulation);
				SetValuePriv(n);
				yield return 0;
			}
			nowAnimation = false;
			// Ends exactly on the target even if the last frame overshot the duration.
			SetValuePriv(endvalue);

            if(onFinished != null)
            {
                onFinished.Invoke(this);
            }
        }

        private void SetValuePriv(int n)
        {
			// Skips rewriting the label when the number has not changed.
			if(displayValue == n){return;}
			displayValue = n;
            uiLabel.text = string.Format("{0}", n);
        }
    }
}
