/*
 * Runs the gacha result screen. The player picks prayers from a scroll list, confirms them, and
 * then steps through one image dialog per picked prayer. Ready fills the list from
 * GachaLogic.status, blocks input until prayer voices load, and sets scrolling and animation by
 * rescue mode; Start subscribes to the list events, End unsubscribes, and Clear tears down dialogs
 * and UI. When the selection reaches the required count a confirm dialog appears, and confirming
 * raises onEndReport, or calls OnEndReportFinish directly. OnEndReportFinish starts the image
 * dialogs, and the last one raises onEndResult with End or Retry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using ValriNex.Result;

namespace ValriNex
{
    /// <summary>
    /// ガチャ結果、祈り表示画面の制御クラス
    /// </summary>
    public class GRCtl : Ctl
    {
        #region interface

        /// <summary>
        /// 祈り報告終了時に通知するコールバックです
        /// </summary>
        public event System.Action<PrayerInfo[]> onEndReport;      
        
        /// <summary>
        /// ガチャ結果終了時に通知するコールバックです
        /// </summary>
        public event System.Action<GachaResultButtonType> onEndResult;
        
        /// <summary> ガチャ結果とぺあのUIメインコンポーネント </summary>
        public GRUI grUI { get; set; }
        
        /// <summary> ガチャシーンで使用する共通アセット </summary>
        public GachaServiceAsset serviceAsset { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GRCtl() : base()
        {
            // Delays the confirm dialog after the final pick; Clear clears it.
            waitTimer = new WaitTimerSecond();
        }

        /// <summary>
        /// 準備
        /// </summary>
        public override void Ready()
        {
            // Ready may run only once per Clear, and the owner must assign grUI, and serviceAsset
            // too, beforehand.
            Log.Assert(!isReady);
            Log.Assert(grUI != null);
            isReady = true;
            
            // 祈りリストの設定
            grUI.scrollFrame.SetPrayer(
                serviceAsset.characterDataMaker,
                GachaLogic.status.prayerInfoList.ToArray(), 
                GachaLogic.status.prayerRescueMode );     
            // 祈りリストの位置をリセット
            grUI.scrollFrame.grScrollView.RepositionResetScrollValue();  
            
            // The blocking collider keeps the list from being touched until the voice load below
            // finishes and its callback removes the collider.
            grUI.scrollFrame.SetShowBlockCollider(true);
            
            // 祈りのボイスを非同期ロード
            serviceAsset.LoadPrayerVoice( 
                GachaLogic.status.prayerInfoList.ToArray(), 
                (()=>{
                    // Runs when the prayer voices have loaded, so the list opens for input only
                    // once its voices can play.
                    grUI.scrollFrame.SetShowBlockCollider(false);
                }));
            
            // 祈り0なら祈りリストのスクロールを停止
            if( GachaLogic.status.prayerRescueMode == PrayerRescueMode.Prayer0)
            {
                // In Prayer0 mode the list stays fixed and cannot be scrolled.
                grUI.scrollFrame.grScrollView.DisableScroll();
            }
            
            // 勇者5の場合は祈りの変換アニメーションの準備
            if( GachaLogic.status.prayerRescueMode == PrayerRescueMode.Prayer5 )
            {
                grUI.scrollFrame.ReadyScrollAnimation();
            }
            
            // 説明テキストの表示
            grUI.message.UpdateText( GachaLogic.status.prayerRescueMode );                                   
        }
        
        /// <summary>
        /// 開始
        /// </summary>
        public override void Start()
        {
            Log.Assert(!isStarted);
            isStarted = true;
            
            // 祈りリスト
            grUI.scrollFrame.grScrollView.onPrayerDetail += OnPrayerDetail;
            grUI.scrollFrame.grScrollView.onChangeSelectedPrayer += OnChangeSelectedPrayer;           
            
            // 勇者5の場合は祈りの変換アニメーション開始
            if( GachaLogic.status.prayerRescueMode == PrayerRescueMode.Prayer5 )
            {
                // Pairs with ReadyScrollAnimation in Ready; both test the same mode, so the
                // animation only starts after it has been prepared.
                grUI.scrollFrame.StartScrollAnimation();
            }
        }
                
        /// <summary>
        /// 終了
        /// </summary>
        public override void End()
        {
            // Returns early when not started, so calling End twice or before Start does nothing;
            // Clear depends on this because it always calls End.
            if( !isStarted )
            {
                return;
            }
            isStarted = false;
            
            // 祈りリスト
            grUI.scrollFrame.grScrollView.onPrayerDetail -= OnPrayerDetail;
            grUI.scrollFrame.grScrollView.onChangeSelectedPrayer -= OnChangeSelectedPrayer;
        }
        
        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            // Does nothing unless Ready has run, so a second Clear returns here.
            if( !isReady )
            {
                return;
            }
            
            End();
            isReady = false;
                       
            // Each open dialog is destroyed and its field reset, so a dialog from this run cannot
            // outlive the screen.
            if( detailDialog != null )
            {
                detailDialog.HideAndDestroy();
                detailDialog = null;
            }
            if( prayerImageDialog != null )
            {
                prayerImageDialog.HideAndDestroy();
                prayerImageDialog = null;
            }
            if( confirmDialog != null )
            {
                confirmDialog.HideAndDestroy();
                confirmDialog = null;
            }

            // grUI and serviceAsset are released here, so both must be assigned again before the
            // next Ready.
            this.grUI.Clear();
            grUI = null;                      
            serviceAsset = null;
            
            waitTimer.Clear();
        }
        
        #endregion
        
        #region private
        
        /// <summary>
        /// 開始済みフラグ
        /// </summary>
        /// <value><c>true</c> if is started; otherwise, <c>false</c>.</value>
        public bool isStarted { get; private set; }
        
        /// <summary>
        /// 祈りの詳細が要求されたときのコールバック
        /// </summary>
        /// <param name='prayer'>
        /// 要求された祈り
        /// </param>
        private void OnPrayerDetail(PrayerInfo prayer)
        {
            // The field keeps the newest detail dialog, which OnEndReportFinish or Clear closes.
            detailDialog = GRPrayerDetailDialog.MakeDialog();
            detailDialog.Show( grUI.dialogParent, serviceAsset.characterDataMaker, prayer, null );
        }
        
        /// <summary>
        /// 祈りの選択リストが変更 
        /// </summary>
        /// <param name='flg'>
        /// false:選択されている場合。true:選択解除
        /// </param>
        /// <param name='prayer'>
        /// 祈り
        /// </param>
        private void OnChangeSelectedPrayer( bool flg, PrayerInfo prayer )
        {
            // 祈りを報告するか持ち帰る確認ダイアログを出す
            if( !flg )
            {
                // 祈りの数が指定数
                if( selectedPrayerInfoList.Count == GachaLogic.status.rescurePrayerCount )
                {                
                    // Reached only when a prayer was just selected and the selection now holds
                    // exactly rescurePrayerCount prayers, for example the third pick when the
                    // count is 3. The list is blocked during the one-second wait so no further
                    // pick lands before the dialog.
                    grUI.scrollFrame.SetShowBlockCollider(true);                
                    waitTimer.Start( 1.0f, (_n)=>{            
                    
                        grUI.scrollFrame.SetShowBlockCollider(false);
                    
                        confirmDialog = GRPrayerConfirmDialog.MakeDialog();
                        // The prayer just picked is captured in the callback so that a redo can
                        // unselect exactly that prayer.
                        confirmDialog.Show( 
                            grUI.dialogParent, 
                            serviceAsset.characterDataMaker, 
                            selectedPrayerInfoList.ToArray(), 
                            (_flg) => { OnEndPrayerConfirmDialog(_flg, prayer); } );
                        });
                        
                } 
            }         
        }
        
        /// <summary>
        /// 祈り確認ダイアログ終了
        /// </summary>
        /// <param name='flg'>
        /// false:一番最後に選択した祈りを解除して再選択。true:祈りの確定
        /// </param>
        /// <param name='lastprayer'>
        /// 確認ダイアログを出した直後に選ばれた祈り
        /// </param>
        private void OnEndPrayerConfirmDialog( bool flg, PrayerInfo lastprayer )
        {
            // やり直し
            if( !flg )
            {                               
                // 直近ので選んだ祈りを未選択に
                grUI.scrollFrame.grScrollView.SetPrayerSelect( true, lastprayer );                                
                // Passing true to SetPrayerSelect means unselect, following the list's flag
                // meaning; UpdateSelectedPrayers then refreshes the frame so the player can pick
                // again.
                grUI.scrollFrame.UpdateSelectedPrayers();
            }
            // 祈り報告
            else
            {
                // With a listener, the listener owns the report step and must call
                // OnEndReportFinish; without one, the image dialogs start at once.
                if( onEndReport != null )
                {
                    onEndReport(selectedPrayerInfoList.ToArray());
                }
                else
                {
                    OnEndReportFinish();
                }
            }              
        }
        
        /// <summary>
        /// 祈り報告演出終了
        /// </summary>
        public void OnEndReportFinish()
        {
            // 祈り詳細を閉じる
            if( detailDialog != null )
            {
                // A detail dialog opened from the list is closed so it does not sit over the image
                // dialogs.
                detailDialog.HideAndDestroy();
                detailDialog = null;
            }
            
            // 祈り画像ダイアログの表示
            ShowPrayerImage( 0 );
        }
        
        
        /// <summary>
        /// 祈り画像ダイアログ表示
        /// </summary>
        /// <param name='selectedindex'>
        /// 結果表示している祈りの選択リストでのインデックス
        /// </param>
        private void ShowPrayerImage( int selectedindex )
        {     
            // The index is into the selected list, and only the last entry, Count - 1, gets the
            // Retry button. For example, with 3 prayers, indices 0 and 1 get OK and index 2 gets
            // OKRetry.
            ResultPrayerImageDialog.ButtonStyle bt;
            // 最後の戦士ならば、再チャレンジボタン付き
            if( selectedindex == selectedPrayerInfoList.Count - 1 )
            {                
                bt = ResultPrayerImageDialog.ButtonStyle.OKRetry;
            }
            else
            {
                bt = ResultPrayerImageDialog.ButtonStyle.OK;
            }
            
            prayerImageDialog = ResultPrayerImageDialog.MakeDialog();
            prayerImageDialog.SetButtonStyle( bt );
            // selectedindex must be below the selected list's Count.
            prayerImageDialog.SetPrayerInfo(serviceAsset.characterDataMaker, serviceAsset.soundMaker, selectedPrayerInfoList[selectedindex]);
            prayerImageDialog.Show( grUI.dialogParent );
            // For the last prayer, the handler passes the choice to
            // OnPrayerLastImageDialogSelected and leaves the dialog open. Otherwise it destroys
            // this dialog and shows the next index, so the dialogs appear one at a time in
            // selection order.
            prayerImageDialog.onSelected += (prayerimagedialogtype)=>{
                // 祈り最後
                if( selectedindex == selectedPrayerInfoList.Count - 1 )
                {
                    OnPrayerLastImageDialogSelected( prayerimagedialogtype ); // 終了
                }
                // 祈りの途中
                else
                {
                    // 祈りダイアログ破棄
                    prayerImageDialog.HideAndDestroy();
                    prayerImageDialog = null;
                    // 次の祈りのダイアログ表示
                    ShowPrayerImage(selectedindex+1);
                }           
            };
        }
        
        /// <summary>
        /// 祈り最後のダイアログイベント
        /// </summary>
        /// <param name='button'>
        /// 押されたボタンの種類
        /// </param>
        private void OnPrayerLastImageDialogSelected( ResultPrayerImageDialog.ButtonType button )
        {
            // Without a listener, the choice on the last dialog raises nothing and the dialog
            // stays open.
            if( onEndResult == null )
            {
                return;
            }
            if( button == ResultPrayerImageDialog.ButtonType.OK )
            {
                onEndResult( GachaResultButtonType.End );
            }
            else if( button == ResultPrayerImageDialog.ButtonType.Retry )
            {
                onEndResult( GachaResultButtonType.Retry );
            }
            else
            {               
                // Any button other than OK or Retry is only logged, and no event is raised.
                Log.Error("不明なタイプ _button:{0}", button);
            }
        } 

        /// <summary>
        /// 祈りアイコン最中ダイアログの有効フラグ設定
        /// </summary>
        /// <param name='flg'>
        /// True:有効化 false:無効化
        /// </param>
        /// <remarks>
        /// 有効にしたり、無効にしたりする事で、画像を再表示し有効にした場合は再度演出する
        /// 
        /// </remarks>
        public void SetEnablePrayerImageDialog( bool flg )
        {                                              
            // Does nothing when no image dialog is open, for example before the report finishes or
            // after Clear.
            if( prayerImageDialog == null )
            {
                return;
            }
            
            // GachaResultTask disables the dialog while its end handler runs and enables it again
            // on the Wait outcome.
            prayerImageDialog.SetEnabled( flg );                   
        }

        #endregion

        #region private
        
        /// <summary>
        /// 選択されている祈りのリスト
        /// </summary>
        private List<PrayerInfo> selectedPrayerInfoList
        {
            get
            {
                // Reads the scroll view's list directly, so the count and order follow the
                // player's current picks; it is valid only while grUI is set.
                return grUI.scrollFrame.grScrollView.selectedPrayerInfoList;
            }
        }
        
        private WaitTimerSecond waitTimer;
        private GRPrayerDetailDialog detailDialog;
        private GRPrayerConfirmDialog confirmDialog;
        ///祈り画像ダイアログ
        private ResultPrayerImageDialog prayerImageDialog;
        /// <summary>
        /// Set by Ready and reset by Clear; it guards against a second Ready and makes Clear do
        /// nothing when Ready has not run.
        /// </summary>
        private bool isReady;
                
        #endregion
    }

}
