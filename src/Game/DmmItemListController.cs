/*
 * Drives the shop flow as a plain object. Show displays a waiting dialog while DmmItemListData
 * initializes, then opens a DmmItemListDialog, and each item selection goes through
 * DmmItemListData.BuyItem to a confirmation dialog. buyingFlg and the list dialog's block collider
 * together keep a second purchase from starting until the confirm dialog's OK callback or a cancel
 * clears them. Clear tears down every dialog and the data. Closing the list calls Clear before
 * raising onEnd, and ClearEvent separately detaches subscribers.
 */
using UnityEngine;
using System;
using Prirerex;
using WebAPIRequest;
using WebAPIResponse;

namespace Game{
    public class DmmItemListController{
        
        DmmItemListDialog itemListDialog;
        DmmItemConfirmDialog confirmDialog;
        MessageDialog messageDialog;
        EmptyDialog initializingDialog;
        
        /// <summary>
        /// The article type forwarded to the list dialog for centering; -1 is the reset value that
        /// the constructor and Clear assign.
        /// </summary>
        int centeringArticleType;

        bool buyingFlg;
        
        //---------------------------
        DmmItemListData itemListData;
        
        Prirerex.DialogParent dialogParent;

        public event System.Action onEnd;
        public event System.Action<WebAPIData.MasterArticleList> onBuy;

        //---------------------------
        public DmmItemListController(){
            itemListData = new DmmItemListData();
            centeringArticleType = -1;
        }
        
        //--------------------------------------
        public void Show(DialogParent dlgparent){
            buyingFlg = false;
            this.dialogParent = dlgparent;
            // The empty dialog stays up until OnEndInitialize removes it, which happens on both
            // success and failure.
            initializingDialog = EmptyDialog.MakeDialog();
            initializingDialog.Show(dialogParent);
            
            itemListData.Initialize( OnEndInitialize );
        }
        
        //--------------------------------------
        public void Clear(){
            dialogParent = null;
            if(messageDialog!=null){
                messageDialog.HideAndDestroy();
                messageDialog = null;
            }
            if(confirmDialog!=null){
                confirmDialog.HideAndDestroy();
                confirmDialog = null;
            }
            if(itemListDialog!=null){
                itemListDialog.HideAndDestroy();
                itemListDialog = null;
            }
            if(initializingDialog!=null){
                initializingDialog.HideAndDestroy();
                initializingDialog = null;
            }
            itemListData.Clear();
            centeringArticleType = -1;
            buyingFlg = false;
        }
        
        //--------------------------------------
        public void ClearEvent(){
            onEnd = null;
            onBuy = null;
        }
        
        //--------------------------------------
        public void SetCenteringArticleType(int type){
            centeringArticleType = type;
        }
        
        //--------------------------------------
        private void OnEndInitialize(bool flg){
            if(initializingDialog!=null){
                initializingDialog.HideAndDestroy();
                initializingDialog = null;
            }
            // A failed initialization leaves a buttonless message with the reboot text plus code
            // 102, so the user cannot dismiss it here and the list dialog is never built.
            if(!flg){
                this.DestroyMessageDialog();
                messageDialog = MessageDialog.MakeDialog();
                messageDialog.buttonStyle = MessageDialog.Style.None;
                messageDialog.text = string.Format(PurchaseBootstrap.RebootMessage + "({0})", 102);
                messageDialog.Show(dialogParent, null);
            }
            else{
                itemListDialog = DmmItemListDialog.MakeDialog();
                itemListDialog.onSelectItem += OnSelectItem;
                itemListDialog.onEnd += OnEnd;
                itemListDialog.SetCenteringArticleType(centeringArticleType);
                itemListDialog.Show(dialogParent, itemListData);
            }
        }

        //--------------------------------------
        private void OnSelectItem(WebAPIData.MasterArticleList item){
            //---------------
            if(buyingFlg){
                Log.Warning("購入処理中");
                return;
            }

            //---------------
            if(itemListData.BuyDokuroGoldLimit(item)){
                // Dokuro gold items are refused with an OK message once the balance reaches the
                // configured limit. This check happens before buyingFlg is set, so the list stays
                // usable.
                this.DestroyMessageDialog();
                messageDialog = MessageDialog.MakeDialog();
                messageDialog.buttonStyle = MessageDialog.Style.OK;
                messageDialog.text = string.Format("購入限度{0:#,0}個を超えて購入しようとしています。\nこれ以上ドクロゴールドを購入できません。", itemListData.dokuroGoldLimit);
                messageDialog.Show(dialogParent, null);
                return;
            }
            
            buyingFlg = true;
            
            itemListDialog.SetBlockColliderActive(true);
            
            //---------------
            WebAPIResponse.UserInfoData before = UserData.userData.data.Clone();
            // The user data copied just above feeds SetResult's before and after text. On Success,
            // the controller opens the confirm dialog, refreshes the list without scrolling and
            // raises onBuy, and the lock stays on until the confirm dialog's OK callback. Cancel
            // unlocks at once. Error shows the reboot message with code 103 and no buttons, and
            // leaves the lock in place.
            itemListData.BuyItem(item, (_result)=>{
                if(_result == DmmItemListData.BuyItemResult.Success) {
		            confirmDialog = DmmItemConfirmDialog.MakeDialog();
		            confirmDialog.Show(dialogParent, itemListData.currencyName, itemListData.currencyCommaSeparated, item,
		                ()=>{
		                    buyingFlg = false;
		                    itemListDialog.SetBlockColliderActive(false);
		                }
		            );
		            confirmDialog.SetResult(before,item);
		            
		            itemListDialog.UpdateItemListUnScroll(itemListData);
		            itemListDialog.SetItemBuy();

		            if(this.onBuy!=null) this.onBuy(item);
		        }
		        else if(_result == DmmItemListData.BuyItemResult.Cancel){
		            buyingFlg = false;
                    itemListDialog.SetBlockColliderActive(false);
		        }
		        else{
		            this.DestroyMessageDialog();
		            messageDialog = MessageDialog.MakeDialog();
		            messageDialog.buttonStyle = MessageDialog.Style.None;
		            messageDialog.text = string.Format(PurchaseBootstrap.RebootMessage + "({0})", 103);
		            messageDialog.Show(dialogParent, null);
		        }
            });
        }
        
        
        //--------------------------------------
        private void OnEnd(){
            InvokeEndEvent();
        }
        
        //--------------------------------------
        private void InvokeEndEvent(){
            // Clear runs before onEnd, so handlers see a controller whose dialogs are gone and
            // whose state is reset.
            Clear();
            if(onEnd!=null) onEnd();
        }

        //--------------------------------------
        private void DestroyMessageDialog(){
            if(messageDialog!=null){
                messageDialog.HideAndDestroy();
                messageDialog = null;
            }
        }
    }
}
