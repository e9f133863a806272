/*
 * Shows an event's reward ladder. SetParamAndShow stores the reward data, fills the header and
 * loads two textures; the dialog is built and shown only when the event item texture arrives. Show
 * fills a GridScrollView with one RewardListItemView per reward. After one frame it repositions
 * the list and scrolls so a reward near the player's progress sits at the bottom of the view. The
 * close button and the black background both close through OnBtnReturn.
 */
using UnityEngine;
using Prirerex;
using System;
using System.Collections;

namespace Game
{
    [RequireComponent(typeof(Dialog))]
    public class RewardListDialog : MonoBehaviour
    {
        Dialog selfDialog = null;

        DialogParent dialogParent = null;

        public Action onReturn = null;

        //UI
        GridScrollView tableScrollView;
        /// <summary>
        /// Kept for Show and CreateReardItem, which read the reward list, the player's reward ID
        /// and the total from it.
        /// </summary>
        WebAPIResponse.EventRewardListData _rewardListData;
        /// <summary>
        /// Set in the item texture callback before Show runs, so each row receives the loaded
        /// texture.
        /// </summary>
        Texture2D eventTex;
        void OnDestroy()
        {
        }

        void Awake()
        {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
        }

        void OnBtnReturn()
        {
            //shortcut - 戻るボタンが押されたときの処理
            if (onReturn != null)
            {
                onReturn();
            }
            selfDialog.HideAndDestroy();
        }

        public void EndDialog()
        {
            selfDialog.HideAndDestroy();
        }

        bool IsActiveButtonGetAll()
        {
            return false;
        }

        public void SetParamAndShow(WebAPIResponse.EventRewardListData _data, string _event_rewardlist_image_url, DialogParent dialogparent = null)
        {
            _rewardListData = _data;

            GameObject headerView = Util.Find(this.gameObject, "UI/Header/Info");
            {
                var texLogo = Util.FindAndGetComponent<UITexture>(headerView, "tex_eventlogo");
                // The logo loads on its own and does not hold back the dialog.
                StartCoroutine(GeneUtil.coTextureLoad( _event_rewardlist_image_url , (Texture2D tex) =>
                {
                    texLogo.mainTexture = tex;
                }));

                var texItem = Util.FindAndGetComponent<UITexture>(headerView, "tex_item");
                StartCoroutine(GeneUtil.coTextureLoad(_rewardListData.event_item_image_url, (Texture2D tex) =>
                {
                    texItem.mainTexture = tex;
                    eventTex = tex;
                    // Show is started from this callback, so the dialog appears only after the
                    // item texture has loaded and eventTex holds it.
                    Show(dialogparent);
                }));
            }
            // The name and count labels are set at once, before either texture arrives.
            Util.FindAndGetComponent<UILabel>(headerView, "label_name").text = _rewardListData.event_item_name;
            Util.FindAndGetComponent<UILabel>(headerView, "label_count").text = _rewardListData.event_item_num.ToString();
        }

        void Show(DialogParent dialogparent = null)
        {
            // With no parent given, an existing "DialogParent" object under "UI
            // Effect/UIEffectObject" is used, or one is created with unit scale. The component is
            // added only if it is missing.
            if (dialogparent == null)
            {
                GameObject uIEffect = Util.FindActive("UI Effect");
                GameObject uIEffectObject = Util.Find(uIEffect, "UIEffectObject");

                GameObject dialogParentRoot = Util.Find(uIEffectObject, "DialogParent",false);
                if (dialogParentRoot == null)
                {
                    dialogParentRoot = new GameObject("DialogParent");
                    dialogParentRoot.transform.parent = uIEffectObject.transform;
                    dialogParentRoot.transform.localScale = Vector3.one;
                }

                dialogparent = Util.AddComponentIfNotExist<DialogParent>(dialogParentRoot);
            }

            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

            UIButton closeButton = Util.FindAndGetComponent<UIButton>(gameObject, "UI/Button/btn_close");
            GeneUtil.SetButtonScale(closeButton);
            GeneUtil.SetButtonSe(closeButton, GeneSound.SE.CANCEL);

            GeneUtil._EventDelegate.Set(closeButton.onClick ,  () => 
            {
                OnBtnReturn();
            });

            //cancel
            UIButton backButton = Util.FindAndGetComponent<UIButton>(gameObject, "BlackBG");

            // A tap on the background closes the dialog just as the close button does, through
            // onReturn and HideAndDestroy.
            GeneUtil._EventDelegate.Set(backButton.onClick , OnBtnReturn);

            GeneUtil.SetButtonSe(backButton, GeneSound.SE.CANCEL);



            UnityEngine.GameObject select_item = null;

            tableScrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(this.gameObject, "UI/List");
            // Cleared before filling, so the list holds only the current rewards.
            tableScrollView.Clear();
            foreach(var item in _rewardListData.event_reward_list)
            {
                var obj = CreateReardItem(tableScrollView, item);

                tableScrollView.AddItem(obj);

                // The last reward in list order whose ID is at most two past the current reward ID
                // wins. For example, with event_reward_id 3 and IDs 1 to 10 in order, the row with
                // ID 5 is selected.
                if (item.event_reward_id <= _rewardListData.event_reward_id + 2)
                {
                    select_item = obj;
                }
            }

            UpdateView();

            // Scrolling waits for adjustScrollView, because the rows are positioned only after its
            // one-frame delay and reposition.
            StartCoroutine(adjustScrollView(() =>
            {
                if (select_item != null)
                {
                    ScrollToBottom(select_item);
                }
            }));
         
            selfDialog.Show(dialogparent);
        }

