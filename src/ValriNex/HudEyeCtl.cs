/*
 * Runs the HUD eye button and eye gauge. Ready disables the button, and it is enabled when the
 * remaining-time countdown starts, except in tutorials. Touching the button during play pauses the
 * game and opens the fighter status dialog. Closing that dialog resumes the game and may request a
 * retreat. End enables the button again and hides any open dialog.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 目覚めUIコントロール
	/// </summary>
	public class HudEyeCtl : Ctl
	{
		HudFighterStatusDialog fighterStatusDialog;

		public HudEyeCtl()
		{
		}

		public override void Ready()
		{
			Context.hud.eye.buttonEnabled = false;
			Context.hud.eye.onTouchEye += OnTouchEye;
			Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
		}
		public override void Start()
		{
			// The gauge follows a LogicRemainTime source created at Start.
			Context.hud.eyeGauge.MoveStart(new LogicRemainTime());
		}
		public override void End()
		{
			Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;
			Context.hud.eyeGauge.MoveStop();
			Context.hud.eye.onTouchEye -= OnTouchEye;
			Context.hud.eye.buttonEnabled = true;
			if(fighterStatusDialog != null){
				fighterStatusDialog.Hide();
				fighterStatusDialog = null;
			}
		}

		private void OnTouchEye()
		{
			// Ignored unless gameStatusIsGame is true.
			if(!Logic.status.gameStatusIsGame) return;
			Service.internalRequest.Pause();
			fighterStatusDialog = HudFighterStatusDialog.MakeDialog();
			fighterStatusDialog.Show(Context.hud.dialogParent, Service.serviceAsset.characterDataMaker,
				Logic.status.fighters.fighterInfoList.ToArray(),
				OnEndDialog);
		}
		private void OnEndDialog(HudFighterStatusDialog.Button button)
		{
			Service.internalRequest.Resume();
			// Cleared before the button is handled, so End will not try to hide a dialog that has
			// already closed.
			fighterStatusDialog = null;

			// Continue needs nothing beyond the resume above.
			if(button == HudFighterStatusDialog.Button.Continue){
				// 続ける
			}
			else if(button == HudFighterStatusDialog.Button.Retreat){
				Logic.request.ReserveRetreat();
			}
		}
		private void OnStartRemainTimeCountDown()
		{
			// Pauseなどで目覚め再開時にも呼ばれる
			// 制限時間開始時のみ反応できればいいので、ここで判定をかけてよい
			Context.hud.eye.buttonEnabled = !Logic.status.stageInfo.isTutorial;
		}
	}
}
