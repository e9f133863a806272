/*
 * Task node for the fleet screen. OnReady first waits for the parent GachaTask's preparation when
 * there is such a parent, then loads the gacha scene additively, or in debug mode uses an active
 * object found by name. With that root it initializes FleetContext, readies the three controls and
 * calls ReadyEnd. OnSwitched plays the BGM, subscribes to the shuffle end and eye touch and starts
 * the controls, and either event fades to the sibling GachaResultTask. OnExit ends the controls,
 * clears FleetContext and destroys the loaded root outside debug mode.
 */
using System;
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{
    public class GachaFleetTask : TaskNode
    {               
        public GachaFleetTask() : base()
        {    
            sceneLoader = new AssetResourceSceneLoader();
            serviceCtlList = new CtlList();
            // FleetItemCtl receives this task so it can reach FleetHudCtl through GetCtl.
            serviceCtlList.Add( new FleetItemCtl(this) );  
            serviceCtlList.Add( new FleetAnimEventCtl() );
            serviceCtlList.Add( new FleetHudCtl() ); 
        }
        
        public override void OnActive( TaskTransitionInfo info )
        {
            Log.Info( "GachaFleetTask:OnActive" );
        }
        
        public GachaServiceAsset serviceAsset { get; set; }
        
        public GachaTask gachaTask
        {
            get
            {
                return FindParent<GachaTask>(false);
            }
        }
        
        public GachaResultTask gachaResultTask
        {
            get
            {
                return GetSibling<GachaResultTask>(false);
            }
        }
       
        public void SetDebugMode( string rootname )
        {
            debugRootObjectName = rootname;
        }
        
        public override void OnReady( TaskTransitionInfo info )
        {        
            // gachatask があるか無いかで分岐        
            if( gachaTask == null )
            {
                // gachaTask is looked up with FindParent(false) and checked for null; without a
                // parent, preparation goes straight to loading.
                GachaReadyEnd();
            }
            else
            {
                gachaTask.GachaReady(()=>{                
                    GachaReadyEnd();           
                });
            }
        }
        
        private void GachaReadyEnd()
        {            
            // デバッグモードでなければ、通常のシーン読み込みして初期化する。
            if( string.IsNullOrEmpty( debugRootObjectName) )
            {
                // A null or empty debug name means normal mode, in which the scene asset is loaded
                // additively.
                sceneLoader.LoadAdditive( DefActionSetting.assetPathGachaScene, (_go)=>{ SceneLoadEnd(_go); });
            }
            // デバッグモードであれば、通常の初期化をスキップして、現在シーンから探したオブジェクトで初期化する。
            else
            {
                // Debug mode takes an object that is already active in the current scene, found by
                // name, instead of loading the scene.
                SceneLoadEnd( Util.FindActive(debugRootObjectName, true) );
            }            
        }
        
        private void SceneLoadEnd( GameObject go )
        {
            goRootObject = go;
            // FleetContext must be initialized before the controls are readied, because
            // FleetItemCtl.Ready and FleetHudCtl.Ready read its properties.
            FleetContext.Initialize( go, serviceAsset );                                    
            serviceCtlList.Ready();                                      
            ReadyEnd();
        }
        
        public override void OnSwitched( TaskTransitionInfo info )
        {  
            // The "GACHA" BGM is one that GachaServiceAsset.Load reserves.
            SoundUtil.PlayBGM( FleetContext.serviceAsset.soundMaker.GetBGM( "GACHA" ), true );
            
            // 船がそろった時にコールバック
            FleetContext.fleetRoot.fleetAnim.fleetAnimEvent.onShuffleEnd += OnShuffleEnd;            
            
            // hudがタップされたとき通知される
            this.GetCtl<FleetHudCtl>().onTouchEye += OnTouchEye;
            
            // The task's handlers are attached before the controls start.
            serviceCtlList.Start();
        }
        
        public override void OnDeactive( TaskTransitionInfo info )
        {     
            FleetContext.fleetRoot.fleetAnim.fleetAnimEvent.onShuffleEnd -= OnShuffleEnd;
            FleetContext.hud.eye.onTouchEye -= OnTouchEye;
            this.GetCtl<FleetHudCtl>().onTouchEye -= OnTouchEye;
            SoundUtil.FadeOutBGM(-1.0f);
        }
        
        public override void OnExit( TaskTransitionInfo info )
        {                  
            serviceCtlList.End();   
            FleetContext.Clear();
            if( string.IsNullOrEmpty( debugRootObjectName) )
            {
                // In debug mode the root belongs to the current scene and is left in place.
                UnityEngine.Object.Destroy( goRootObject );
            }
            // The debug name is reset, so SetDebugMode must be called again before each debug run.
            debugRootObjectName = string.Empty;
            sceneLoader.Clear();
        }
                
        /// <summary>
        /// 全艦そろったときのコールバック
        /// </summary>
        private void OnShuffleEnd()
        {
            // Fades to the result task only when a sibling GachaResultTask exists, with tips
            // turned off for that fade; OnTouchEye does the same.
            if( gachaResultTask != null )
            {
                GetSibling<FadeTask>(true).showTips = false;
                GetSibling<FadeTask>(true).SetCurrentTo( gachaResultTask, null );
            }            
        }

        /// <summary>
        /// 目玉タッチコールバック
        /// </summary>
        private void OnTouchEye()
        {
            if( gachaResultTask != null )
            {
                GetSibling<FadeTask>(true).showTips = false;
                GetSibling<FadeTask>(true).SetCurrentTo( gachaResultTask, null );
            }
        }
        
        public T GetCtl<T>() where T : Ctl
        {
            return serviceCtlList.GetCtl<T>();
        }
        
                
        private GameObject goRootObject;
        private CtlList serviceCtlList;
        private string debugRootObjectName;
        private AssetResourceSceneLoader sceneLoader;
    }
}
