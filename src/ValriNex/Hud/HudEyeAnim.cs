/*
 * Drives the left-eye HUD animation through one AnimatorPlayer and a JobLinear queue of
 * JobAnimator jobs. Every public action first calls StopAnimation, which detaches the queue's end
 * callback and skips a busy job. It then queues one named state and starts the queue. While the
 * eye is open, the end callback re-enters PlayEyeOpenLoopAnimation, so weighted random idle or
 * blink states play back to back, and the time-extend animation returns to that loop when it
 * finishes. isEyeOpen is the shared state that EyeForwardEnd reads to go back to open or closed
 * after EyeForward.
 */
using System;
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex.Hud
{
    public class HudEyeAnim : MonoBehaviour
    {
        
        private Prirerex.AnimatorPlayer animatorPlayer;
        private Prirerex.JobLinear jobLinear;

        #region Animation Name
        private const string EyeForwardAnim = "LeftEyeDefault.Default";
        private const string EyeCloseAnim = "LeftEyeClose";
        private const string EyeTimeExtendAnim = "LeftEyeTimeExtend";
        #endregion
        /// <summary>
        /// Weights for LotOpenAnimation: the total is 30 + 20 + 12 × 1 = 62. The plain default
        /// state is picked about 30 of 62 times, the blink 20 of 62, and each ACT state 1 of 62.
        /// </summary>
        readonly EyeAnim[] eyeOpenAnimList = new EyeAnim[]{
            new EyeAnim(30, "LeftEyeDefault.Default"), //通常状態
            new EyeAnim(20, "LeftEyeDefault.Blink"),    //瞬き
            new EyeAnim(1, "LeftEye_ACT1.Default"),    //特有感情①通常状態
            new EyeAnim(1, "LeftEye_ACT1.Blink"),    //特有感情①瞬き
            new EyeAnim(1, "LeftEye_ACT2.Default"),   //特有感情②通常状態
            new EyeAnim(1, "LeftEye_ACT2.Blink"),    //特有感情②瞬き
            new EyeAnim(1, "LeftEye_ACT3.Default"),    //特有感情③通常状態
            new EyeAnim(1, "LeftEye_ACT3.Blink"),    //特有感情③瞬き
            new EyeAnim(1, "LeftEye_ACT4.Default"),    //特有感情④通常状態
            new EyeAnim(1, "LeftEye_ACT4.Blink"),    //特有感情④瞬き
            new EyeAnim(1, "LeftEye_ACT5.Default"),   //特有感情⑤通常状態
            new EyeAnim(1, "LeftEye_ACT5.Blink"),     //特有感情⑤瞬き
            new EyeAnim(1, "LeftEye_ACT6.Default"),     //特有感情⑥通常状態
            new EyeAnim(1, "LeftEye_ACT6.Blink"),      //特有感情⑥瞬き
        };

        // Use this for initialization
        private void Awake()
        {
            // Starts closed, so EyeForwardEnd falls back to EyeClose until EyeOpen or
            // EyeTimeExtend has run.
            isEyeOpen = false;

            jobLinear = new Prirerex.JobLinear();
            // Reuses an AnimatorPlayer already on this object and adds one only when none exists;
            // every queued job plays through it.
            this.animatorPlayer = gameObject.AddComponentIfNotExist<Prirerex.AnimatorPlayer>();

            var sps = gameObject.GetComponentsInChildren<SpriteRenderer>();
            Array.ForEach(sps, _spr => _spr.sortingOrder = 0);
        }

        public bool isEyeOpen { get; private set; }

        /// <summary>目を開いて常時再生アニメーションにする</summary>
        public void EyeOpen()
        {
            StopAnimation();
            isEyeOpen = true;
            PlayEyeOpenLoopAnimation();
        }

        /// <summary>目を閉じる</summary>
        public void EyeClose()
        {
            StopAnimation();
            isEyeOpen = false;

            // No end callback is set here, so the queue stops after the close animation and the
            // eye stays closed.
            var job = new Prirerex.JobAnimator();
            job.animatorPlayer = this.animatorPlayer;
            job.playStateName = HudEyeAnim.EyeCloseAnim;
            jobLinear.Add(job);
            jobLinear.Start();
        }

        /// <summary>
        /// 目を正面に・・・この処理はEyeOpenもEyeCloseもしないので注意！
        /// </summary>
        public void EyeForward()
        {
            // Leaves isEyeOpen as it was and sets no end callback; EyeForwardEnd later reads the
            // untouched flag to return to the open loop or the closed pose.
            StopAnimation();
            var job = new Prirerex.JobAnimator();
            job.animatorPlayer = this.animatorPlayer;
            job.playStateName = HudEyeAnim.EyeForwardAnim;
            jobLinear.Add(job);
            jobLinear.Start();
        }

        /// <summary>
        /// 目を正面に開き終わった・・・もとに戻りましょう。</summary>
        public void EyeForwardEnd()
        {
            if (this.isEyeOpen)
                EyeOpen();
            else
                EyeClose();
        }

        public void EyeTimeExtend()
        {
            StopAnimation();
            var job = new Prirerex.JobAnimator();
            job.animatorPlayer = this.animatorPlayer;
            job.playStateName = HudEyeAnim.EyeTimeExtendAnim;
            jobLinear.Add(job);
            // Once the extend animation finishes, the eye goes back to the open loop and isEyeOpen
            // becomes true.
            jobLinear.endCallback = () => {
                EyeOpen();
            };
            jobLinear.Start();
        }

        #region private
        void StopAnimation()
        {
            // The callback is detached before skipping, so the chain set up by the previous action
            // (the open loop or the return to EyeOpen) does not continue past the job being cut
            // short.
            jobLinear.endCallback = null;
            if (jobLinear.nowBusy)
                jobLinear.Skip();
        }

        /// <summary>開いている状態での目の動き</summary>
        void PlayEyeOpenLoopAnimation()
        {
            var job = new Prirerex.JobAnimator();
            job.playStateName = LotOpenAnimation();
            job.animatorPlayer = this.animatorPlayer;
            jobLinear.Add(job);
            // Re-enters itself at each end, so a new state is drawn every cycle until
            // StopAnimation detaches this callback.
            jobLinear.endCallback = () => {
                PlayEyeOpenLoopAnimation();
            };
            jobLinear.Start();
        }

        string LotOpenAnimation()
        {
            var total = 0;
            Array.ForEach(eyeOpenAnimList, _anim => total += _anim.range);

            // Integer Random.Range excludes the upper bound, so n1 is 0 to 61 here. By cumulative
            // sums, 0–29 gives the default, 30–49 the blink, 50 the first ACT state, and so on up
            // to 61 for the last.
            var n1 = UnityEngine.Random.Range(0, total);
            var n2 = 0;
            for (var i = 0; i < eyeOpenAnimList.Length; i++)
            {
                n2 += eyeOpenAnimList[i].range;
                if (n1 < n2)
                    return eyeOpenAnimList[i].name;
            }

            // Reached only when no cumulative sum exceeds n1, for example when every weight is 0
            // and total is 0.
            return eyeOpenAnimList[eyeOpenAnimList.Length - 1].name;
        }

        private class EyeAnim
        {
            public int range;
            public string name;
            public EyeAnim(int r, string n) { range = r; name = n; }
        }
        #endregion
    }

}
