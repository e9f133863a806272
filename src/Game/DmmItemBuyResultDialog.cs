/*
 * A result dialog, built from the prefab that create loads, that shows one purchased article: its
 * portal_point price and an image fetched from charge_article_base_image_url. Initialize toggles
 * the shop_list and shop_confirm children, fills the GetGoods panel through InitResult and wires
 * btn_close. Show attaches the Dialog to a parent and copies the parent's layer. Both the close
 * and OK buttons run OnBtnReturn, which calls onReturn and then destroys the dialog through the
 * Dialog captured in Show, so Show has to run before either button is pressed.
 */
using UnityEngine;
using System;
using Prirerex;
using WebAPIRequest;
using WebAPIResponse;

namespace Game
{
    [RequireComponent(typeof(Dialog))]
    public class DmmItemBuyResultDialog : MonoBehaviour
    {
        Dialog selfDialog;
        DialogParent dialogParent;
        
        /// <summary>
        /// Called from OnBtnReturn before the dialog is hidden and destroyed.
        /// </summary>
        public Action onReturn = null;
        public Action onDmmEnd = null;

        //-----------------------------------------------------
        private void Awake()
        {
        }
        
        private void OnBtnReturn()
        {
            if(onReturn != null)	onReturn();
            selfDialog.HideAndDestroy();
        }
        
        public void Initialize(WebAPIData.MasterArticleList item)
        {
            GameObject recever = Util.Find(this.gameObject,"shop_list");
            GameObject confirm = Util.Find(this.gameObject,"shop_confirm");
            
            recever.SetActive(true);
            confirm.SetActive(false);

            // InitResult runs after the toggles above and reverses them, so shop_confirm ends up
            // active and shop_list inactive.
            this.InitResult(item);

            UIButton btnClose = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_close");
            GeneUtil.SetButtonScale(btnClose);
            GeneUtil.SetButtonSe(btnClose, GeneSound.SE.CANCEL);
            GeneUtil._EventDelegate.Set(
                btnClose.onClick,
                () => OnBtnReturn()
            );
        }

        private void InitResult(WebAPIData.MasterArticleList item)
        {
            GameObject recever = Util.Find(this.gameObject,"shop_list");
            GameObject confirm = Util.Find(this.gameObject,"shop_confirm");
            
            recever.SetActive(false);
            confirm.SetActive(true);
            
            GameObject GetGoods = Util.Find(confirm, "GetGoods");
            GetGoods.SetActive(true);
            GameObject Goods = Util.Find(GetGoods, "Goods");
            UILabel price = Util.FindAndGetComponent<UILabel>(Goods, "price");
            UILabel currency = Util.FindAndGetComponent<UILabel>(Goods, "currency");
            UITexture texture = Util.FindAndGetComponent<UITexture>(Goods, "texture");
            GameObject GoodsLoading = Util.Find(GetGoods, "GoodsLoading");

            //获取的商品
            price.text = string.Format("{0}", item.portal_point);
            
            UIButton buttonOk = Util.FindAndGetComponent<UIButton>(GetGoods, "btn_ok");
            
            GeneUtil.SetButtonScale(buttonOk);
            GeneUtil.SetButtonSe(buttonOk, GeneSound.SE.CLICK);

            GeneUtil._EventDelegate.Set(
                buttonOk.onClick,
                () => OnBtnReturn()
                );

            // Until the texture arrives, the goods panel is hidden, the loading indicator is shown
            // and OK is disabled, so this button cannot close the dialog before the image is set.
            // The coroutine callback reverses all three.
            Goods.SetActive(false);
            GoodsLoading.SetActive(true);
            buttonOk.isEnabled = false;
            StartCoroutine( GeneUtil.coTextureLoad( item.charge_article_base_image_url, (tex) => {
                texture.mainTexture = tex;
                Goods.SetActive(true);
                GoodsLoading.SetActive(false);
                buttonOk.isEnabled = true;
            }));
        }

        //-----------------------------------------------------
        public void Show(DialogParent dialogparent)
        {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
            this.dialogParent = dialogparent;
            // The layer is copied recursively so every child ends up on the same layer as
            // dialogparent.
            Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
            //-------------------------
            gameObject.SetActive(true);

            selfDialog.Show(dialogparent);
        }
        
        private void OnDialogShowAnimationEnd()
        {

        }

        //----------------------------------
        public static DmmItemBuyResultDialog create()
        {
            // The component is added to the instantiated prefab only if it lacks one, so callers
            // get an instance that still needs Initialize and Show.
            GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/DmmItemListDialog");
            DmmItemBuyResultDialog dialog = prefab.AddComponentIfNotExist<DmmItemBuyResultDialog>();
            
            return dialog;
        }
    }
}
