/*
 * Keeps the fleet screen's root, its HUD and the shared service asset in static properties that
 * the fleet controls and task read. Initialize must run before any of them is read: it finds both
 * roots under the given object, then points the asset's effect parents and action tool camera at
 * them. Clear detaches the effect parents, drops the asset and clears the HUD.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
    public class FleetContext
    {
        public FleetContext()
        {
        }
        
        public static void Initialize( GameObject go, GachaServiceAsset asset )
        {
            fleetRoot = Util.GetCompontInChildren<FleetRoot>( go, true );                                    
            hud = Util.GetCompontInChildren<HudFleetRoot>( go, true );          
            serviceAsset = asset; 
            serviceAsset.SetEffectParent( fleetRoot.effectParent3D, hud.effectParent2D );
            serviceAsset.SetActionToolCamera( fleetRoot.cameraParent.fleetCamera );
        }
        
        public static void Clear()
        {
            if( serviceAsset != null )
            {
                // Effect parents are reset before the asset is dropped so that effects are not
                // created under objects of a scene that is no longer shown.
                serviceAsset.SetEffectParent( null, null );
                serviceAsset = null;
            }
            if( hud != null )
            {
                hud.Clear();
            }
        }
        
        public static FleetRoot fleetRoot { get; private set; }        
        public static HudFleetRoot hud { get; private set; }     
        public static GachaServiceAsset serviceAsset { get; private set; }    
    }
}
