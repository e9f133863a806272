/*
 * A purchase confirmation dialog that shows the bought article in one of two DmmItemGoodsInfo
 * panels and a message describing how the user's totals changed. Awake caches the Dialog, both
 * panels and the OK button. Show picks a panel from purchase_num_limit and stores the end
 * callback. SetResult compares a saved UserInfoData with the current one. Pressing OK hides the
 * dialog and runs the end callback at most once, while HideAndDestroy drops the callback without
 * running it.
 */
using System;
using UnityEngine;
using WebAPIRequest;
using Prirerex;

namespace Game{
    public class DmmItemConfirmDialog : MonoBehaviour{

        DmmItemGoodsInfo normalGoodsInfo;
        DmmItemGoodsInfo limitGoodsInfo;

        System.Action endAction = null;
        Dialog dialog;
        UIButton btnOK;
        
        //--------------------------------------
        void Awake(){
            dialog = Util.GetComponent<Dialog>(gameObject);
            normalGoodsInfo = gameObject.FindAndGetComponent<DmmItemGoodsInfo>("NormalItem");
            limitGoodsInfo = gameObject.FindAndGetComponent<DmmItemGoodsInfo>("LimitItem");
            btnOK = gameObject.FindAndGetComponent<UIButton>("Button/btn_ok");
            GeneUtil._EventDelegate.Set(
                btnOK.onClick,
                ()=>OnOKButton()
            );
        }
        
        //--------------------------------------
        public void Show(DialogParent dlgparent, string currencyname, bool currencyseparated, WebAPIData.MasterArticleList articlelist, System.Action end){
            Util.SetLayerRecursive(this.gameObject, dlgparent.gameObject.layer);
            //-----
            endAction = end;
            //-----
            bool limitVisible = articlelist.purchase_num_limit>0;
            // Articles with a positive purchase_num_limit use the LimitItem panel, which also
            // shows the remaining count; zero or a negative value uses NormalItem.
            normalGoodsInfo.gameObject.SetActive(!limitVisible);
            limitGoodsInfo.gameObject.SetActive(limitVisible);
            if(!limitVisible){
                normalGoodsInfo.SetItem(currencyname, currencyseparated, articlelist);
            }
            else{
                limitGoodsInfo.SetItem(currencyname, currencyseparated, articlelist);
            }
            
            //-----
            this.dialog.Show(dlgparent);
        }

        public void SetResult(WebAPIResponse.UserInfoData before, WebAPIData.MasterArticleList item)
        {
            //ドクロゴールドで購入した時に増えた値を教える
            UILabel LabelMessage = gameObject.FindAndGetComponent<UILabel>("Decoration/LabelMessage");

            // after is read from the live UserData, so before has to be a copy taken before the
            // purchase refresh, or both numbers match.
            WebAPIResponse.UserInfoData after = UserData.userData.data;
            GameData.Setting setting = GameData.GetSetting();
            
            // Each category is checked separately and later matches overwrite the label. If
            // charge_article_type has several bits set, the last matching category's message wins;
            // for example, the warrior and party bits together show the party text.
            if((item.charge_article_type&(int)ItemData.ChargeArticleType.CATEGORY_WARRIOR)>0){
                // The shown capacity is the base max plus the purchased addition. For example, 50
                // + 10 before and 50 + 20 after render as 60→70.
                int beforeextend = before.user_warrior_max+before.user_warrior_charge_add;
                int afterextend = after.user_warrior_max+after.user_warrior_charge_add;
                LabelMessage.text = string.Format("戦士枠の最大数を拡張しました。\n{0}→{1}", beforeextend, afterextend);
            }
            if((item.charge_article_type&(int)ItemData.ChargeArticleType.CATEGORY_PRAYER)>0){
                int beforeextend = before.user_prayer_max+before.user_prayer_charge_add;
                int afterextend = after.user_prayer_max+after.user_prayer_charge_add;
                LabelMessage.text = string.Format("祈り人の最大数を拡張しました。\n{0}→{1}", beforeextend, afterextend);
            }
            if((item.charge_article_type&(int)ItemData.ChargeArticleType.CATEGORY_PREGNANT)>0){
                int beforeextend = before.pregnant_max+before.pregnant_charge_add;
                int afterextend = after.pregnant_max+after.pregnant_charge_add;
                LabelMessage.text = string.Format("授かり人の最大数を拡張しました。\n{0}→{1}", beforeextend, afterextend);
            }
            if((item.charge_article_type&(int)ItemData.ChargeArticleType.CATEGORY_DOKURO_GOLD)>0){
                int beforegold = before.user_dokuro_gold;
                int aftergold = after.user_dokuro_gold;
                LabelMessage.text = string.Format("ドクロゴールドを入手しました。\n{0}→{1}", beforegold, aftergold);
            }
            //部隊編成枠
            if((item.charge_article_type&(int)ItemData.ChargeArticleType.CATEGORY_PARTY)>0){
                int beforeextend = before.user_party_max+before.user_party_charge_add;
                int afterextend = after.user_party_max+after.user_party_charge_add;
                LabelMessage.text = string.Format("部隊編成枠の\n最大数を拡張しました。\n{0}→{1}", beforeextend, afterextend);
                // The party text spans three lines, so the label is made taller.
                LabelMessage.height = 100;
            }
        }
        
        //--------------------------------------
        public void HideAndDestroy(){
            // endAction is cleared first, so a dialog closed from outside never runs the callback
            // that the OK path would run.
            endAction = null;
            dialog.HideAndDestroy();
        }

        //--------------------------------------
        void OnOKButton(){
            // Disabling OK and taking endAction out before invoking it keep a second press or a
            // reentrant call from running the callback twice.
            btnOK.isEnabled = false;
            dialog.HideAndDestroy();
            if(endAction!=null){
                var tmp = endAction;
                endAction = null;
                tmp();
            }
        }

        //--------------------------------------
        public static DmmItemConfirmDialog MakeDialog(){
            GameObject resobj = Util.ResourceInstantiate<GameObject>("Dialog/DmmItemConfirmDialog");
            DmmItemConfirmDialog result = resobj.AddComponentIfNotExist<DmmItemConfirmDialog>();

            return result;
        }
    }
}
