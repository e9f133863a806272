/*
 * Shows a dialog listing friend-count reward thresholds, marking which are reached and which is
 * next, then scrolls so the reached rows come into view. LoadAndShow or create builds the prefab,
 * and a caller can configure it through the loadend callback or SetParamAndShow. Show wires the
 * close buttons, fills a GridScrollView with one FriendRewardListItemView per entry and hands the
 * dialog to its DialogParent. Show derives friend_max and friend_next from the list before
 * building rows, because every row's SetUI reads them. Scrolling waits one frame in
 * adjustScrollView so the grid has laid out before ScrollToBottom measures bounds.
 */
using UnityEngine;
using System.Collections;
using Prirerex;

namespace Game
{
    [RequireComponent(typeof(Prirerex.Dialog))]		// DialogコンポーネントをアタッチしているGameObjectしか、Dialogとして使用できないようにする			
    public class FriendRewardListDialog : MonoBehaviour
    {
        /// <summary>
        /// Dialog on the same GameObject, fetched in Awake; Show and both close paths go through
        /// it.
        /// </summary>
        Dialog selfDialog;
        DialogParent dialogParent;
        /// <summary>
        /// Invoked by OnBtnReturn before the dialog starts hiding; EndDialog closes without calling
        /// it.
        /// </summary>
        public System.Action onReturn = null;
        Prirerex.GridScrollView tableScrollView = null;

        WebAPIResponse.FriendRewardListData _rewardListData;

        Texture2D eventTex;

        /// <summary>
        /// Largest threshold in the list and the first threshold above the player's count. Both
        /// start at 0, are filled by Show, and are then passed to every row.
        /// </summary>
        int friend_max;
        int friend_next;

        /// 当ダイアログ用アセットホルダ
        public static AssetHolder asset;

        void OnDestroy(){}

        /// Use this for initialization
        void Awake()
        {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
        }

        // ダイアログを閉じる
        void OnBtnReturn()
        {
            if (this.onReturn != null) this.onReturn.Invoke();

            // Dialog.MainStateがAnimationStateに変わる。 
            selfDialog.HideAndDestroy();
        }

        public void EndDialog()
        {
            // Dialog.MainStateがAnimationStateに変わる。 
            selfDialog.HideAndDestroy();
        }

        /// 一括受取ボタンが有効か取得
        bool IsActiveButtonGetAll()
        {
            bool isBatchActive = false;

            return isBatchActive;
        }

        /// <summary>
        /// 外部からデータ・表示リクエスト
        /// </summary>
        public void SetParamAndShow(WebAPIResponse.FriendRewardListData _data, string _event_rewardlist_image_url, DialogParent dialogparent = null)
        {
            // Show reloads this field from WebAPI._FriendRewardListData, so the rows and the
            // header count written afterwards both come from that static response.
            _rewardListData = _data;

            GameObject top = Util.Find(gameObject, "UI/Header/Info");
            {
                UITexture texLogo = Util.FindAndGetComponent<UITexture>(top, "tex_eventlogo");
                // The logo loads asynchronously by URL; the texture is assigned whenever the
                // coroutine delivers it, which may be after Show has returned.
                StartCoroutine(GeneUtil.coTextureLoad(_event_rewardlist_image_url, (tex) => {
                    texLogo.mainTexture = tex;
                }));
            }

            UITexture texItem = Util.FindAndGetComponent<UITexture>(top, "tex_item");
            Show(dialogparent);

            // The label is capped at 100, so a count of 130 shows as 100; row states still use the
            // raw count.
            int friend_num = System.Math.Min(100, _rewardListData.friend_num);
            Util.FindAndGetComponent<UILabel>(top, "label_count").text = friend_num.ToString();
        }

