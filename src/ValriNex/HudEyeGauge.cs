/*
 * Moves and fills a gauge sprite every frame from an ILogicRemainTime's remaining time divided by
 * its limit. Awake turns Update off, so it runs only between MoveStart, which supplies the source,
 * and MoveStop.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    public class HudEyeGauge : MonoBehaviour
    {
        UISprite uiSprite;
        ILogicRemainTime remainTime;
        public float spriteStartY = -195f;
        public float spriteEndY = -56f;
        public float fillAmountStart = 0.5f;
        public float fillAmountEnd = 0.15f;

        // Awake is called when the script instance is being loaded.
        void Awake()
        {
            this.uiSprite = Util.FindAndGetComponent<UISprite>(this.gameObject, "Sprite");
            this.enabled = false;
        }

        public void MoveStart(ILogicRemainTime remain)
        {
            remainTime = remain;
            this.enabled = true;
        }

        public void MoveStop()
        {
            this.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            // val is 1 with full time and falls toward 0, and Mathf.Lerp clamps it to 0..1. At val
            // 1 the sprite sits at y -195 with fill 0.5; at 0.5 it sits at y -125.5 with fill
            // 0.325; at 0 it sits at y -56 with fill 0.15.
            var val = remainTime.remainTime / remainTime.limitTime;
            var localPos = this.uiSprite.transform.localPosition;
            localPos.y = Mathf.Lerp(spriteEndY, spriteStartY, val);
            this.uiSprite.transform.localPosition = localPos;
            this.uiSprite.fillAmount = Mathf.Lerp(fillAmountEnd, fillAmountStart, val);
        }

    }
}
