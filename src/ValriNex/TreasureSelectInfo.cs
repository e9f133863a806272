using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// A treasure chosen in the inspector of a test scene: an item (type and id) or, when prayerID is set, a prayer.
	/// </summary>
	[System.Serializable]
	public class TreasureSelectInfo
	{
		public int itemType = 3;

		public int itemID;

		[PrayerID]
		public string prayerID;

		public int itemNum = 1;

		/// <summary>
		/// Makes the treasure info.
		/// </summary>
		public TreasureInfo MakeTreasureInfo(ActionData data)
		{
			TreasureInfo info = new TreasureInfo();
			if (string.IsNullOrEmpty(prayerID))
			{
				info.itemInfo = data.MakeItemInfo(itemType, itemID);
			}
			else
			{
				info.prayerInfo = data.MakePrayerInfo(prayerID, 0);
			}
			info.itemNum = itemNum;
			return info;
		}
	}
}
