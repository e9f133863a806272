/*
 * Owns the action tool, the stage item maker and the asset holder used across the gacha screens,
 * and loads what a run needs. Load queues both gacha scenes, the fighter, sounds, effects and
 * prayer images, starts three loaders that each report to OnLoadEnd, and records how much load it
 * added. OnLoadEnd calls the end action once all loaders are idle and Load has finished starting
 * them. LoadPrayerVoice later cancels pending character data loads and loads prayer voices with
 * its own callback. Callers reach the makers through the forwarding properties.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// ガチャシーンで使用する共通アセット
    /// </summary>
    /// <remarks>
    /// デフォルトアセット及び事前に指定された戦士と祈り情報にひも付いたアセットのロード処理を行う。
    /// また、ロード済みのアセットについてアクセスする場合は、このクラスまたはこのクラスが公開しているメンバを介して
    /// アクセスすること。
    /// </remarks>
    public class GachaServiceAsset
    {   
        #region interface
        
        public GachaServiceAsset()
        {            
            actionTool = new ActionTool();
            assetHolder = AssetResource.MakeAssetHolder();           
            stageItemMaker = new StageItemMaker( actionTool );            
        }
        
        public void Clear()
        {
            actionTool.Clear();
            stageItemMaker.Clear();
            assetHolder.Clear();
        }
        
        /// <summary>
        /// ロードしたアセットのサイズを取得
        /// </summary>
        public int loadSize { get; private set; }
        
        /// <summary>
        /// 読みこみ中の場合はtrue
        /// </summary>
        public bool nowLoading { get; private set; }

        /// <summary>
        /// True while Load is still starting loaders, so OnLoadEnd ignores any loader callback that
        /// arrives before all of them have started.
        /// </summary>
        private bool loadStarting;

        /// <summary>
        /// ロード 必要になるアセットはここで指定する
        /// </summary>
        public void Load( FighterInfo fighter, PrayerInfo[] prayers, PrayerInfo shirushi, Action endaction )
        {
            nowLoading = true;
            loadStarting = true;
            
            // ガチャで使用するシーンをロードしておく
            assetHolder.AddLoadAsset( DefActionSetting.assetPathGachaScene );
            assetHolder.AddLoadAsset( DefActionSetting.assetPathGachaResultScene );
            // The holder may report its end before the other loaders are even queued; loadStarting
            // makes that early OnLoadEnd return.
            assetHolder.StartLoadAsset( ()=>{ OnLoadEnd (); } );
            
            // デフォルトの戦士
            stageItemMaker.AddLoadFighter( fighter );                        
            // デフォルトのSE(今後、サブシーンをまたいで有効となるSEは、ここでリストに加える。そのリストに加えていないSEは使用できない。)
            actionTool.soundMaker.ReserveAllSE();                       
            // デフォルトのBGM（サブシーンの出し入れに応じて再生されるBGM）
            actionTool.soundMaker.ReserveBGM( "GACHA" );
            actionTool.soundMaker.ReserveBGM( "GACHA_RESULT_INTRO" );
            actionTool.soundMaker.ReserveBGM( "GACHA_RESULT_LOOP");
            // デフォルトのエフェクト
            actionTool.effectMaker.ReserveDefaultEffect();
            // 設定された戦士のボイス
            actionTool.characterDataMaker.ReserveFighter( fighter.fighterResourceInfo );
            // 設定された祈り
            Array.ForEach( prayers, (_p)=>{
                actionTool.characterDataMaker.ReservePrayerImage( _p.prayerResourceInfo );
            });
            // 設定された印の祈り
            if( shirushi != null )
            {
                actionTool.characterDataMaker.ReservePrayerImage( shirushi.prayerResourceInfo );    
            }
            
            // The end action is stored before the loaders start, so whichever OnLoadEnd call finds
            // every loader idle can invoke it.
            onEndAction = endaction;
            
            // loadSize is the growth of AssetResource.loadRemainSize across the start calls; for
            // example, 400 remaining before and 1000 after gives 600.
            int nowRemainsize = AssetResource.loadRemainSize;
            stageItemMaker.LoadStart( ()=>{ OnLoadEnd(); } );
            actionTool.StartLoad( ()=>{ OnLoadEnd(); } ); 
            loadStarting = false;
            
            loadSize = AssetResource.loadRemainSize - nowRemainsize;

            // This last check covers loaders that finished while loadStarting was still true,
            // whose callbacks therefore returned early.
            OnLoadEnd();
        }
        
        /// <summary>
        /// 祈りボイスのロード
        /// </summary>
        /// <param name='prayers'>
        /// Prayers.
        /// </param>
        /// <param name='endaction'>
        /// Endaction.
        /// </param>
        public void LoadPrayerVoice( PrayerInfo[] prayers, Action endaction )
        {
            nowLoading = true;        
            
            // Pending character data loads are cancelled before the voices are reserved.
            actionTool.characterDataMaker.LoadCancel();

            // 設定された祈りボイス
            Array.ForEach( prayers, (_p)=>{
                actionTool.characterDataMaker.ReservePrayerVoice( _p.prayerResourceInfo );
            });       
        
            onEndAction = endaction;
            
            int nowRemainsize = AssetResource.loadRemainSize;
            actionTool.characterDataMaker.StartLoad( endaction ); 
            
            // Measured the same way as in Load, but only over the character data load.
            loadSize = AssetResource.loadRemainSize - nowRemainsize;
        }
        
        /// <summary>
        /// エフェクトの親を設定する。別のシーンに切り替わってる時にゲームオブジェクトが生成されるのを防止する。
        /// </summary>
        /// <param name='parent3d'></param>
        /// <param name='parent2d'></param>
        public void SetEffectParent( EffectParent parent3d, EffectParent2D parent2d )
        {            
            this.actionTool.SetEffectParent( parent3d, parent2d );
        }
        
        /// <summary>
        /// ActionTool カメラ
        /// </summary>
        public void SetActionToolCamera( ActionToolCamera c )
        {
            this.actionTool.SetActionToolCamera(c);
        }
                
        #endregion
        
        #region private
        
        /// <summary>
        /// Each loader calls this when it finishes; it returns until Load has finished starting
        /// them and none of the three is still loading.
        /// </summary>
        private void OnLoadEnd()
        {            
            if( loadStarting )
            {
                return;
            }
            if( assetHolder.nowLoading )
            {
                return;
            }
            if( stageItemMaker.nowLoading )
            {
                return;
            }           
            if( actionTool.nowLoading )
            {
                return;
            }

            nowLoading = false;
            
            if( onEndAction != null )
            {
                onEndAction();
                // The action is cleared after the call so a later OnLoadEnd does not invoke it a
                // second time.
                onEndAction = null;
            }
        } 
        
        public ActionTool actionTool { get; private set; }
        public StageItemMaker stageItemMaker { get; private set; }      
        /// <summary>
        /// characterDataMaker, soundMaker and effectMaker forward to the action tool, so they share
        /// the assets it loaded.
        /// </summary>
        public CharacterDataMaker characterDataMaker
        {
            get
            {
                return actionTool.characterDataMaker;
            }
        }
        public Game.SoundMaker soundMaker
        {
            get
            {
                return actionTool.soundMaker;
            }
        }
        public EffectMaker effectMaker
        {
            get
            {
                return actionTool.effectMaker;
            }
        }
        
        private AssetHolder assetHolder;
        private Action onEndAction;
        
        #endregion
    }
}
