/*
 * Builds the shop's purchasable article list and runs purchases. Initialize chains three
 * asynchronous steps (mobile purchase setup, a master article request and a store price lookup)
 * and reports one bool through the stored callback. It moves initializeState from None through
 * Initializing to Initialized, or back to None on failure. BuyItem sends the purchase to BuyUseDMM
 * when Root.use_dmm is set and otherwise to BuyMobile. OnEndBuyItem then tracks the sale, reloads
 * user info and articles, and rebuilds the filtered, re-priced articleTable before reporting.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;
using WebAPIRequest;

namespace Game{
    public class DmmItemListData{
        /// <summary>
        /// Static, so it is shared across instances and read through purchaseErrorFlg. It is raised
        /// when a purchase starts and lowered only on a cancel or on a success whose refresh also
        /// succeeded.
        /// </summary>
        public static bool mPurchaseErrorFlg = false;
        
        // 品目リスト取得成功/失敗を考慮
        public enum InitializeState
        {
            None,
            Initializing,
            Initialized,
        }

        // 購入の結果
        public enum BuyItemResult
        {
            Cancel,
            Success,
            Error,
        }

        //-----------------
        WebAPI webAPI;
        
        System.Action<bool> initializeEndAction;
        /// <summary>
        /// Maps charge_article_item_id to the server's portal_point before store prices overwrite
        /// the table, so OnEndBuyItem tracks the server price.
        /// </summary>
        Dictionary<string,int> originalItemPrice;
        
        //--------------------------------------
        public List<WebAPIData.MasterArticleList> articleTable {private set; get;}
        public InitializeState initializeState {private set; get;}
        
        /// <summary>
        /// While this returns true, currencyName gives the yen suffix and currencyCommaSeparated
        /// gives false.
        /// </summary>
        public bool isMobile {
            get {
                return true;
            }
        }
        public bool useDMM {
            get {
                return Root.use_dmm;
            }
        }

        public string currencyName {
            get {
                if (isMobile) {
                    return "円";
                }
                return "ポイント";
            }
        }

        public bool currencyCommaSeparated {
            get {
                return (!isMobile);
            }
        }

        //ドクロゴールド
        public int dokuroGold{
            get {
                return UserData.userData.data.user_dokuro_gold;
            }
        }
        public int dokuroGoldLimit{
            get {
                return GameData.GetSetting().dokuro_gold_charge_limit;
            }
        }

        //--------------------------------------
        public DmmItemListData(){
            initializeState = InitializeState.None;
            originalItemPrice = new Dictionary<string, int>();
            webAPI = new WebAPI();
            articleTable = null;
        }
        
        //--------------------------------------
        public void Initialize(System.Action<bool> end){
            // Initialize is allowed only from None. Clear returns the state to None, and every
            // failure path below resets it as well, so a retry can start again.
            Log.Assert( initializeState==InitializeState.None );
            
            initializeState = InitializeState.Initializing;
            this.initializeEndAction = end;
            
            //--------------
            if(!PurchaseBootstrap.Get().isInitialized){
                initializeState = InitializeState.None;
                InvokeInitializeEnd(false);
                return;
            }
            
            //--------------
            InitializeMobilePurchase( (_flg1)=>{
                if(!_flg1){
                    initializeState = InitializeState.None;
                    InvokeInitializeEnd(false);
                    return;
                }

                // The response of this request is loaded into GeneDB.MasterArticle before
                // articleTable is rebuilt from it.
                webAPI.MasterArticle(0,0,1000);
                webAPI.RequestAllEnd(()=>{
                    GeneDB.MasterArticle.Initialize(WebAPI._MasterArticleData.master_article_list);
                    UpdateArticleTable();
                    // Prices are fetched only after articleTable exists, because
                    // EditArticleTablePrice rewrites portal_point on its entries.
                    UpdateArticleTablePrice((_flg2)=>{
                        if(!_flg2){
                            initializeState = InitializeState.None;
                            InvokeInitializeEnd(false);
                            return;
                        }
              
                        initializeState = InitializeState.Initialized;
                        InvokeInitializeEnd(true);
                    });
                });
            });
        }

        //--------------------------------------
        public bool BuyDokuroGoldLimit(WebAPIData.MasterArticleList item){
            // Returns true only for dokuro gold category items once the current balance is at or
            // above the configured limit. For example, with a limit of 10000, a balance of 10000
            // blocks the purchase and 9999 allows it.
            if((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_DOKURO_GOLD)>0
            && dokuroGold >= dokuroGoldLimit){
                return true;
            }
            return false;
        }
        
        //--------------------------------------
        public void BuyItem(WebAPIData.MasterArticleList item, Action<BuyItemResult> end){
            // Raised before any purchase path runs, so any outcome that never reaches a cancel or
            // a refreshed success leaves it set.
            mPurchaseErrorFlg = true;
            if(Root.use_dmm){
                BuyUseDMM(item, (_result)=>{
                    OnEndBuyItem(_result, item, end);
                });
            }
            else if(isMobile){
                BuyMobile(item, (_result)=>{
                    OnEndBuyItem(_result,item,end);
                });
            }
            else{
                // When neither DMM nor mobile applies, the purchase counts as an immediate success
                // and only the refresh in OnEndBuyItem runs.
                OnEndBuyItem(BuyItemResult.Success, item, end);
            }
        }
        
        //--------------------------------------
        public void Clear(){
            // EndPurchase is called only when the state is not None.
            if(this.initializeState != InitializeState.None){
                PaymentMobile.GetInstance().EndPurchase();
            }
            // Once the callback is dropped, an initialization still in flight that finishes later
            // reports to no one.
            this.initializeEndAction = null;
            this.initializeState = InitializeState.None;
            
            this.articleTable = null;
        }
        
        //--------------------------------------
        private void UpdateArticleTable(){
            //ドクロゴールド拡張が最大なら Dokuro
            //戦士枠
            //祈り枠
            //授かり人枠
            //全部
            //限定チェック

            this.articleTable = new List<WebAPIData.MasterArticleList>();
            
            UserData userdata = UserData.userData;
            GameData.Setting setting = GameData.GetSetting();
            // The source is the whole GeneDB table, so it must be reloaded before this runs to
            // reflect the latest purchases.
            List<WebAPIData.MasterArticleList> all = GeneDB.MasterArticle.table;
            // An item is dropped when one of its capacity category bits is set and the matching
            // charge_add has reached extend_max, when it has the ALLCHARGE bit, or when a positive
            // purchase_num_limit is used up; for example, a limit of 1 with purchase_num 1 hides
            // it. Dokuro gold items get no cap check here and stay listed.
            foreach (var item in all)
            {
                //拡張されているので非表示
                if ((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_WARRIOR) > 0 && userdata.data.user_warrior_charge_add >= setting.CEWarrior.extend_max)
                {
                    continue;
                }
                if ((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_PRAYER) > 0 && userdata.data.user_prayer_charge_add >= setting.CEPrayer.extend_max)
                {
                    continue;
                }
                if ((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_PREGNANT) > 0 && userdata.data.pregnant_charge_add >= setting.CEPregnant.extend_max)
                {
                    continue;
                }
                //ドクロゴールド拡張は購入可能
                if ((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_ALLCHARGE) > 0)
                {
                    continue;
                }
                if ((item.charge_article_type & (int)ItemData.ChargeArticleType.CATEGORY_PARTY) > 0 && userdata.data.user_party_charge_add >= setting.CEParty.extend_max)
                {
                    continue;
                }
                //回数制限があって、購入回数がマックスに達したら表示しない
                if ( item.purchase_num_limit>0 && item.purchase_num >= item.purchase_num_limit )
                {
                    continue;
                }
                this.articleTable.Add(item);
            }
        }
        
        //--------------------------------------
        private void InitializeMobilePurchase(System.Action<bool> end){
            Log.Assert(end!=null);

            //----------------
            if(!isMobile){
                end(true);
                return;
            }
            
            //----------------
            PaymentMobile.GetInstance().InitPurchase(
                (_msg) =>{
                    //----
                    Log.Info("_msg:{0}", _msg);
                    end(true);
                },
                (_err, _code, _msg) =>{
                    Log.Warning("_err:{0} _code:{1} _msg:{2}", _err, _code, _msg);
                    end(false);
                }
            );
        }
        
        //--------------------------------------
        private void UpdateArticleTablePrice(System.Action<bool> end){
            Log.Assert(end!=null);

            if (!isMobile) {
                end(true);
                return;
            }
            
            // The map is cleared and refilled from the full GeneDB table rather than the filtered
            // list, so tracking finds a server price for every item in that table.
            originalItemPrice.Clear();
            foreach(var item in GeneDB.MasterArticle.table){
                originalItemPrice[ item.charge_article_item_id ] = item.portal_point;
            }
            PaymentMobile.GetInstance().SetItemList(
                GeneDB.MasterArticle.table,
                (_msg)=>{
                    Log.Info("_msg:{0}", _msg);
                    // Store prices replace portal_point only on articleTable entries whose item id
                    // the store returned; the others keep the server value.
                    EditArticleTablePrice(PaymentMobile.GetInstance().GetItemList());
                    end(true);
                },
                (_err, _code, _msg)=>{
                    Log.Warning("_msg:{0}", _msg);
                    end(false);
                }
            );
        }
        
        //--------------------------------------
        private void EditArticleTablePrice(PfNativePlugins.MobileItemList mobileitemlist){
            Log.Assert(isMobile);

            foreach(var item in articleTable){
                PfNativePlugins.MobileItemList.MobileItemData mobileitem;
                if(mobileitemlist.table.TryGetValue(item.charge_article_item_id, out mobileitem)){
                    item.portal_point = PriceStringToInt(mobileitem.portal_point);
                }
            }
        }
        
        //--------------------------------------
        private void InvokeInitializeEnd(bool flg){
            if(this.initializeEndAction!=null){
                this.initializeEndAction(flg);
            }
        }
        
        //--------------------------------------
        private int PriceStringToInt(string price){
            // 数値以外を除去
            string numDigits = "0123456789";
            string s = string.Empty;
            // Keeps only ASCII digits, so a string such as "¥1,200" becomes "1200". -99999 is
            // passed to Util.StringToIntDef as its fallback value.
            for (int i = 0; i < price.Length; ++i) {
                if (numDigits.IndexOf(price[i]) >= 0) s += price[i];
            }
            return Util.StringToIntDef(s, -99999);
        }
        
        //--------------------------------------
        private void BuyUseDMM(WebAPIData.MasterArticleList item, Action<BuyItemResult> end){
            Log.Assert(Root.use_dmm);
            
            WebAPI wapi = new WebAPI();

            // The reserve response supplies the sku_id used for the payment call. PaymentItemCall
            // status 0 maps to Success, 1 to Cancel and anything else to Error.
            wapi.PaymentDmmReserve(item.charge_article_id, 1);
            wapi.RequestAllEnd(()=>{
                string sku_id = WebAPI._PaymentDmmReserveData.sku_id;
                Root.Get().PaymentItemCall(sku_id, item, 1, (status)=>{
                    //status
                    // 0        正常終了
                    // 1        キャンセル
                    // その他   エラー
                    //----
                    if(status == 0){
                        end( BuyItemResult.Success );
                    }else if(status == 1){
                        end( BuyItemResult.Cancel );
                    }else{
                        end( BuyItemResult.Error );
                    }
                });
            });
            
            //エラー
            wapi.SetErrorFunction((errno)=>{
                // Any failure in the reserve request reports Error to the caller.
                end(BuyItemResult.Error);
                return false;
            });
        }
        
        //--------------------------------------
        private void BuyMobile(WebAPIData.MasterArticleList item, Action<BuyItemResult> end){
            Log.Assert(isMobile);
            
            //-------
            PaymentMobile.GetInstance().StartPurchase(
                item,
                (msg) => {
                    end(BuyItemResult.Success);
                },
                (err, code, msg) => {
                    // A cancel code goes through CancelPurchase, and even its failure path reports
                    // Error. Any other error code reports Error directly.
                    if(PaymentMobile.GetInstance().IsCancel(code)){
                        //取消
                        PaymentMobile.GetInstance().CancelPurchase(
                            item,
                            () => end(BuyItemResult.Cancel),
                            () => end(BuyItemResult.Error)
                        );
                    }
                    else{
                        //错误
                        end(BuyItemResult.Error);
                    }
                }
            );
        }
        
        //--------------------------------------
        private void OnEndBuyItem(BuyItemResult result, WebAPIData.MasterArticleList item, System.Action<BuyItemResult> end){
            // Error returns with mPurchaseErrorFlg still set from BuyItem, whereas the Cancel
            // branch below clears it first.
            if(result == BuyItemResult.Error){
                end(result);
                return;
            }
            
            //---------------
            if(result == BuyItemResult.Cancel){
                //支付失败
                mPurchaseErrorFlg = false;
                end(result);
                return;
            }
            
            Log.Assert(result == BuyItemResult.Success);
            
            //--------------
            int price = 0;
            // If the item id was never recorded, price stays 0 and 0 is tracked.
            this.originalItemPrice.TryGetValue(item.charge_article_item_id, out price);
            MetapsAnalyticsScript.TrackPurchase(item.charge_article_item_id,price,"JPY");//支付 metaps分析
            Log.Info("metaps product_id:{0} price:{1}", item.charge_article_item_id, price);
            
            //--------------
            // APIを呼ぶ
            var wapi = new WebAPI();
            // User info and articles are reloaded together, so the list filter and the confirm
            // dialog see the counts after the purchase.
            wapi.UserInfo();
            wapi.MasterArticle(0, 0, 1000);

            wapi.RequestAllEnd(() => {
                //ユーザーデータの更新
                GeneDB.MasterArticle.Initialize(WebAPI._MasterArticleData.master_article_list);
                UserData.userData.SetUserData(WebAPI._UserInfoData);
                UpdateArticleTable();
                UpdateArticleTablePrice((_flg2) => {
                    // A failed price refresh reports Error even though the payment succeeded, and
                    // it leaves mPurchaseErrorFlg set.
                    if(_flg2){
                        mPurchaseErrorFlg = false;
                        end(BuyItemResult.Success);
                    }else{
                        end(BuyItemResult.Error);
                    }
                });
            });
        }

        public static bool purchaseErrorFlg{
            get{
                return mPurchaseErrorFlg;
            }
        }
    }
}
