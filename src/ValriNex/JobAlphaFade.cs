/*
 * Job that fades an IAlpha linearly toward 1 or 0, stepped every frame by a RepeatTimerFrame. It
 * starts from the current alpha, so a partly faded target only takes the remaining time. A normal
 * finish calls InvokeEndCallback; Skip jumps to the final alpha without calling it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class JobAlphaFade : Job {
		public enum FadeType{
			FadeIn,FadeOut
		}

		public static float defaultFadeTime = 0.5f;

		RepeatTimerFrame repeatTimer;
		float progressTime;

		public JobAlphaFade(){
			repeatTimer = new RepeatTimerFrame();
			ignoreTimeScale = false;
			// -1 means unset; Start substitutes defaultFadeTime.
			fadeTime = -1f;
		}

		public void Clear(){
			progressTime = 0f;
			fadeTime = -1f;
			repeatTimer.Clear();
			ignoreTimeScale = false;
			nowBusy = false;
		}

		public void SetFadeIn()  { fadeType = FadeType.FadeIn;  }
		public void SetFadeOut() { fadeType = FadeType.FadeOut; }
		public FadeType fadeType{ get; set; }

		public bool nowBusy { get; private set; }
		
		public float fadeTime { get; set; }
		
		public bool ignoreTimeScale { get; set; }
		
		public IAlpha iAlpha { get; set; }



		public override void Start(){
			Log.Assert(!nowBusy,"すでに動作中");
			nowBusy = true;

			// フェードの時間が設定されてないときの設定
			if(fadeTime < 0){
				fadeTime = defaultFadeTime;
			}

			// フェードイン：alphaが0～1で表示する
			// フェードアウト：alphaが1～0で表示する
			// progressTimeは経過時間秒を表現する
			if(fadeType == FadeType.FadeIn){
				// Converts the current alpha into elapsed time: with fadeTime 0.5 and alpha 0.4, a
				// fade-in starts at 0.2 seconds and finishes 0.3 seconds later.
				progressTime = Mathf.InverseLerp(0,1,iAlpha.alpha) * fadeTime;
			}else{
				progressTime = Mathf.InverseLerp(1,0,iAlpha.alpha) * fadeTime;
			}

			// UpdateFrame
			repeatTimer.Start(1,OnUpdate);
		}

		public override void Skip(){
			if(!nowBusy){
				Log.Warning("動作してないときにSkipした");
				return;
			}
			if(fadeType == FadeType.FadeIn){
				iAlpha.alpha = 1;
			}else{
				iAlpha.alpha = 0;
			}
			// Clear resets fadeTime and ignoreTimeScale, so these must be set again before each
			// Start.
			Clear();
		}

		void OnUpdate(int _n){
			progressTime += Util.DeltaTime(ignoreTimeScale);
			
			if(fadeType == FadeType.FadeIn){
				iAlpha.alpha = Mathf.Lerp(0,1,progressTime / fadeTime);
			}else{
				iAlpha.alpha = Mathf.Lerp(1,0,progressTime / fadeTime);
			}

			if(progressTime >= fadeTime){
				// Cleared before the callback so the job is idle and the callback can start it
				// again without tripping the busy assert.
				Clear();
				InvokeEndCallback();
			}
		}
	}
}