        /// <summary>
        /// 外部からデータ・表示リクエスト
        /// </summary>
        void Show(DialogParent dialogparent = null)
        {
            // Rows and header read this static response, not data passed in earlier.
            _rewardListData = WebAPI._FriendRewardListData;

            GameObject top = Util.Find(gameObject, "UI/Header/Info");
            int friend_num = System.Math.Min(100, _rewardListData.friend_num);
            Util.FindAndGetComponent<UILabel>(top, "label_count").text = friend_num.ToString();

            // Without a given parent, finds DialogParent under UI Effect/UIEffectObject, creating
            // it with unit scale when absent, so the dialog has a parent to show under.
            if (dialogparent == null)
            {
                GameObject objUIEffect = Util.FindActive("UI Effect");
                var objEffectRoot = Util.Find(objUIEffect, "UIEffectObject");
                var objDialogParent = Util.Find(objEffectRoot, "DialogParent", false);
                if (objDialogParent == null){
                    objDialogParent = new GameObject("DialogParent");
                    objDialogParent.transform.parent = objEffectRoot.transform;
                    objDialogParent.transform.localScale = Vector3.one;
                }
                dialogparent = Util.AddComponentIfNotExist<DialogParent>(objDialogParent);

            }

            // Copied from the parent before activation so every child widget is on the parent's
            // layer.
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

            UIButton btn = Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_close");
            GeneUtil.SetButtonScale(btn);
            GeneUtil.SetButtonSe(btn, GeneSound.SE.CANCEL);
            // The close button and the black background both call OnBtnReturn, so onReturn fires
            // for either.
            GeneUtil._EventDelegate.Set(btn.onClick, () => { OnBtnReturn(); });

            // 背景の黒い所を押しても戻る
            UIButton btnBG = Util.FindAndGetComponent<UIButton>(gameObject, "BlackBG");
            GeneUtil._EventDelegate.Set(btnBG.onClick, OnBtnReturn);
            GeneUtil.SetButtonSe(btnBG, GeneSound.SE.CANCEL);

            {
                GameObject select_item = null;
                tableScrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(gameObject, "UI/List");
                tableScrollView.Clear();

                foreach (var param in _rewardListData.friend_reward_list)
                {
                    // friend_max ends as the largest threshold in the list.
                    if (this.friend_max < param.friend_num) this.friend_max = param.friend_num;

                    // friend_next takes the first entry, in list order, above the player's count;
                    // once set it exceeds the count, so later entries fail the first test. With
                    // count 5 and thresholds 3, 10, 20: entry 3 fails because 5 < 3 is false, 10
                    // sets friend_next to 10, and 20 fails because 10 <= 5 is false.
                    if (this.friend_next <= _rewardListData.friend_num && _rewardListData.friend_num < param.friend_num)
                    {
                        this.friend_next = param.friend_num;
                    }
                }

                // Rows are built in a second pass because SetUI needs the final friend_max and
                // friend_next.
                foreach (var param in _rewardListData.friend_reward_list)
                {
                    GameObject obj = CreateReardItem(tableScrollView, param);
                    tableScrollView.AddItem(obj);

                    // select_item ends as the last row whose threshold is at most count + 2; with
                    // count 5 and thresholds 3, 7, 10 it is the row for 7. It stays null on an
                    // empty list or when every threshold exceeds count + 2, and then no scroll
                    // happens.
                    if (param.friend_num <= _rewardListData.friend_num + 2)
                        select_item = obj;
                }

                this.UpdateView();
                // The scroll runs only after the one-frame wait and reposition, since bounds
                // measured earlier would not include the new rows.
                StartCoroutine(this.adjustScrollView(() => {
                    if (select_item != null)
                        this.ScrollToBottom(select_item);
                }));
            }

            // ダイアログの表示を開始。ダイアログは非表示時にgameObjectが非アクティブにされ、表示開始時にアクティブにされる。その関係でShow関数は独自に定義する必要がある。
            selfDialog.Show(dialogparent);
        }

        private void UpdateView()
        {
        }