        private void UpdateView()
        {
        }

        IEnumerator adjustScrollView(Action end = null)
        {
            // Waits one frame so the rows added this frame exist before the grid repositions them
            // and the panel refreshes.
            yield return null;

            tableScrollView.Reposition();
            var panel = Util.FindAndAddComponentIfNotExist<UIPanel>(this.gameObject, "UI/List");
            panel.Refresh();

            if (end != null)
            {
                end();
            }
        }

        public void ScrollToBottom(GameObject item)
        {
            var view = tableScrollView;
            var panel = view.panel;
            var scrollView = view.uiScrollView;

            Vector4 clipRegion = panel.finalClipRegion;
            Bounds bounds = scrollView.bounds;
            // When the content is shorter than the clip area there is nothing to scroll, so the
            // view is left as it is.
            if (bounds.size.y < clipRegion.w)
            {
                return;
            }

            Bounds itemBounds = NGUIMath.CalculateAbsoluteWidgetBounds(item.transform);
            Vector3 itemBoundMin = panel.transform.InverseTransformPoint(itemBounds.min);


            // clipRegion.y minus half of w is the clip's bottom edge, and top is how far to scroll
            // so the item's bottom edge sits on it. Example: a clip centred at 0 with height 400
            // and an item bottom at -500 gives 300.
            float top = clipRegion.y - clipRegion.w * 0.5f - itemBoundMin.y;
            // top_limit_max scrolls the content's bottom to the clip's bottom, and bottom scrolls
            // the content's top to the clip's top. With content from -800 to 200 these are 600 and
            // 0, so 300 is kept.
            float top_limit_max = clipRegion.y - clipRegion.w * 0.5f - bounds.min.y;
            float bottom = clipRegion.y + clipRegion.w * 0.5f - bounds.max.y;

            top = Util.Clamp(top, bottom, top_limit_max);

            // Moving the panel by top and its clip offset by minus top together shift the visible
            // window over the content.
            var pos = panel.transform.localPosition;
                 pos.y += top;
                 panel.transform.localPosition = pos;

            var offset = panel.clipOffset;
                 offset.y -= top;
                 panel.clipOffset = offset;
        }

        private GameObject CreateReardItem(GridScrollView view, WebAPIData.EventRewardList param = null)
        {
            var e = view.CloneSourceItem();
            var y = e.AddComponent<RewardListItemView>();
            y.SetParam(this , param);
            // SetParam must come first, because SetUI uses the dialog stored there to run
            // memory-piece texture loads.
            y.SetUI(param , _rewardListData.event_reward_id , _rewardListData.total, eventTex);
            // Deactivating and reactivating the clone fires its components' OnDisable and OnEnable
            // again after its view is set.
            e.gameObject.SetActive(false);
            e.gameObject.SetActive(true);
            return e;
        }

        void OnDialogShowAnimationEnd()
        {       
        }

        public static RewardListDialog create()
        {
            // Loads the prefab from "Dialog/Event"; SetParamAndShow does the rest.
            GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/Event/RewardListDialog");
            return Util.GetComponent <RewardListDialog>(go);
        }
    }
}
