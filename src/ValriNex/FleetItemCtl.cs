/*
 * Builds and runs the fleet animation. Ready fills the ship slots with flag ships and then normal
 * ships, puts the fighter figure in the condor slot and hands the action tool to the animation.
 * Start moves the fleet in; the shuffle begins at once under the shuffle test, or otherwise when
 * the intro animation ends. The fighter flies in when the HUD's start dialog closes, and End
 * unsubscribes, clears the animation and empties the slots.
 */
using UnityEngine;
using Game;
using Prirerex;
using System.Linq;

namespace ValriNex
{
    public class FleetItemCtl : Ctl
    {
        #region interface

        /// <summary>
        /// The owning task is kept so FleetHudCtl can be looked up through it in Ready and End.
        /// </summary>
        public FleetItemCtl( GachaFleetTask task ) : base()
        {               
            fleetTask = task;
        }
        
        public override void Ready()
        {          
            // Slots are emptied first so ships or a fighter left from an earlier run are not kept
            // alongside the new ones.
            ClearParents();
            
            FleetContext.fleetRoot.fleetAnim.fleetAnimEvent.onIntroEnd += OnIntroEnd;
            
            fleetTask.GetCtl<FleetHudCtl>().onEndStartDialog += OnEndStartDialog;
                       
            FlyingShipParent[] shipparents = FleetContext.fleetRoot.flyingShipParents;
            int flagshipcount = GachaLogic.status.flagShipCount;    // 旗艦数、通常船の数
            int normalshipcount = GachaLogic.status.normalShipCount;
            
            // フラグシップと船作成
            for ( int i = 0; i < flagshipcount; i++ )
            {
                // Flag ships take slots 0 to flagshipcount-1 and normal ships the slots after
                // them. For example, 2 flag and 3 normal ships fill slots 0–1 as Flag and 2–4 as
                // Normal, so the slot array must hold at least the sum of both counts.
                shipparents[i].SetShip( FlyingShip.MakeFlyingShip( ShipType.Flag ));
            }
            
            for ( int i = flagshipcount; i < flagshipcount + normalshipcount; i++ )
            {
                shipparents[i].SetShip( FlyingShip.MakeFlyingShip( ShipType.Normal ));
            }
            
            FighterInfo fighter = GachaLogic.status.fighterInfo;
            FighterFigure fighterFigure = FleetContext.serviceAsset.stageItemMaker.MakeFighterFigure(fighter);
            
            // コンドル作成
            FleetContext.fleetRoot.condorParent.SetFighter(fighterFigure);
            
            // ShowAnimFleet に初期化処理を渡す
            FleetContext.fleetRoot.fleetAnim.Initialize( FleetContext.serviceAsset.actionTool );
        }

        public override void Start()
        {
            FleetContext.fleetRoot.fleetAnim.MoveStart();
            FleetContext.fleetRoot.fleetAnim.ShipsFrameIn();

            if( GachaLogic.debugOption.useShuffleTest )
            {
                FleetContext.fleetRoot.fleetAnim.Shuffle( GachaLogic.status.attackShipIndex, GachaLogic.status.shufflePatternIndex );
                return;
            }

        }
        /// <summary>
        /// おめでとうダイアログ表示終了コールバック
        /// </summary>
        private void OnEndStartDialog()
        {
            // Runs only after FleetHudCtl has closed its start dialog, so the fighter appears
            // after the dialog.
            FleetContext.fleetRoot.fleetAnim.FighterFrameIn();
        }
        public override void End()
        {
            fleetTask.GetCtl<FleetHudCtl>().onEndStartDialog -= OnEndStartDialog;
            FleetContext.fleetRoot.fleetAnim.fleetAnimEvent.onIntroEnd -= OnIntroEnd;
            FleetContext.fleetRoot.fleetAnim.Clear();
            this.ClearParents();
            FleetContext.fleetRoot.condorParent.Clear();
        }
      
        private void ClearParents()
        {
            FleetContext.fleetRoot.cameraParent.Clear();
            FleetContext.fleetRoot.condorParent.Clear();
            foreach( var parent in FleetContext.fleetRoot.flyingShipParents )
            {
                parent.Clear();
            }
        }

        #endregion
        
        #region private
        
        /// <summary>
        /// Starts the shuffle with the attack ship and pattern indices from the logic status once
        /// the intro animation reports its end.
        /// </summary>
        private void OnIntroEnd()
        {
            FleetContext.fleetRoot.fleetAnim.Shuffle( GachaLogic.status.attackShipIndex, GachaLogic.status.shufflePatternIndex );
        }

        #endregion
        
        private GachaFleetTask fleetTask;
    }
}