        private System.Collections.IEnumerator adjustScrollView(System.Action end=null)
        {
            // Waits one frame so the rows added this frame are in place for Reposition, then
            // refreshes the List panel before running end.
            yield return null;

            this.tableScrollView.Reposition();

            UIPanel panel = Util.FindAndAddComponentIfNotExist<UIPanel>(gameObject, "UI/List");
            panel.Refresh();

            if (end != null) end.Invoke();
        }

        /// <summary>
        /// Moves the scroll panel so the item's lower edge lines up with the bottom of the clip
        /// region, limited to the range the content allows.
        /// </summary>
        public void ScrollToBottom(GameObject item)
        {
            GridScrollView grid = this.tableScrollView;

            UIPanel panel = grid.panel;
            UIScrollView scroll = grid.uiScrollView;

            Vector4 clip = panel.finalClipRegion;
            Bounds contentbounds = scroll.bounds;
            // Content shorter than the clip height fits without scrolling, so nothing moves.
            if (contentbounds.size.y < clip.w)
            {
                return;
            }

            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(item.transform);
            Vector3 pos = panel.transform.InverseTransformPoint(bounds.min);
            
            // Panel-space example: clip.y 0 and clip.w 400 put the clip bottom at -200, so an item
            // whose lower edge is at -500 gives visibleTop 300. With content spanning -600 to 200,
            // contentTop is 400 and contentBottom is 0, so 300 passes the clamp unchanged.
            float visibleTop = clip.y - (clip.w * 0.5f) - pos.y;
            float contentTop = (clip.y - clip.w * 0.5f) - contentbounds.min.y;
            float contentBottom = (clip.y + clip.w * 0.5f) - contentbounds.max.y;

            visibleTop = Util.Clamp(visibleTop, contentBottom, contentTop);
            // Moving the panel by the offset and shifting clipOffset the opposite way keeps the
            // clip region fixed on screen while the content slides.
            Vector3 endpos = panel.transform.localPosition;
            endpos.y += visibleTop;
            panel.transform.localPosition = endpos;

            Vector2 new_clip = panel.clipOffset;
            new_clip.y -= visibleTop;
            panel.clipOffset = new_clip;
        }

        /// <summary>
        /// Clones the grid's source row and attaches a new FriendRewardListItemView. SetParam must
        /// precede SetUI, because SetUI starts the memory-piece texture load on the dialog that
        /// SetParam stores.
        /// </summary>
        GameObject CreateReardItem(GridScrollView view, WebAPIData.FriendRewardList param = null)
        {
            GameObject obj = view.CloneSourceItem();

            var itemview = obj.AddComponent<FriendRewardListItemView>();
            itemview.SetParam(this, param);
            itemview.SetUI(param, this._rewardListData.friend_num, this.friend_next, this.friend_max, this.eventTex);

            // Turning the clone off and back on makes Unity run OnDisable and OnEnable on its
            // components after SetUI has changed it.
            obj.gameObject.SetActive(false);
            obj.gameObject.SetActive(true);

            return obj;
        }

        void OnDialogShowAnimationEnd()
        {
            // ダイアログの表示アニメーションが再生し終わった時に何かさせたいときはここに処理を書く。
        }

        static public FriendRewardListDialog create()
        {
            // Loads this prefab from Resources rather than through the asset holder, and returns
            // the dialog component found on it.
            GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/Event/RewardListDialog");
            return Util.GetComponent<FriendRewardListDialog>(go);
        }

        public static void LoadAndShow(DialogParent dialogparent, System.Action<FriendRewardListDialog> loadend = null)
        {
            const string path = "/Archive/Data/Friend/";
            const string file = "FriendRewardList";
            // loadend runs before Show so the caller can set onReturn or other fields first.
            GameObject go = asset.Instantiate<GameObject>(path + file);
            FriendRewardListDialog dlg = Util.AddComponentIfNotExist<FriendRewardListDialog>(go);

            if (loadend != null) loadend(dlg);
            dlg.Show(dialogparent);
        }
    }
}
