/*
 * One matter score entry: a counter label plus an icon animation. An animated SetValue starts the
 * count and, when the value changes, the icon animation; when the counter reports it finished, the
 * item waits finishWaitTime seconds, stops the icon, clears nowAnimation and fires onFinished. A
 * non-animated SetValue does all of that at once without firing onFinished.
 */
using System;

namespace ValriNex
{
    public class HudUruScoreItem : UnityEngine.MonoBehaviour
    {
        private Prirerex.AnimatorPlayer animatorPlayer;
        private LabelCountAnim labelCount;
		private Prirerex.WaitTimerSecond waitTimer;
		
        public Action onFinished;

        private void Awake()
        {
            finishWaitTime = 0f;
            waitTimer = new Prirerex.WaitTimerSecond();

            animatorPlayer = Prirerex.Util.AddComponentIfNotExist<Prirerex.AnimatorPlayer>(Prirerex.Util.Find(gameObject, "Icon"));
            labelCount = Prirerex.Util.FindAndGetComponent<LabelCountAnim>(gameObject, "Counter");
            labelCount.onFinished += OnCountFinished;
        }

        private void Start()
        {
            animatorPlayer.gameObject.SetActive(false);
        }

        public float finishWaitTime {
            get;
            set;
        }
        
        public bool nowAnimation {
            get;
            private set;
        }

        public void SetValue(int n, bool anim)
        {
            if (anim) {
                if (labelCount.nowValue != n) {
                    animatorPlayer.gameObject.SetActive(true);
                    // An icon animation already playing is left running, so rapid score changes do
                    // not restart it.
                    if (!animatorPlayer.nowPlaying) {
                        animatorPlayer.playStateName = "UruGetCountAnim";
                        animatorPlayer.Play();
                    }
                }

				// Cancels a finish wait left from an earlier count so it cannot end this new
				// animation early.
				waitTimer.Clear();
                nowAnimation = true;
                labelCount.SetValue(n, true);
                
            } else {
				waitTimer.Clear();
                animatorPlayer.Stop();
                animatorPlayer.gameObject.SetActive(false);
                nowAnimation = false;
                labelCount.SetValue(n, false);
            }
        }
        
        private void OnCountFinished(LabelCountAnim player)
        {
			waitTimer.Clear();
			waitTimer.Start(
				finishWaitTime, 
				(_n) => {
					animatorPlayer.Stop();
					animatorPlayer.gameObject.SetActive(false);
					nowAnimation = false;
					if(onFinished != null) {
						onFinished();
					}
				}
			);
        }
    }
}
