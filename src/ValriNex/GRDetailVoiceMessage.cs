/*
 * Shows one voice line in a label that fades in, then, after showDulation seconds, fades out and
 * destroys its own GameObject. Both public methods call Initialize first, so callers need no setup
 * order. hideFlg lets the hide-and-destroy path run only once. The single WaitTimerSecond is
 * cleared before each new wait, so only one callback is pending at a time.
 */
using System;
using Prirerex;

namespace ValriNex
{
	public class GRDetailVoiceMessage : UnityEngine.MonoBehaviour
	{

		/// <summary>
		/// Initializeds.
		///	自前でInitializeする。
		/// </summary>
		private void Initialize()
		{
			if (this.initializedFlg) {
				return;
			}
			this.initializedFlg = true;

			this.fadeSetActive = Util.AddComponentIfNotExist<FadeSetActive>(this.gameObject);
			this.fadeSetActive.duration = this.fadeInDulation;

			this.labelVoiceText = Util.FindAndGetComponent<UILabel>(this.gameObject,"LabelVoiceText",true);


			this.fadeSetActive = this.gameObject.AddComponent<FadeSetActive>();
			this.waitTimerSecond = new WaitTimerSecond();
		}

		private void OnDestroy ()
		{
			// The timer is null if Initialize never ran, since the timer is only created there.
			if (this.waitTimerSecond != null) {
				this.waitTimerSecond.Clear();
			}
		}


		/// <summary>
		/// 戦闘中に使う.
		/// </summary>
		/// <param name="text">Text.</param>
		public void Show(string text) {
			this.Initialize();
			
			// フェードイン時間
			this.fadeSetActive.duration = this.fadeInDulation;
			// 最初は透明
			this.fadeSetActive.alpha = 0f;
			this.fadeSetActive.SetActive(true);

			this.labelVoiceText.text = text;

			this.waitTimerSecond.Clear();
			// After showDulation seconds (3 by default), the message starts its own fade-out.
			this.waitTimerSecond.Start(showDulation,(_n) => {
				this.HideAndDestroy();
			});
		}

		/// <summary>
		/// Hides the and destroy.
		/// </summary>
		public void HideAndDestroy() {
			this.Initialize();
			
			if (this.hideFlg) {
				return;
			}
			this.hideFlg = true;

			this.waitTimerSecond.Clear();

			this.fadeSetActive.SetActive(false);
			// Waits for the fade time plus half a second before destroying; with the defaults that
			// is 1.0 + 0.5 = 1.5 seconds.
			this.waitTimerSecond.Start(this.fadeInDulation + 0.5f,(_n) => {
				UnityEngine.Object.Destroy(this.gameObject);
			});
		}

		[UnityEngine.Header("表示時間")]
        public float showDulation = 3.0f;
		/// 表示時フェードイン時間
		[UnityEngine.HeaderAttribute("表示時フェードイン時間")]
        public float fadeInDulation = 1.0f;

        private Prirerex.FadeSetActive fadeSetActive;
        private Prirerex.WaitTimerSecond waitTimerSecond;
        private UILabel labelVoiceText;

        private bool hideFlg;
		private bool initializedFlg;

	}

}
