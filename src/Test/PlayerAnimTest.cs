/*
 * Debug buttons drive the AnimatorPlayer on child Player either directly, to play a state, stop or
 * skip, or through a JobLinear sequence of JobAnimator jobs.
 */
using UnityEngine;
using Prirerex;

namespace Test {
	public class PlayerAnimTest : MonoBehaviour {
		private DebugGUI debugGUI;
		private AnimatorPlayer animatorPlayer;
		private WaitTimerSecond waitTimer;
		
		void Awake() {
			waitTimer = new WaitTimerSecond();
			
			animatorPlayer = Util.FindAndGetComponent<AnimatorPlayer>(gameObject, "Player");
			
			animatorPlayer.onFinished += _p => { };
			
			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton("PlayStand", () => {
				animatorPlayer.playStateName = "Stand";
				animatorPlayer.Play();
			});
			debugGUI.AddButton("Attack", () => {
				animatorPlayer.playStateName = "Attack";
				animatorPlayer.Play();
			});
			// Play, Skip and Stop run within one click, exercising a skip immediately followed by
			// a stop on a state that has just started.
			debugGUI.AddButton("Attack Skip", () => {
				animatorPlayer.playStateName = "Attack";
				animatorPlayer.Play();
				animatorPlayer.Skip();
				animatorPlayer.Stop();
			});
			
			debugGUI.AddButton("Stop", () => {
				animatorPlayer.Stop();
			});
			debugGUI.AddButton("Skip", () => {
				animatorPlayer.Skip();
			});
			
			
			// Created once in Awake and captured by the Job button and the second Skip button, so
			// every press of Job adds four more jobs to this same instance before calling Start.
			Prirerex.JobLinear jobLinear = new JobLinear();
			debugGUI.AddButton("Job", () => {
				JobAnimator job = new JobAnimator();
				job.animatorPlayer = animatorPlayer;
				job.playStateName = "Attack";
				jobLinear.Add(job);
				
				job = new JobAnimator();
				job.animatorPlayer = animatorPlayer;
				job.playStateName = "Attack";
				jobLinear.Add(job);
				
				job = new JobAnimator();
				job.animatorPlayer = animatorPlayer;
				job.playStateName = "Attack";
				jobLinear.Add(job);
				
				job = new JobAnimator();
				job.animatorPlayer = animatorPlayer;
				job.playStateName = "Stand";
				jobLinear.Add(job);
				
				jobLinear.Start();
			});
			// This second Skip acts on the job sequence, while the earlier Skip button acts on the
			// animator directly.
			debugGUI.AddButton("Skip", () => {
				jobLinear.Skip();
			});
		}
	}
}
