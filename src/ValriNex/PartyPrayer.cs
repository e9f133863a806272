/*
 * Controls one prayer position under a fighter slot. It shows the equipped prayer, an empty
 * unlocked slot or a lock icon, shows a voice balloon, and opens a detail dialog on click or long
 * press. Initialize wires the touch collider and receives the shared dialog parents. UpdateFirst
 * sets the prayer data that the touch handlers and ShowBaloon check first. While the detail dialog
 * is open the prayer item is hidden, and HideDetail shows it again.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// パーティ編成画面の祈りコンポーネント
    /// </summary>
    public class PartyPrayer : MonoBehaviour
    {
        Hud.PrayerDetailDialog detailDialog;
        
        PartyPosition partyPosition;
        
        GameObject detailPosition;
		
		PartyPrayerItem2 prayerItem;
		
        Hud.PrayerCollider prayerCollider;
        
        CharacterDataMaker dataMaker;
        
        Hud.PrayerBalloonDialog prayerBalloon;
        
        Prirerex.DialogParent balloonDialogParent;
        
        PrayerInfo prayerInfo;

		GameObject iconLock;

		
		public PartyPrayer()        {
        }
		
		public void Initialize(
			PartyPosition pos,
			Hud.PrayerColliderGroupTouch group,
			Prirerex.DialogParent dialogparent,
			int fighter_index,
			int prayer_index)        {
            detailPosition = Prirerex.Util.Find(gameObject, "DetailPosition", true);
            partyPosition = pos;
            balloonDialogParent = dialogparent;

			prayerItem = Prirerex.Util.FindAndGetComponent<PartyPrayerItem2>(gameObject, "PrayerItem", true);
			iconLock = Prirerex.Util.Find(gameObject, "IconLock", true);
			
			prayerCollider = Prirerex.Util.FindAndAddComponentIfNotExist<Hud.PrayerCollider>(gameObject, "TouchCollider");
			prayerCollider.onClick += OnClickCollider;
			prayerCollider.onLongTouch += OnLongTouchCollider;
			// The collider group is shared by all prayers passed the same group object.
			prayerCollider.colliderGroup = group;
        }
		
		public void Clear()        {
            if (prayerBalloon != null)
            {
                prayerBalloon.HideAndDestroy();
                prayerBalloon = null;
            }

            if (detailDialog != null)
            {
                detailDialog.HideAndDestroy();
                detailDialog = null;
            }
        }

        /// <summary>
        /// 変化なしの表示要素を反映を表示
        /// </summary>
        public void UpdateFirst(CharacterDataMaker iconmaker, PrayerInfo info, bool unlock)
        {
            prayerInfo = info;
            dataMaker = iconmaker;
            // Three states: an equipped prayer shows its item; an empty unlocked slot shows
            // neither item nor lock; a locked slot shows only the lock icon.
            if (prayerInfo != null)
            {
                prayerItem.itemVisible = true;
                prayerItem.UpdatePrayer(iconmaker, info);
                iconLock.gameObject.SetActive(false);
            }
            else if (unlock)
            {
				prayerItem.itemVisible = false;
				iconLock.gameObject.SetActive(false);
			}
			else
			{
				prayerItem.itemVisible = false;
				iconLock.gameObject.SetActive(true);
			}
        }

        /// <summary>
        /// 台詞ダイアログの表示を更新
        /// </summary>
        public void ShowBaloon(Hud.PrayerBalloonDialog.MessageType type)
        {
            // Does nothing when the slot is empty or the prayer has no voice, and does not hide a
            // balloon that is already showing.
            if (prayerInfo == null || !prayerInfo.hasVoice)
            {
                return;
            }

            if (type == Hud.PrayerBalloonDialog.MessageType.None)
            {
                if (prayerBalloon != null)
                {
                    prayerBalloon.HideAndDestroy();
                    prayerBalloon = null;
                }
            }
            else
            {
                if (prayerBalloon == null)
                {
                    // An existing balloon is reused and shown again with the new message type.
                    prayerBalloon = Hud.PrayerBalloonDialog.MakeDialog();
                }

                prayerBalloon.Show(balloonDialogParent, detailPosition.transform, type, () =>
                {
                    // Clears the field when the balloon closes itself, so the next call makes a
                    // new one.
                    prayerBalloon = null;
                });
            }
        }

        void OnClickCollider()
        {
			if (prayerInfo == null)
			{
				return;
			}

			ShowDetail(true);
        }

        /// <summary>
        /// flg true means the long press started, and opens a dialog that ignores touches; false
        /// means it was released, and closes the dialog.
        /// </summary>
        void OnLongTouchCollider(bool flg)
        {
			if (prayerInfo == null)
			{
				return;
			}

			if (flg == false)
			{
                HideDetail();
            }
            else
            {
                ShowDetail(false);
            }
        }

        void ShowDetail(bool enable_touch)
        {
            // Only one detail dialog can be open; a second click or long press is ignored while
            // one is showing.
            if (detailDialog != null)
            {
                return;
            }

			prayerItem.itemVisible = false;

			detailDialog = Hud.PrayerDetailDialog.MakeDialog();
            // Ending the dialog or touching its image both go through HideDetail, which restores
            // the item.
            detailDialog.onEnd += HideDetail;
            detailDialog.onTouchImage += HideDetail;
            detailDialog.Show(partyPosition.detailDialogParent, partyPosition.GetDetailDialogLocalPosition(detailPosition), prayerInfo, enable_touch, dataMaker);
        }

        void HideDetail()
        {
			prayerItem.itemVisible = true;

            if (detailDialog != null)
            {
                detailDialog.HideAndDestroy();
                detailDialog = null;
            }
        }
    }
}
