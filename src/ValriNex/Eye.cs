/*
 * Plays animator states chosen at random from a candidate list, over and over: each choice runs as
 * a one-job JobLinear whose end callback picks the next one. A name that matches no state logs a
 * warning and waits 3 seconds before choosing again.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;

namespace ValriNex
{
    /** 目 */
    [RequireComponent(typeof(Animator))]
    public class Eye : MonoBehaviour
    {
        // ----------------------------------------
        #region Variable

		AnimatorStateNameView animatorStateNameView;
		public AnimatorPlayer		animatorPlayer { get; private set; }
		private string[]				randomStates;
		JobLinear						jobLinear;

        #endregion

        // ----------------------------------------
        #region Method

        void Awake() {
			jobLinear = new JobLinear();
            animatorPlayer = Util.AddComponentIfNotExist<AnimatorPlayer>(gameObject);
			animatorStateNameView = Util.GetComponent<AnimatorStateNameView>(gameObject, true);
        }

        /** キャラクタの状態を変更する */
		public void Play(string state) {
			// A single state becomes a one-item random list, so it simply repeats.
			PlayRandom(state);
		}
		
		/** キャラクタの状態をランダムに変更する */
		public void PlayRandom(params string[] args) {
			randomStates = args;
			animatorPlayer.Stop();
			PlayRandomState();
		}

		/** 候補からランダムに状態を選んで再生する */
		private void PlayRandomState() {
			// Clearing drops the job left from the previous choice before the new one is added.
			jobLinear.Clear();
			// Random.value can reach 1, which would give an index one past the end, hence the
			// clamp; with 3 candidates, 0.5 gives index 1.
			int i = (int)(UnityEngine.Random.value * randomStates.Length);
			i = Util.Clamp(i, 0, randomStates.Length - 1);
			string state = randomStates[i];
            
			if (animatorStateNameView.ExistsStateNameFromPattern(state)) {
				JobAnimator j = new JobAnimator();
				j.animatorPlayer = animatorPlayer;
				j.playStateName = state;
				jobLinear.Add(j);
			} else {
                Log.Warning("state:{0} に対応する状態は存在しない", state);
				jobLinear.Add(new JobWaitSecond(3.0f));
			}
			jobLinear.endCallback = PlayRandomState;
			jobLinear.Start();
        }

        #endregion

    }
}
