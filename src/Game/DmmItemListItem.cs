/*
 * Drives one entry of the list. SetItem stores the article, activates exactly one of two
 * DmmItemGoodsInfo children according to purchase_num_limit, and fills only that one. The select
 * button stays disabled until a child raises onLoadEnd. A tap then forwards the stored article to
 * the DmmItemListDialog found among the entry's parents.
 */
using UnityEngine;

namespace Game
{
    public class DmmItemListItem : MonoBehaviour
    {
        // 表示用
        // 通常
        DmmItemGoodsInfo normalGoodsInfo;

        // リミット付
        DmmItemGoodsInfo limitGoodsInfo;

        // 選択ボタン
        UIButton selectButton;

        // どちらを表示するかはこの値で判別する
        WebAPIData.MasterArticleList masterArticleList;

        void Awake()
        {
            // 通常販売
            normalGoodsInfo = Prirerex.Util.FindAndGetComponent<DmmItemGoodsInfo>(gameObject, "NormalItem");

            // リミット付き
            limitGoodsInfo = Prirerex.Util.FindAndGetComponent<DmmItemGoodsInfo>(gameObject, "LimitItem");

            // Both children are subscribed because either one may be the one shown.
            limitGoodsInfo.onLoadEnd += OnLoadEnd;
            normalGoodsInfo.onLoadEnd += OnLoadEnd;

            // ボタン
            selectButton = Prirerex.Util.GetComponent<UIButton>(gameObject);

            // 読み込み完了まではボタンを選択できないようにする。
            selectButton.isEnabled = false;
            GeneUtil._EventDelegate.Set(selectButton.onClick, OnClickButtonSelect);
        }

        public void SetItem( string currencyname, bool currencyseparated, WebAPIData.MasterArticleList articlelist )
        {
            masterArticleList = articlelist;

            // 通常　or リミットを表示
            normalGoodsInfo.gameObject.SetActive(articlelist.purchase_num_limit <= 0);
            // The two conditions are complementary, so exactly one child is active: a limit of 0
            // or less shows the normal child, and a limit of 5 shows the limited one.
            limitGoodsInfo.gameObject.SetActive(articlelist.purchase_num_limit > 0);

            if (articlelist.purchase_num_limit <= 0)
            {
                // 通常
                normalGoodsInfo.SetItem(currencyname, currencyseparated, articlelist);
            }
            else
            {
                // リミット付き
                limitGoodsInfo.SetItem(currencyname, currencyseparated, articlelist);
            }
        }

        /// <summary>
        /// 選択ボタンの押下
        /// </summary>
        void OnClickButtonSelect()
        {
            // Ignores taps before SetItem has stored an article.
            if (masterArticleList == null)
            {
                return;
            }

            // The dialog is looked up on every tap, so this entry must sit under the dialog in the
            // hierarchy.
            DmmItemListDialog dialog = Prirerex.Util.GetComponentInParent<DmmItemListDialog>(gameObject);
            dialog.OnSelectItem(masterArticleList);
        }

        /// <summary>
        /// 画像の読み込みが終わった
        /// </summary>
        void OnLoadEnd()
        {
            // Any onLoadEnd from either child enables the button.
            selectButton.isEnabled = true;
        }
    }
}
