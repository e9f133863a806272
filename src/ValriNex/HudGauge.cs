/*
 * Fill-amount HP gauge on a Filled UISprite. It is set either instantly by SetValue or through a
 * 0.5 second TweenGauge by StartAnimation. Values are in units of maxValue (100 after Initialize)
 * and become fill fractions by dividing by it. mTo remembers the last target so nowValue can
 * answer once the tween is off.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// HPゲージ制御用
    /// </summary>
    [RequireComponent(typeof(UISprite))]
    [RequireComponent(typeof(TweenGauge))]
    public class HudGauge : MonoBehaviour
    {
        bool isInitialized;
        UISprite filledSprite;
        float mTo;

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            Initialize();
        }

        public void Initialize()
        {
            // Guarded so callers can run Initialize before Awake without the setup happening
            // twice.
            if (this.isInitialized)
                return;
            this.isInitialized = true;

            this.tweenGauge = Util.GetComponent<TweenGauge>(this.gameObject);
            tweenGauge.duration = 0.5f;
            this.filledSprite = Util.GetComponent<UISprite>(this.gameObject);
            Prirerex.Log.Assert(filledSprite.type == UIBasicSprite.Type.Filled, "{0}のUISpriteのタイプがFilledではありません", Prirerex.Util.GetHierarchyPath(this.gameObject));
            this.maxValue = 100;
        }

        public float nowValue
        {
            get
            {
                // While the tween runs, the live fill is converted back to units; for example,
                // fill 0.4 with maxValue 100 reads 40.
                if (tweenGauge.enabled)
                    return this.filledSprite.fillAmount * maxValue;
                return mTo;
            }
        }

        public float maxValue { get; set; }

        public void StartAnimation(float v1, float v2)
        {
            StopAnimation();
            mTo = v2;
            // StartAnimation(20, 80) with maxValue 100 tweens the fill from 0.2 to 0.8.
            this.tweenGauge.TweenStart(v1 / maxValue, v2 / maxValue, this.tweenGauge.duration);
        }

        public void SetValue(float v)
        {
            StopAnimation();
            mTo = v;
            tweenGauge.enabled = false;
            this.filledSprite.fillAmount = v / maxValue;
        }

        public void StopAnimation()
        {
            tweenGauge.enabled = false;
        }

        public TweenGauge tweenGauge { get; private set; }
    }
}
