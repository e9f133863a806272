/*
 * Shows the 3-2-1 countdown dialog near the time limit by polling the remaining time on a logic
 * repeat timer with a 0.1 interval. showFlg lets the dialog open only once per countdown. It is
 * closed on a time extension, on the result, on End, or when the dialog finishes and calls
 * HideDialog.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	/// <summary>
	/// 制限時間間近で3…2…1の表示
	/// </summary>
	public class CountDownCtl : Ctl
	{
		const int MessageShowRemainSecond = 5;

		HudCountDownDialog countDownDialog;
		LogicRepeatTimer repeatTimer;

		bool showFlg;

		public CountDownCtl()
		{
			repeatTimer = new LogicRepeatTimer();
		}

		public override void Ready()
		{
			Logic.logicEvent.onExtendTime += OnExtendTime;
			Logic.logicEvent.onResult += OnResult;
		}
		public override void Start()
		{
			showFlg = false;
			repeatTimer.Start(0.1f, OnCountDownCheckDialogCheck);
		}
		public override void End()
		{
			Logic.logicEvent.onExtendTime -= OnExtendTime;
			Logic.logicEvent.onResult -= OnResult;
			repeatTimer.Clear();
			HideDialog();
		}
		private void OnResult()
		{
			repeatTimer.Clear();
			HideDialog();
		}
		private void OnExtendTime(float second)
		{
			HideDialog();
		}

		private void OnCountDownCheckDialogCheck(int serial)
		{
			if(Logic.logicTime.isPause){
				// dialog のtimeScaleが反映しないので、ポーズの時は表示しない
				return;
			}
			// Example: remainTime 4.7 truncates to 4, which is within 5, and 4.7 is above 1, so
			// the dialog opens. At 0.8 nothing new opens. At 5.9 the value truncates to 5 and the
			// dialog still opens.
			if((int)Logic.status.remainTime <= MessageShowRemainSecond) {
				if(Logic.status.remainTime > 1 && !showFlg){
					// ブラーの関係でダイアログが閉じられる可能性がある。
					// その場合「3」だけ表示している状態になるため
					// 作成時に閉じておいて、表示終了時点で再度表示判定することにする
					HideDialog();

					// 3…2…1…のカウントダウンダイアログを開始
					showFlg = true;
					countDownDialog = HudCountDownDialog.MakeDialog();
					countDownDialog.Show(Context.hud.dialogParent, Service.serviceAsset.soundMaker,
						new LogicRemainTime(), HideDialog);
				}
			}
			else{
				// 制約時間を延長するとカウントを解除する
				HideDialog();
			}
		}

		private void HideDialog()
		{
			if(countDownDialog == null) return;
			// Clearing showFlg here lets the next poll open the dialog again if the time is still
			// in range.
			showFlg = false;
			countDownDialog.HideAndDestroy();
			countDownDialog = null;
		}
	}
}
