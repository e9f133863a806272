/*
 * Builds and runs a scrollable item-exchange dialog. Show applies the parent's layer and picks the
 * help text from the data flags. It then rebuilds one cloned grid entry per article in
 * data.articleTable, optionally centres the entry whose charge_article_type matches the value from
 * SetCenteringArticleType, and shows the Prirerex.Dialog. Entries report taps through OnSelectItem
 * to the onSelectItem callback. Closing takes one of two paths: after SetItemBuy, the close button
 * only starts the "quit" animation and teardown waits for the "ShopQuit" animation event;
 * otherwise onEnd runs and the dialog is torn down at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// ドクロ貨幣イベントのゴールド交換ダイアログ
    /// </summary>
    public class DmmItemListDialog : MonoBehaviour
    {
        /// <summary>
        /// Invoked from OnSelectItem with the article an entry reported; HideAndDestroy sets it to
        /// null.
        /// </summary>
        public Action<WebAPIData.MasterArticleList> onSelectItem;

        /// <summary>
        /// Run just before teardown from the close button or the ShopQuit event; HideAndDestroy
        /// clears it, so that path does not fire it.
        /// </summary>
        public Action onEnd;

        // ダイアログ本体
        Prirerex.Dialog dialog;

        // アイテムリスト
        Prirerex.GridScrollView gridScrollView;

        // 閉じるボタン
        UIButton btnClose;

        // ショップ登場
        Animator shopListAnimator;

        // アニメイベント
        AnimEvent shopListAnimEvent;

        /// <summary>
        /// 表示するショップのタイプ
        /// </summary>
        int centeringArticleType;

        // ドクロ貨幣表示用ラベル
        UILabel labelDokuroCount;

        // メッセージを表示するラベル
        UILabel labelMessage;

        /// <summary>
        /// Shown when data.useDMM is true; this check comes first, so it wins over
        /// mobileMessageText when both flags are set.
        /// </summary>
        [Multiline(3)]
        [Header("DMMポイントを使う場合の説明文")]
        public string dmmPointMessageText = "左右ドラッグで選択してください\n（選択後、DMMポイント決済ページへ移動します）";

        /// <summary>
        /// Used only when useDMM is false and isMobile is true; if both flags are false,
        /// labelMessage keeps the text it already had.
        /// </summary>
        [Header("端末で動作させるときの説明文")]
        [Multiline(3)]
        public string mobileMessageText = "左右ドラッグで選択してください";

        // 動きを止必要があるコライダーを使用する
        GameObject blockCollider;

        // ドクロ貨幣の購入が可能かフラグ
        bool itemBuyFlg = false;

        // アイテムリスト
        List<GameObject> itemList;

        /// <summary>
        /// All child references are resolved by path here, so they depend on these names existing
        /// in the prefab hierarchy.
        /// </summary>
        private void Awake()
        {
            // Created here so the first rebuild can clear and fill it.
            itemList = new List<GameObject>();

            labelMessage = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "UI/LabelMessage");

            // Goodsの呼び方が違うため注意
            labelDokuroCount = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "info_dokurogold/Label_cnt");

            gridScrollView = Prirerex.Util.FindAndGetComponent<Prirerex.GridScrollView>(gameObject, "GoodsList");

            dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);

            // 閉じるボタン
            btnClose = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_close");
            GeneUtil._EventDelegate.Set(btnClose.onClick, OnBtnClose);

            // アニメーションイベント
            shopListAnimEvent = Prirerex.Util.FindAndGetComponent<AnimEvent>(gameObject, "shop_list");
            // Animation events from the shop_list object arrive as tags in ShopListAnimatorEvent.
            shopListAnimEvent.funcAnimEventRecv += ShopListAnimatorEvent;

            // アニメコントローラ
            shopListAnimator = Prirerex.Util.GetComponent<Animator>(shopListAnimEvent.gameObject);

            // ブロックコライダー
            blockCollider = Prirerex.Util.Find(gameObject, "block_collider");
            // Starts inactive; only SetBlockColliderActive turns it on.
            blockCollider.SetActive(false);

            // Both link buttons open a URL taken from GeneUtil.GetUrlList by a fixed index.
            UIButton btnLaw = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "shop_list/UI/link/btn_law");
            GeneUtil._EventDelegate.Set(btnLaw.onClick, OnClickButtonLaw);

            UIButton btnDg = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "shop_list/UI/link/btn_dg");
            GeneUtil._EventDelegate.Set(btnDg.onClick, OnClickButtonDG);
        }

        /// <summary>
        /// 全てのアイテムの表示
        /// dialogParent : このダイアログからみた親
        /// data : ドクロ貨幣ショップコントローラーから渡されるデータ
        /// </summary>
        public void Show(Prirerex.DialogParent dlgparent, DmmItemListData data)
        {
            // The parent's layer is copied onto this object and all its children before anything
            // is shown.
            Prirerex.Util.SetLayerRecursive(gameObject, dlgparent.gameObject.layer);

            if (data.useDMM)
            {
                labelMessage.text = dmmPointMessageText;
            }
            else if (data.isMobile)
            {
                labelMessage.text = mobileMessageText;
            }

            // The rebuild must come first, because centring indexes itemList with a position found
            // in data.articleTable.
            UpdateShopItemList(data);
            CenterlingArticleType(data);

            dialog.Show(dlgparent);
        }

        /// <summary>
        /// アイテムリストを位置を変更せずに更新する
        /// </summary>
        public void UpdateItemListUnScroll( DmmItemListData data )
        {
            // The panel position and clip offset are saved before the rebuild and put back after
            // it, so the visible part of the list stays where the user left it.
            Vector3 transformPos = gridScrollView.panel.transform.localPosition;
            Vector2 clipOffset = gridScrollView.panel.clipOffset;

            UpdateShopItemList(data);

            gridScrollView.panel.transform.localPosition = transformPos;
            gridScrollView.panel.clipOffset = clipOffset;
        }

        /// <summary>
        /// ダイアログの非表示と削除
        /// </summary>
        public void HideAndDestroy()
        {
            // Clearing both callbacks first means a later close-button press or ShopQuit event
            // calls neither.
            onEnd = null;
            onSelectItem = null;

            dialog.HideAndDestroy();
        }

        /// <summary>
        /// 最初に中央に表示するアイテムの種類
        /// </summary>
        public void SetCenteringArticleType(int type)
        {
            // Read by CenterlingArticleType during Show; a negative value turns centring off. The
            // field defaults to 0, so without this call Show centres on type 0 if one exists.
            centeringArticleType = type;
        }

        /// <summary>
        /// ブロックコライダーの表示
        /// </summary>
        public void SetBlockColliderActive(bool flg)
        {
            blockCollider.SetActive(flg);
        }

        /// <summary>
        /// ドクロ貨幣で購入をしたため、商品リストを更新する必要がある。
        /// </summary>
        public void SetItemBuy()
        {
            // Switches OnBtnClose to the animated exit; nothing in this class resets the flag.
            itemBuyFlg = true;
        }
        /// <summary>
        /// ドクロ貨幣ドクロゴールドを更新
        /// </summary>
        private void UpdateShopItemList( DmmItemListData data )
        {
            // itemList and the grid are cleared together, so list index i keeps matching
            // data.articleTable[i].
            itemList.Clear();
            gridScrollView.Clear();

            foreach( WebAPIData.MasterArticleList article in data.articleTable)
            {
                // Each entry is cloned from the grid's source item; its SetItem chooses the normal
                // or limited display.
                GameObject obj = gridScrollView.CloneSourceItem();
                DmmItemListItem item = Prirerex.Util.GetComponent<DmmItemListItem>(obj);
                item.SetItem(data.currencyName, data.currencyCommaSeparated, article );

                itemList.Add(obj);

                gridScrollView.AddItem(obj);
            }

            // ドクロ貨幣数の表示を更新
            labelDokuroCount.text = string.Format("{0}", data.dokuroGold);
            
            // The layout runs once, after every entry has been added.
            gridScrollView.Reposition();            
        }

        /// <summary>
        /// 中央に表示するショップのタイプを指定して表示を変更する
        /// </summary>
        private void CenterlingArticleType( DmmItemListData data )
        {
            // Example: with centeringArticleType 3 and article types [1, 3, 5], FindIndex returns
            // 1 and itemList[1] is centred; with no match it returns -1 and nothing moves.
            if (centeringArticleType >= 0)
            {
                int index = data.articleTable.FindIndex((WebAPIData.MasterArticleList _article) =>
                {
                    return _article.charge_article_type == centeringArticleType;
                });

                if( index >= 0 )
                {
                    gridScrollView.Centering(itemList[index]);
                }
            }
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        private void OnBtnClose()
        {
            // 多重入力防止
            btnClose.isEnabled = false;

            // The button stays disabled on both paths; on the bought path, teardown and onEnd wait
            // for the ShopQuit event.
            if( itemBuyFlg )
            {
                // アイテム購入したためお店のウィンドウを消す
                shopListAnimator.SetBool("quit", true);
            }
            else
            {
                if (onEnd != null)
                {
                    onEnd();
                }

                dialog.HideAndDestroy();
            }
        }

        /// <summary>
        /// 吹き出し側のアニメーションイベント
        /// </summary>
        void ShopListAnimatorEvent(string tag)
        {
            // Only the "ShopQuit" tag acts; any other tag is ignored.
            if (tag == "ShopQuit")
            {
                if (onEnd != null)
                {
                    onEnd();
                }

                dialog.HideAndDestroy();
            }
        }

        /// <summary>
        /// Entries find this dialog with GetComponentInParent and call this method when tapped.
        /// </summary>
        public void OnSelectItem( WebAPIData.MasterArticleList article )
        {
            if( onSelectItem != null )
            {
                onSelectItem(article);
            }
        }

        private void OnClickButtonLaw()
        {
            Application.OpenURL(GeneUtil.GetUrlList(2));
        }

        private void OnClickButtonDG()
        {
            Application.OpenURL(GeneUtil.GetUrlList(6));
        }

        /// <summary>
        /// ドクロ貨幣交換ダイアログの作成
        /// </summary>
        static public DmmItemListDialog MakeDialog()
        {
            // Loads the prefab from a Resources path and makes sure it carries this component; the
            // caller must still call Show.
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/DmmItemListDialog");
            DmmItemListDialog dlg = Prirerex.Util.AddComponentIfNotExist<DmmItemListDialog>(obj);

            return dlg;
        }
    }
}
