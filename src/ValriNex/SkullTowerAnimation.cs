/*
 * Picks and plays the skull tower's animator state from its remaining HP, and fades the tower out
 * on timeout. Each state change clears the JobLinear and plays the animator state named after the
 * AnimState value. When the state is Down, onDownEnd is raised once that animation has finished.
 * Hide starts a 0.25 fade-out and sets a flag that blocks further state changes until MoveStart
 * resets the alpha to 1 and returns to Default.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// スカルタワーのHPによるアニメーション
    /// </summary>
    public class SkullTowerAnimation
    {
        /// <summary>
        /// The member names are passed to the animator as state names, so renaming a member breaks
        /// its animation.
        /// </summary>
        public enum AnimState
        {
            Default,
            State1,
            State2,
            State3,
            State4,
            Down,
        };

        public SkullTowerAnimation(AnimatorPlayer animator, IAlpha ialpha)
        {
            this.jobLinear = new JobLinear();
            this.animatorPlayer = animator;

            this.iAlpha = ialpha;
            this.fadeOutFlg = false;
        }

        public void MoveStart()
        {
            this.jobLinear.Clear();
            this.fadeOutFlg = false;
            this.animState = AnimState.Default;
            this.iAlpha.alpha = 1.0f;
            this.PlayAnimation(this.animState);
        }

        public void MoveEnd()
        {
        }

        public void Hide()
        {
            this.jobLinear.Clear();
            // From here on, UpdateAnimation ignores damage until MoveStart clears the flag.
            this.fadeOutFlg = true;

            var jobalphafade = new JobAlphaFade();
            jobalphafade.iAlpha = this.iAlpha;
            jobalphafade.fadeTime = 0.25f;
            jobalphafade.SetFadeOut();

            this.jobLinear.Add(jobalphafade);
            this.jobLinear.Start();
        }

        public void UpdateAnimation(CrashItemDamageActionInfo act)
        {
            if (this.fadeOutFlg)
            {
                return;
            }

            AnimState nextstate = this.GetNextAnimState(act);

            // Repeated hits within the same band do not restart the animation; for example, rates
            // of 0.6 and then 0.55 both stay in State2.
            if (nextstate == this.animState)
            {
                return;
            }

            this.animState = nextstate;
            this.PlayAnimation(this.animState);
        }

        private AnimState GetNextAnimState(CrashItemDamageActionInfo act)
        {
            if (!act.isAlive)
            {
                return AnimState.Down;
            }

            // Each threshold is an inclusive upper bound: 0.25 gives State4, 0.26 gives State3,
            // and anything above 0.75 gives State1. A living tower never returns to Default.
            if (act.remainHPRate <= 0.25f)
            {
                return AnimState.State4;
            }

            if (act.remainHPRate <= 0.50f)
            {
                return AnimState.State3;
            }

            if (act.remainHPRate <= 0.75f)
            {
                return AnimState.State2;
            }

            return AnimState.State1;
        }

        private void PlayAnimation(AnimState state)
        {
            // Clearing first cancels any unfinished animation or fade before the new state is
            // queued.
            this.jobLinear.Clear();

            var jobanimator = new JobAnimator();
            jobanimator.animatorPlayer = this.animatorPlayer;
            jobanimator.playStateName = state.ToString();

            this.jobLinear.Add(jobanimator);

            if (state == AnimState.Down)
            {
                // Queued after the Down animation job, so subscribers hear of the collapse only
                // once it has played.
                this.jobLinear.Add(new JobAction(() =>
                {
                    if (this.onDownEnd != null)
                    {
                        this.onDownEnd();
                    }
                }));
            }

            this.jobLinear.Start();
        }

        public event System.Action onDownEnd;

        private JobLinear jobLinear = null;

        private AnimatorPlayer animatorPlayer;
        private SkullTowerAnimation.AnimState animState;

        private IAlpha iAlpha;
        private bool fadeOutFlg;
    }
}
