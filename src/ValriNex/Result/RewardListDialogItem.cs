/*
 * Controls one row of a reward list. Awake caches the background, frame and info objects and puts
 * the row in the Normal state, SetItemInfo fills the present, icon and count, and SetBGType
 * switches which objects are visible. Callers can poll nowAnimation to wait for the completion
 * stamp animation.
 */
using UnityEngine;

namespace ValriNex.Result
{
	public class RewardListDialogItem : MonoBehaviour
	{
		/// <summary>
		/// Next uses the gold background and frame, Complete and CompleteAnim show their own
		/// completion object over the normal background, and Normal shows none of these objects.
		/// </summary>
		public enum BGType
		{
			Normal,
			Complete,
			CompleteAnim,
			Next
		}

		private GameObject bgNormal;
		private GameObject bgNext;
		private GameObject frameNormal;
		private GameObject frameNext;
		private ResultPresentItem presentItem;
		private ItemInfoIcon itemInfoIcon;
		private UILabel labelNum;
		private Prirerex.AnimatorPlayer stampAnim;

		private GameObject goArrow;
		private GameObject goNext;
		private GameObject goComplete;
		private GameObject goCompleteAnim;

		private void Awake()
		{
			bgNormal = Prirerex.Util.Find(gameObject, "BG/Normal", true);
			bgNext = Prirerex.Util.Find(gameObject, "BG/Gold", true);
			frameNormal = Prirerex.Util.Find(gameObject, "IconFrame/Normal", true);
			frameNext = Prirerex.Util.Find(gameObject, "IconFrame/Gold", true);

			stampAnim = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.AnimatorPlayer>(gameObject, "InfoCompleteAnim/Complete/stamp");

			bgNormal.SetActive(true);
			bgNext.SetActive(false);
			frameNormal.SetActive(true);
			frameNext.SetActive(false);

			presentItem = Prirerex.Util.FindAndGetComponent<ResultPresentItem>(gameObject, "PresentItem", true);
			itemInfoIcon = Prirerex.Util.FindAndGetComponent<ItemInfoIcon>(gameObject, "InfoItem/ItemIcon", true);
			labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "InfoItem/LabelNum", true);

			goArrow = Prirerex.Util.Find(gameObject, "InfoArrow", true);
			goArrow.SetActive(true);
			goNext = Prirerex.Util.Find(gameObject, "InfoNext", true);
			goComplete = Prirerex.Util.Find(gameObject, "InfoComplete", true);
			goCompleteAnim = Prirerex.Util.Find(gameObject, "InfoCompleteAnim", true);

			SetBGType(BGType.Normal);
		}

		public void SetItemInfo(QuestPresentInfo info, ItemInfo item, int num)
		{
			presentItem.SetPresentInfo(info);
			itemInfoIcon.SetIcon(item);
			// The count is shown with an x prefix, e.g. 3 becomes x3.
			labelNum.text = string.Format("x{0}", num);
		}

		public void SetArrowVisible(bool flg)
		{
			goArrow.SetActive(flg);
		}

		public void SetBGType(BGType type)
		{
			// Exactly one of the normal and gold background/frame pairs is active, and each info
			// object matches one state, so Normal hides all three.
			frameNext.SetActive(type == BGType.Next);
			bgNext.SetActive(type == BGType.Next);
			bgNormal.SetActive(type != BGType.Next);
			frameNormal.SetActive(type != BGType.Next);

			goNext.SetActive(type == BGType.Next);
			goComplete.SetActive(type == BGType.Complete);
			goCompleteAnim.SetActive(type == BGType.CompleteAnim);

			if(type == BGType.CompleteAnim)
			{
				// Stopping first restarts the stamp from the beginning even if it is mid-play.
				stampAnim.Stop();
				stampAnim.Play();
			}
		}

		public bool nowAnimation
		{
			get
			{
				// Only the stamp is tracked, and it is only played for CompleteAnim.
				return( stampAnim.nowPlaying );
			}
		}
	}
}
