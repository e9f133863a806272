/*
 * Lists every announcement in WebAPI._AnnounceMessageData.message_list as a NoticeItemView row.
 * Read state is a JSON id list stored in PlayerPrefs under "AlreadyNoticeList", shared with
 * NoticeItemView. CheckAllRead enables the optional "all read" button only while some message id
 * is missing from that list. OnBtnAllRead hides every row's unread icon and stores every missing
 * id. A tapped row saves its own id and then calls OnDetail, which opens NoticeDetailDialog and
 * rechecks the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class NoticeDialog : MonoBehaviour
	{
		private Dialog selfDialog;

		private DialogParent dialogParent;

		public Action onCancel;

		/// <summary>
		/// Despite its name, this holds a GridScrollView; Show clears and refills it.
		/// </summary>
		private GridScrollView tableScrollView;

        public bool CheckAllRead()
        {
            bool unread = false;
            // "{}" is the fallback when nothing has been saved yet.
            String alreadyNoticeListString = PlayerPrefs.GetString("AlreadyNoticeList", "{}");
            NoticeItemView.AlreadyNoticeList alreadyNoticeList = JsonUtil.ToObject<NoticeItemView.AlreadyNoticeList>(alreadyNoticeListString);
			foreach (WebAPIData.AnnounceMessageList mess in WebAPI._AnnounceMessageData.message_list)
			{
                // List.Find returns 0 when no element matches, so comparing its result to the id
                // tells whether the id is already stored.
                if (alreadyNoticeList.idList.Find(_id => { return _id == mess.announce_message_id; }) != mess.announce_message_id)
                {
                    // The loop does not break early; the result is true if at least one message is
                    // unread.
                    unread = true;
                }
            }
            // The button is optional in the prefab (lookup with false, then a null check).
            UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/Button/btn_alRead", false);
            if (btn != null)
            {
                btn.isEnabled = unread;
            }
            return unread;
        }

        private void OnBtnAllRead()
		{
            // Only rows currently in the grid get their icon hidden, but every id from
            // message_list is persisted below.
            foreach(Transform child in this.tableScrollView.uiGrid.GetChildList()) {
                NoticeItemView view = child.GetComponent<NoticeItemView>();
                view.SetRead();
            }
            
            String alreadyNoticeListString = PlayerPrefs.GetString("AlreadyNoticeList", "{}");
            NoticeItemView.AlreadyNoticeList alreadyNoticeList = JsonUtil.ToObject<NoticeItemView.AlreadyNoticeList>(alreadyNoticeListString);

			foreach (WebAPIData.AnnounceMessageList mess in WebAPI._AnnounceMessageData.message_list)
			{
                if (alreadyNoticeList.idList.Find(_id => { return _id == mess.announce_message_id; }) != mess.announce_message_id)
                {
                    // Only missing ids are appended, so the stored list gains no duplicates.
                    alreadyNoticeList.idList.Add(mess.announce_message_id);
                }
            }
            alreadyNoticeListString = JsonUtil.ToJson(alreadyNoticeList, false, true);
            PlayerPrefs.SetString("AlreadyNoticeList", alreadyNoticeListString);
            // Writes the preferences to disk at once instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
            UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/Button/btn_alRead", false);
            if (btn != null)
            {
                btn.isEnabled = false;
            }
		}

		void OnDestroy()
		{
		}

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject, true);
		}

		private void OnBtnReturn()
		{
			if (this.onCancel != null) {
				this.onCancel();
			}

			this.selfDialog.HideAndDestroy();
		}


		public void EndDialog()
		{
			this.selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll()
		{
			return false;
		}

		public void Show(DialogParent dialogparent = null)
		{
			// 現在のシーンに配置されている先頭のダイアログの DialogParent
			// が存在しない場合の対処
			if (dialogparent == null) { 
				GameObject baseObj = Util.FindActive("UI Effect", true);
				GameObject dialogParent = Util.Find(baseObj, "UIEffectObject", true);
				GameObject Dialog = Util.Find(dialogParent, "DialogParent");
				if (Dialog == null) {
					Dialog = new GameObject ("DialogParent"); 
					Dialog.transform.parent = dialogParent.transform;
					Dialog.transform.localScale = Vector3.one;
				}
				dialogparent = Dialog.AddComponentIfNotExist<DialogParent>();
			}

			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			this.gameObject.SetActive(true);

			// ボタン
			UIButton btn_back = Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/Button/btn_back", true);
			GeneUtil.SetButtonScale(btn_back);
			GeneUtil.SetButtonSe(btn_back, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btn_back.onClick, () => {
				OnBtnReturn();
			});

            UIButton btn_allRead = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/Button/btn_alRead", false);
            if (btn_allRead != null)
            {
                GeneUtil.SetButtonScale(btn_allRead);
                GeneUtil.SetButtonSe(btn_allRead, GeneSound.SE.CLICK);
                // Sets the button's enabled state from the stored list before wiring its click.
                this.CheckAllRead();
                GeneUtil._EventDelegate.Set(btn_allRead.onClick, () =>
                {
                    OnBtnAllRead();
                });
            }
            this.tableScrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(this.gameObject, "UI/List");
            // Cleared so rows are not duplicated when Show runs again.
            this.tableScrollView.Clear();

			List<WebAPIData.AnnounceMessageList> messages = WebAPI._AnnounceMessageData.message_list;
			foreach (WebAPIData.AnnounceMessageList one in messages)
			{
				GameObject item = this.CreateNoticeItem(this.tableScrollView, one);
				this.tableScrollView.AddItem(item);
			}

			this.selfDialog.Show(dialogparent);
			
            // Layout is redone a frame later here and again when the show animation ends.
            this.StartCoroutine(adjustScrollView());


			
			this.selfDialog.Show(dialogparent);
		}

		GameObject CreateNoticeItem(GridScrollView view, WebAPIData.AnnounceMessageList _data)
		{
			// Adds a NoticeItemView to the clone; SetParam binds this dialog as the receiver of
			// the row's tap.
			GameObject item = view.CloneSourceItem();
            NoticeItemView itemView = item.AddComponent<NoticeItemView>();
            itemView.SetParam(this, _data);

			return item;
		}

        void OnDialogShowAnimationEnd()
        {
            this.StartCoroutine(adjustScrollView());
            return;
		}

		IEnumerator adjustScrollView()
		{
			yield return null;
			this.tableScrollView.Reposition();
            // Refreshes the panel on UI/List/Grid, adding one if none exists.
            UIPanel panel = Util.FindAndAddComponentIfNotExist<UIPanel>(this.gameObject, "UI/List/Grid");
			panel.Refresh();
		}

		public void OnDetail(
			WebAPIData.AnnounceMessageList param)
		{
			NoticeDetailDialog detailDiag = NoticeDetailDialog.create();
			detailDiag.SetParam(param);
			detailDiag.Show(this.dialogParent);
            // The tapped row has already saved its id, so this can turn the "all read" button off
            // once the last unread message is opened.
            CheckAllRead();
		}



		public static NoticeDialog create()
		{
			// Instantiates the list prefab from Resources; call Show on the result.
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/NoticeDialog", true);
			return Util.GetComponent<NoticeDialog>(prefab, true);
		}
	}
}
