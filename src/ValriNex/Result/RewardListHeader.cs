/*
 * Fills a reward list header with an item's icon, name and count after Awake has found the three
 * child widgets.
 */
using UnityEngine;

namespace ValriNex.Result
{
	public class RewardListHeader : MonoBehaviour
	{
		private ItemInfoIcon itemInfoIcon;
		private UILabel labelName;
		private UILabel labelNum;

		private void Awake()
		{
			itemInfoIcon = Prirerex.Util.FindAndGetComponent<ItemInfoIcon>(gameObject, "ItemIcon", true);
			labelName = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "LabelName", true);
			labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "LabelNum", true);
		}

		public void SetHeader(ItemInfo info, int itemnum)
		{
			itemInfoIcon.SetIcon(info);
			// info must not be null, because its name is read directly; the count is shown as a
			// plain number.
			labelName.text = info.name;
			labelNum.text = string.Format("{0}", itemnum);
		}
	}
}
