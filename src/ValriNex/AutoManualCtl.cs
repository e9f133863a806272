/*
 * Keeps fighter AI modes in step with the camera target and the HUD debug keys, and shows the
 * current target's mode on the HUD. Ready subscribes to CameraCtl's target-change event and to the
 * Auto and Manual debug-key events. End removes the same handlers and drops the CameraCtl
 * reference. A target change resets every fighter to Yuba or Auto mode according to the stage's
 * isYubaInput flag, while the Auto and Manual keys change only the current target.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// オート・マニュアル動作の管理
    /// </summary>
    public class AutoManualCtl : Ctl
    {

        // --------------------------------------------------------------------
        // public
        // --------------------------------------------------------------------

        public override void Ready()
        {
            cameraCtl = Service.GetCtl<CameraCtl>();
            cameraCtl.onChangeTargetFighterPlug += OnChangeTargetFighterPlug;
            Context.hud.debugKey.onAuto += OnHudAuto;
            Context.hud.debugKey.onManual += OnHudManual;
        }

        public override void End()
        {
            cameraCtl.onChangeTargetFighterPlug -= OnChangeTargetFighterPlug;
            Context.hud.debugKey.onAuto -= OnHudAuto;
            Context.hud.debugKey.onManual -= OnHudManual;
            cameraCtl = null;
        }

        // --------------------------------------------------------------------
        // private
        // --------------------------------------------------------------------
        private CameraCtl cameraCtl;

        /// <summary>
        /// The fighter argument is unused; any target change resets all fighters, so a Manual mode
        /// set on one target is lost once the target changes.
        /// </summary>
        private void OnChangeTargetFighterPlug(FighterPlug fighter)
        {
            foreach (FighterPlug plug in PlugCtl.Get().fighterPlugSet)
            {
                if(Logic.status.stageInfo.isYubaInput)
                {
                    plug.fighterAI.SetAIMode(AIMode.Yuba);
                }
                else
                {
                    plug.fighterAI.SetAIMode(AIMode.Auto);
                }
            }
            UpdateAutoManualUI();
        }

        private void OnHudAuto()
        {
            if (cameraCtl.targetFighterPlug == null)
            {
                return;
            }

            cameraCtl.targetFighterPlug.fighterAI.SetAIMode(AIMode.Auto);
            UpdateAutoManualUI();
        }

        private void OnHudManual()
        {
            if (cameraCtl.targetFighterPlug == null)
            {
                return;
            }

            cameraCtl.targetFighterPlug.fighterAI.SetAIMode(AIMode.Manual);
            UpdateAutoManualUI();
        }

        /// <summary>
        /// Does nothing while the camera has no target, so the HUD keeps the last mode it showed.
        /// </summary>
        private void UpdateAutoManualUI()
        {
            if (cameraCtl.targetFighterPlug == null)
            {
                return;
            }

            Context.hud.debugKey.SetAIMode(cameraCtl.targetFighterPlug.fighterAI.aiMode);
        }
    }
}
