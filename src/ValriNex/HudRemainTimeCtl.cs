/*
 * Shows the remaining seconds on a 0.5-interval timer and fires two one-shot effects: at 10
 * seconds, a prayer cut-in message and a faster BGM pitch; at zero or below, the eye-close
 * animation. A time extension always re-arms the eye close, but re-arms the message only if more
 * than 10 seconds remain. The BGM pitch returns to normal on Start, result and End.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 残り時間UIコントロール
	/// </summary>
	public class HudRemainTimeCtl : Ctl
	{
		const int MessageRemainTime = 10; // この秒数でメッセージを出す。XXが時間切れだ!等
		const float BgmHighPitch = 1.2f; // BGMを早送りする時のピッチ

		RepeatTimerSecond repeatTimer;
		bool enableRemainTimeShortMessage;
		bool enableEyeCloseFlg;

		public HudRemainTimeCtl()
		{
			repeatTimer = new RepeatTimerSecond();
		}

		public override void Ready()
		{
			Logic.logicEvent.onExtendTime += OnExtendTime;
			Logic.logicEvent.onResult += OnResult;
			// The timer starts in Ready, and OnUpdate(0) shows the value at once instead of
			// waiting for the first tick.
			repeatTimer.Start(0.5f, OnUpdate);
			enableRemainTimeShortMessage = true; // メッセージ判定
			enableEyeCloseFlg = true; // まぶた閉じる

			// 表示
			OnUpdate(0);
		}
		public override void Start()
		{
			SetBGMPitch(false);

			Context.hud.eye.OpenAnim();
		}
		public override void End()
		{
			SetBGMPitch(false);
			Logic.logicEvent.onExtendTime -= OnExtendTime;
			Logic.logicEvent.onResult -= OnResult;
			repeatTimer.Clear();
		}

		public void OnUpdate(int n)
		{
			Context.hud.remainTime.remainSecond = (int)Logic.status.remainTime;

			if(enableRemainTimeShortMessage){
				// Compares the truncated value, so both 10.9 and 10.0 match. The flag then stops
				// the message from repeating within that second.
				if((int)Logic.status.remainTime == MessageRemainTime){
					enableRemainTimeShortMessage = false;
					// 祈りカットイン メッセージ
					Service.GetCtl<PrayerCutinCtl>().ShowRemainTimeShort(Logic.status.shiftPrayer);
					// BGM
					SetBGMPitch(true);
				}
			}
			if(enableEyeCloseFlg){
				if(Logic.status.remainTime <= 0){
					enableEyeCloseFlg = false;
					Context.hud.eye.CloseAnim();
				}
			}
		}

		private void OnExtendTime(float sec)
		{
			// メッセージの准備
			if(Logic.status.remainTime > MessageRemainTime){
				enableRemainTimeShortMessage = true;
				SetBGMPitch(false);
			}
			// まぶた閉じ准備
			enableEyeCloseFlg = true;

			// 時間延長演出
			Context.hud.remainTime.StartTimeExtendEffect();
			Context.hud.eye.TimeExtendAnim();

			// すぐに残り時間を表示
			OnUpdate(0);
		}

		/// <summary>
		/// リザルト処理開始用のコール
		/// </summary>
		private void OnResult()
		{
			SetBGMPitch(false);
		}

		/// <summary>
		/// BGM速度の設定
		/// </summary>
		/// <param name="highspeed">If set to <c>true</c> highspeed.</param>
		private void SetBGMPitch(bool highspeed)
		{
			if(highspeed){
				SoundUtil.bgmPitch = BgmHighPitch;
			}
			else{
				SoundUtil.bgmPitch = 1f;
			}
		}
	}
}
