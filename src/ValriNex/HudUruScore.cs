/*
 * Shows per-matter scores in a panel that shows when a score changes and hides once every counter
 * has settled. Initialize chooses the normal or yuba panel, maps the four matter types to their
 * score items and listens for each item's finish. An animated SetUruScore first waits for the
 * panel to finish showing, then starts that item's count; each finish checks all items and hides
 * the panel only when none is still animating.
 */
namespace ValriNex
{
    public class HudUruScore : UnityEngine.MonoBehaviour
    {
        [UnityEngine.Range(0f, 5f)]
        [UnityEngine.Header("ウルカウント終了待ち時間")]
		public float uruCountFinishWaitTime = 0f;
        public HudUruScoreBase scoreBase;
        private System.Collections.Generic.Dictionary<MatterType, HudUruScoreItem> uruItem;
        
        /// <summary>
        /// Must run before the other methods do anything, since Clear and SetUruScore return early
        /// while scoreBase is null.
        /// </summary>
        public void Initialize(bool isyuba)
        {
            Clear();
            
            var objNormal = Prirerex.Util.FindAndGetComponent<HudUruScoreBase>(gameObject, "BaseNormal");
            var objYuba = Prirerex.Util.FindAndGetComponent<HudUruScoreBase>(gameObject, "BaseYuba");
            objNormal.gameObject.SetActive(!isyuba);
            objYuba.gameObject.SetActive((isyuba == true));
            scoreBase = isyuba ? objYuba : objNormal;
            
            uruItem = new System.Collections.Generic.Dictionary<MatterType, HudUruScoreItem>();
            uruItem[MatterType.Sky] = Prirerex.Util.FindAndGetComponent<HudUruScoreItem>(scoreBase.gameObject, "Sky");
            uruItem[MatterType.Wind] = Prirerex.Util.FindAndGetComponent<HudUruScoreItem>(scoreBase.gameObject, "Wind");
            uruItem[MatterType.Fire] = Prirerex.Util.FindAndGetComponent<HudUruScoreItem>(scoreBase.gameObject, "Fire");
            uruItem[MatterType.Water] = Prirerex.Util.FindAndGetComponent<HudUruScoreItem>(scoreBase.gameObject, "Water");
            foreach (var m in uruItem) {
                m.Value.onFinished += OnFinishedUruItemAnimation;
            }
        }
        
        public void Clear()
        {
            if (scoreBase == null) {
                return;
            }
            
            uruItem[MatterType.Sky].SetValue(0, false);
            uruItem[MatterType.Wind].SetValue(0, false);
            uruItem[MatterType.Fire].SetValue(0, false);
            uruItem[MatterType.Water].SetValue(0, false);

            // イベントが残っていた時のために、ここで解除
            foreach (var m in uruItem) {
                m.Value.onFinished -= OnFinishedUruItemAnimation;
            }
        }

        /// <summary>
        /// type must be Sky, Wind, Fire or Water; any other value is not a key in uruItem and the
        /// dictionary indexer throws.
        /// </summary>
        public void SetUruScore(MatterType type, int score, bool anim = true)
        {
            if (scoreBase == null) {
                return;
            }

            if (anim) {
                scoreBase.Show(() => {
                    uruItem[type].finishWaitTime = uruCountFinishWaitTime;  // ウルカウント終了待機
                    uruItem[type].SetValue(score, true);
                });
            }
            else {
                uruItem[type].SetValue(score, false);
                // With no animation the panel is hidden right away unless another item is still
                // counting.
                ScoreBaseHideIfNoAnimation();
            }
        }

        private void OnFinishedUruItemAnimation()
        {
            ScoreBaseHideIfNoAnimation();
        }

        private void ScoreBaseHideIfNoAnimation()
        {
            foreach (var m in uruItem) {
                // A single item still animating keeps the panel up; the last item to finish is the
                // one whose callback hides it.
                if (m.Value.nowAnimation) {
                    return;
                }
            }
            scoreBase.Hide(null);
        }
    }
}
