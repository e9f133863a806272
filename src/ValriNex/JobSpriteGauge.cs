/*
 * Job that animates a SpriteGauge between two values, optionally setting its maximum first. It
 * listens to the gauge tween's finish event and unsubscribes on finish or skip. Skip sets the
 * final value directly and does not invoke the end callback.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class JobSpriteGauge : Job {
		float animV1;
		float animV2;

		bool useMax;
		float maxValue;

		public JobSpriteGauge(){
			animV1 = 0;
			animV2 = 0;
		}

		// アニメーション範囲のパラメータ設定
		public void SetAnimationRange(float v1, float v2){
			animV1 = v1;
			animV2 = v2;
		}

		// 対象のゲージ
		public SpriteGauge spriteGauge{ get; set; }

		public void SetMaxValue(bool usemax,float maxvalue){
			useMax = usemax;
			maxValue = maxvalue;
		}

		public override void Start(){
			Log.Assert(spriteGauge != null, "SpriteGaugeが指定されていない");
			if(useMax){
				spriteGauge.maxValue = maxValue;
			}
			spriteGauge.tweenGauge.onChangeFinished += OnFinished;
			spriteGauge.StartAnimation(animV1, animV2);
		}

		public override void Skip() {
			spriteGauge.tweenGauge.onChangeFinished -= OnFinished;
			spriteGauge.StopAnimation();
			spriteGauge.SetValue(animV2);
		}

		private void OnFinished() {
			// Unsubscribed first so a reused gauge does not call this job again on a later tween.
			spriteGauge.tweenGauge.onChangeFinished -= OnFinished;
			spriteGauge.StopAnimation();
			InvokeEndCallback();
		}
	}
}
