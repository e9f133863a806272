/*
 * A panel that displays one article's price, an optional remaining-purchase count and an image.
 * SetItem fills the labels and starts a WWWLoader download. OnImageLoadEnd then applies the
 * texture, hides the loading object and raises onLoadEnd. The loader is cleared when the object is
 * destroyed.
 */
using System;
using UnityEngine;
using WebAPIRequest;
using Prirerex;

namespace Game{
    public class DmmItemGoodsInfo : MonoBehaviour{

        const string LimitNormalFormat = "あと[ffff88]{0}[-]個";
        const string LimitOneFormat = "あと[ff0000]{0}[-]個";
        
        public System.Action onLoadEnd = null;
        public WebAPIData.MasterArticleList masterArticleList {private set; get;}
        WWWLoader wwwLoader = null;
        UITexture goodsTexture;
        GameObject loadingObject = null;
        UILabel labelPrice;
        UILabel labelLimit;
        
        //--------------------------------------
        void Awake(){
            this.labelPrice = this.gameObject.FindAndGetComponent<UILabel>("price");
            this.labelLimit = this.gameObject.FindAndGetComponent<UILabel>("Limit", false);
            this.loadingObject = Util.Find(this.gameObject, "GoodsLoading");
            this.wwwLoader = new WWWLoader();
            this.goodsTexture = this.gameObject.FindAndGetComponent<UITexture>("Goods/texture");
        }
        
        //--------------------------------------
        void OnDestroy(){
            if(wwwLoader!=null) wwwLoader.Clear();
        }
        
        //--------------------------------------
        public void SetItem(string currencyname, bool currencyseparated, WebAPIData.MasterArticleList articlelist){
            masterArticleList = articlelist;
            loadingObject.SetActive(true);
            if(currencyseparated){
                // With separation, a price of 1200 becomes "1,200" followed by the currency name;
                // without it, the raw number is used.
                labelPrice.text = string.Format("{0:#,0}{1}", articlelist.portal_point, currencyname);
            }
            else{
                labelPrice.text = string.Format("{0}{1}", articlelist.portal_point, currencyname);
            }
            
            wwwLoader.Load(articlelist.charge_article_base_image_url, OnImageLoadEnd);

            //限定枠
            if(articlelist.purchase_num_limit>0 && labelLimit!=null){
                int remain = articlelist.purchase_num_limit - articlelist.purchase_num;
                // Runs only for limited articles whose panel has a Limit label. A remaining count
                // of 1 or less picks the red format; for example, a limit of 3 with 2 bought gives
                // remain 1 in red, while 3 remaining uses the yellow format.
                string format = (remain>1)?LimitNormalFormat:LimitOneFormat;
                labelLimit.text = string.Format(format, remain);
            }
        }
        
        //--------------------------------------
        void OnImageLoadEnd(WWW www){
            // A failed load still hides the loader and raises onLoadEnd, leaving the previous
            // texture in place.
            if(www!=null && www.texture!=null){
                goodsTexture.mainTexture = www.texture;
            }
            loadingObject.SetActive(false);
            if(this.onLoadEnd!=null) this.onLoadEnd();
        }
    }
}
