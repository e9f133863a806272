/*
 * Task node for the result screen, wrapping GRCtl. OnReady waits for GachaTask.GachaReady, then
 * loads the result scene additively or, in debug mode, takes an active object found by name, gives
 * GRCtl its UI and asset and readies it. OnSwitched starts the intro-then-loop BGM and the
 * control. OnDeactive and OnExit unsubscribe; OnExit also clears the control, destroys the loaded
 * root outside debug mode and calls GachaClear. The report and end events go to callbacks on
 * GachaTask when they are set, and otherwise to default steps.
 */
using System;
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// 祈りの状況を見て結果を表示する
    /// </summary>
    public class GachaResultTask : TaskNode
    {   
        private AssetResourceSceneLoader sceneLoader;
        private string debugRootObjectName;
        private GameObject goRootObject;
        private GRCtl grCtl; 
        
        #region interface
        
        public GachaResultTask() : base()
        {                       
            grCtl = new GRCtl();
            
            sceneLoader = new AssetResourceSceneLoader();  
        }
        
        /// <summary>
        /// ガチャで使用しているシーンで共通のアセット
        /// </summary>
        
        public GachaServiceAsset serviceAsset { get; set; }
        
        public void SetDebugMode( string rootname )
        {            
            debugRootObjectName = rootname;
        }
                       
        public override void OnActive(TaskTransitionInfo info)
        {
            Log.Info( "GachaResultTask:OnActive" ); 
        }
        
        public override void OnReady(TaskTransitionInfo info)
        {
            // Unlike the fleet task, gachaTask is used here without a null check.
            gachaTask.GachaReady(()=>{                
                GachaReadyEnd();           
            });
        }      
        
        private void GachaReadyEnd()
        {            
            // デバッグモードでなければ、通常のシーン読み込みして初期化する。
            if( string.IsNullOrEmpty( debugRootObjectName) )
            {
                 sceneLoader.LoadAdditive( DefActionSetting.assetPathGachaResultScene, (_go)=>{ SceneLoadEnd(_go); });
            }
            // デバッグモードであれば、通常の初期化をスキップして、現在シーンから探したオブジェクトで初期化する。
            else
            {
                // Debug mode uses an object already active in the current scene, found by name,
                // instead of loading the result scene.
                SceneLoadEnd( Util.FindActive(debugRootObjectName, true) );
            }            
        }
        
        private void SceneLoadEnd( GameObject go )
        {            
            goRootObject = go;
            // GRCtl needs grUI and serviceAsset assigned before Ready, which asserts that grUI is
            // set.
            grCtl.grUI = Util.GetCompontInChildren<GRUI>( goRootObject, true );  
            grCtl.serviceAsset = serviceAsset;
            grCtl.Ready();                        
            ReadyEnd();
        }
        
        public override void OnSwitched(TaskTransitionInfo info)
        {            
            AudioClip intro = serviceAsset.soundMaker.GetBGM("GACHA_RESULT_INTRO");
            AudioClip loop = serviceAsset.soundMaker.GetBGM("GACHA_RESULT_LOOP");            
            // The intro clip plays first, then the loop clip.
            SoundUtil.PlaySeparatedBGM( intro, loop ); 
            
            grCtl.onEndReport += OnEndReport;
            grCtl.onEndResult += OnEndResult;
            grCtl.Start();
        }
        
        public override void OnDeactive(TaskTransitionInfo info)
        {   
            SoundUtil.FadeOutBGM(-1.0f);
            
            grCtl.onEndReport -= OnEndReport;
            grCtl.onEndResult -= OnEndResult;
            grCtl.End();
        }
       
        public override void OnExit(TaskTransitionInfo info)
        {                  
            // Removing a handler that is not attached does nothing on a C# event, so repeating the
            // OnDeactive removals here also covers an exit without deactivation.
            grCtl.onEndReport -= OnEndReport;
            grCtl.onEndResult -= OnEndResult;
            grCtl.Clear();                     
            
             // デバッグモードにおいて常時読み込んだままにすると、反映されないのを防止
            if( string.IsNullOrEmpty( debugRootObjectName) )
            {
                UnityEngine.Object.Destroy( goRootObject );
            }
            
            // GachaClear runs after the control and root are torn down.
            gachaTask.GachaClear();            
            debugRootObjectName = string.Empty;            
            goRootObject = null;
            sceneLoader.Clear();
        }
                
        #endregion
        
        #region private
                                                                                                       
        /// <summary>
        /// 祈り報告演出の終了
        /// </summary>
        private void OnEndReport( PrayerInfo[] prayers )
        {
            // Without an end-report callback the image dialogs start at once; otherwise the
            // callback receives the confirmed prayers and must invoke its continuation to start
            // them.
            if( gachaTask.gachaEndReport == null )
            {
                grCtl.OnEndReportFinish();
            }
            else
            {
                gachaTask.gachaEndReport( prayers, ()=>{
                    grCtl.OnEndReportFinish();
                });
            }
        }
        
        /// <summary>
        /// 終了時のボタンが押された
        /// </summary>
        /// <param name='button'>
        /// 押されたボタンの種類
        /// </param>
        private void OnEndResult( GachaResultButtonType button )
        {     
            // The image dialog is disabled while the outcome is decided; only the Wait outcome
            // enables it again.
            grCtl.SetEnablePrayerImageDialog(false);           
            // The fighter and prayer data on GachaTask are dropped before the next step is chosen.
            gachaTask.fighterInfo = null;    
            gachaTask.prayerInfoList = null;
            
            if( gachaTask.gachaResultEnd == null  )
            {
                // Without a result handler the screen fades straight to GachaTask.nextTask.
                GetSibling<FadeTask>(true).SetCurrentTo( gachaTask.nextTask, null );           
            }
            else
            {
                gachaTask.gachaResultEnd( button, grCtl.grUI.dialogParent, (_nextstate)=>{
                    
                    if( _nextstate == GachaNextState.Normal )
                    {
                        GetSibling<FadeTask>(true).SetCurrentTo( gachaTask.nextTask, null );   
                    }                   
                    else if( _nextstate == GachaNextState.Retry )
                    {
                        // SaveAssetResourcesTemporary runs before GachaTask is entered again
                        // through the loading sibling.
                        gachaTask.SaveAssetResourcesTemporary();
                        GetSibling<LoadingTask>(true).SetCurrentTo( gachaTask, null );
                    }
                    else if( _nextstate == GachaNextState.Wait )
                    {
                        grCtl.SetEnablePrayerImageDialog(true);
                    }
                    else
                    {               
                        Log.Error("不明なタイプ nextstate:{0}", _nextstate);
                    }
                });
            }
        }      
                
        /// <summary>
        /// GachaTaskへの参照
        /// </summary>
        private GachaTask gachaTask 
        {
            get
            {
                return FindParent<GachaTask>(true);
            }
        }
        
        #endregion        
    }
}
