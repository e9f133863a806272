/*
 * One announcement row in NoticeDialog's list. Awake caches the date, time and title labels and
 * the unread icon, and wires the row's own UIButton. SetParam fills the labels and hides the
 * unread icon if the message id is in the PlayerPrefs "AlreadyNoticeList" JSON. A tap hides the
 * icon, saves the id and asks the owning NoticeDialog to open the detail. AlreadyNoticeList is the
 * JSON shape that both this class and NoticeDialog read and write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace Game
{
    public class NoticeItemView : MonoBehaviour
    {
        /// <summary>
        /// Serialized shape of the read-id list; the constructor gives new instances an empty,
        /// non-null idList.
        /// </summary>
        public class AlreadyNoticeList
        {
            public List<Int32> idList;

            public AlreadyNoticeList()
            {
                this.idList = new List<int>();
            }
        }
        private UILabel item_date;
        private UILabel item_time;
        private UILabel item_title;
        private GameObject icon_unread;
        private UIButton btn_detail;

        private WebAPIData.AnnounceMessageList _param;
        /// <summary>
        /// Owning dialog, set by SetParam only when the message is not null.
        /// </summary>
        private NoticeDialog stage;
        private void SaveAlreadyNoticeList(int id)
        {
            // The first save ever creates a list holding just this id.
            if(!PlayerPrefs.HasKey("AlreadyNoticeList"))
            {
                AlreadyNoticeList alreadyNoticeList = new AlreadyNoticeList();
                alreadyNoticeList.idList.Add(id);
                string alreadyNoticeListString = JsonUtil.ToJson(alreadyNoticeList, false, true);
                PlayerPrefs.SetString("AlreadyNoticeList", alreadyNoticeListString);
            }
            else
            {
                String alreadyNoticeListString = PlayerPrefs.GetString("AlreadyNoticeList");
                AlreadyNoticeList alreadyNoticeListTemp = JsonUtil.ToObject<AlreadyNoticeList>(alreadyNoticeListString);

                // Copies the stored ids into a fresh list before checking and appending.
                AlreadyNoticeList alreadyNoticeList = new AlreadyNoticeList();
                foreach (int tempVar in alreadyNoticeListTemp.idList)
                {
                    alreadyNoticeList.idList.Add(tempVar);
                }

                // A duplicate id returns before writing, so nothing is stored and PlayerPrefs.Save
                // is skipped.
                if(alreadyNoticeList.idList.Contains(id))
                {
                    return;
                }

                alreadyNoticeList.idList.Add(id);
                alreadyNoticeListString = JsonUtil.ToJson(alreadyNoticeList, false, true);
                PlayerPrefs.SetString("AlreadyNoticeList", alreadyNoticeListString);
            }
            PlayerPrefs.Save();
        }

        // 既読にする
        public void SetRead()
        {
            // Only hides the icon; NoticeDialog.OnBtnAllRead persists the ids itself.
            icon_unread.SetActive(false);
        }

        private void Awake()
        {
            this.item_date = Util.FindAndGetComponent<UILabel>(this.gameObject, "info/label_date", true);
            this.item_time = Util.FindAndGetComponent<UILabel>(this.gameObject, "info/label_time", true);
            this.item_title = Util.FindAndGetComponent<UILabel>(this.gameObject, "info/label_title", true);
            this.icon_unread = Util.Find(this.gameObject, "info/icon_unread", true);
            //既読管理
            this.btn_detail = Util.GetComponent<UIButton>(this.gameObject, true);
            GeneUtil.SetButtonScale(this.btn_detail);
            GeneUtil.SetButtonSe(this.btn_detail , GeneSound.SE.CLICK);
            // The icon is hidden and the id saved before OnDetail, so the CheckAllRead that
            // OnDetail runs already sees this message as read.
            GeneUtil._EventDelegate.Set(btn_detail.onClick, () =>
            {
                if (this._param == null)
                {
                    return;
                }
                this.icon_unread.SetActive(false);
                SaveAlreadyNoticeList(this._param.announce_message_id);
                this.stage.OnDetail(this._param);
            });
        }

        public void SetParam(
			NoticeDialog parent,
			WebAPIData.AnnounceMessageList param)
        {
            // A null param blanks the row and clears the bound message, so tapping such a row
            // does nothing.
            if (param == null)
            {
                this.item_date.text = string.Empty;
                this.item_time.text = string.Empty;
                this.item_title.text = string.Empty;
                this._param = null;

                this.icon_unread.SetActive(false);
                return;
            }

			this.stage = parent;
            this._param = param;
            // The first 10 characters become the date, and the time starts at index 11, skipping
            // the character at index 10. A 19-character value gives characters 0–9 and 11–18. A
            // string shorter than 11 characters makes Substring throw ArgumentOutOfRangeException.
            this.item_date.text = param.distribute_start.Substring(0, 10);
            this.item_time.text = param.distribute_start.Substring(11);
            this.item_title.text = param.message_title;

			//既読管理
			if (PlayerPrefs.HasKey("AlreadyNoticeList"))
			{
                String alreadyNoticeListString = PlayerPrefs.GetString("AlreadyNoticeList");
                AlreadyNoticeList alreadyNoticeList = JsonUtil.ToObject<AlreadyNoticeList>(alreadyNoticeListString);
                foreach (int _id in alreadyNoticeList.idList)
				{
                    // The scan stops at the first matching id.
                    if (_id == param.announce_message_id)
					{
						this.icon_unread.SetActive(false);
						break;
					}
				}
			}
        }
    }
} //--- end namespace Game
