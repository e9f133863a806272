/*
 * Drives the fleet screen HUD. After a wait taken from the fleet root, it shows the start dialog,
 * reveals the eye-skip control when the dialog ends, and forwards eye touches. Ready hides
 * eye-skip. Start attaches the eye handler and starts the timer unless the shuffle test option is
 * on, and End cancels the timer and destroys a dialog that is still open. The onEndStartDialog and
 * onTouchEye events tell FleetItemCtl and GachaFleetTask about these steps, and each is raised
 * only after the HUD has been updated.
 */
using System;
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{
    //------------------------------------------------
    /// <summary>
    /// HUD制御クラス
    /// </summary>
    public class FleetHudCtl : Ctl
    {
        /// <summary>
        /// Delays the start dialog; End clears it so a pending wait cannot create a dialog after
        /// the control has ended.
        /// </summary>
        private LogicWaitTimer waitTimer;  
        private HudGachaQuestStartDialog startDlg;
        //------------------------------------------------
        /// <summary>
        ///   コンストラク
        /// </summary>
        //------------------------------------------------
        public FleetHudCtl () : base()
        {            
            waitTimer = new LogicWaitTimer();
        }
        /// <summary>
        /// おめでとうダイアログ表示終了コールバック
        /// </summary>
        public event System.Action onEndStartDialog;
        
        /// <summary>
        /// 目玉タッチコールバック
        /// </summary>
        public event System.Action onTouchEye;
        //------------------------------------------------
        /// <summary>
        /// 開始時処理
        /// </summary>
        //------------------------------------------------
        public override void Ready()
        {        
            // 目玉スキップ消去
            FleetContext.hud.eyeSkip.Show(false);
        }
        //------------------------------------------------
        /// <summary>
        /// 開始
        /// </summary>
        //------------------------------------------------
        public override void Start()
        {
            // 自動抽選の場合はニセHUD表示処理を抜ける
            if( GachaLogic.debugOption.useShuffleTest )
            {
                // Under the shuffle test no eye handler is attached and no dialog timer starts, so
                // neither event of this class is raised.
                return;
            }
            
            // 目玉タッチ処理
            FleetContext.hud.eye.onTouchEye += OnTouchEye;
            
            // おめでとうダイアログ表示処理
            waitTimer.Start( FleetContext.fleetRoot.showStartDialogWaitTimer, 
                (_n)=>{
                // The timer's argument is unused; the dialog is created only once the wait from
                // showStartDialogWaitTimer elapses.
                ShowStartDialog();
            });
        }
        //------------------------------------------------
        /// <summary>
        /// 終了時処理
        /// </summary>
        //------------------------------------------------
        public override void End()
        {    
            waitTimer.Clear();         
            if( startDlg != null )
            {
                startDlg.HideAndDestroy();
                startDlg = null;
            }
        }
        //------------------------------------------------
        /// <summary>
        /// おめでとうダイアログを表示します
        /// </summary>
        //------------------------------------------------
        private void ShowStartDialog() 
        {
            // おめでとうダイアログ表示
            startDlg = HudGachaQuestStartDialog.MakeDialog();             
            // OnEndStartDialog is handed to the dialog as its close callback, so the dialog
            // decides when the HUD moves on.
            startDlg.Show( 
                FleetContext.hud.dialogParent, 
                FleetContext.serviceAsset.characterDataMaker,
                GachaLogic.status.shirushiInfo,
                OnEndStartDialog );
        }
        //------------------------------------------------
        /// <summary>
        /// おめでとうダイアログ表示終了コールバック
        /// </summary>
        //------------------------------------------------
        private void OnEndStartDialog()
        {
            // 目玉スキップ表示
            FleetContext.hud.eyeSkip.Show(true);            
            // Only the reference is dropped here; End destroys a dialog only while this field is
            // still set.
            startDlg = null;
            if( onEndStartDialog != null )
            {
                onEndStartDialog();
            }                        
        }

        //------------------------------------------------
        /// <summary>
        /// 目玉タッチコールバック
        /// </summary>
        //------------------------------------------------
        private void OnTouchEye()
        {
            // Disabling the eye button before raising the event keeps a second touch from raising
            // onTouchEye again.
            FleetContext.hud.eye.buttonEnabled = false;
            FleetContext.hud.eyeSkip.Show(false);
            if( onTouchEye != null )
            {
                onTouchEye();
            }
        }
    }
}
