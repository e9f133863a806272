using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// A quest present chosen in the inspector of a test scene: a fighter, a prayer or an item, by ItemType.
	/// </summary>
	[System.Serializable]
	public class QuestPresentSelectInfo
	{
		public int itemType = (int)ItemType.PRAYER;

		public int itemID;

		[FighterID]
		public string fighterID;

		[PrayerID]
		public string prayerID;

		public int presentNum = 1;

		/// <summary>
		/// Makes the reward info; null when nothing is selected.
		/// </summary>
		public QuestPresentInfo MakePresentInfo(ActionData data)
		{
			QuestPresentInfo info = new QuestPresentInfo();
			if (itemType == (int)ItemType.FIGHTER)
			{
				if (string.IsNullOrEmpty(fighterID))
				{
					return null;
				}
				info.SetFighterInfo(data.MakeFighterInfo(fighterID, FighterPlace.First), presentNum);
			}
			else if (itemType == (int)ItemType.PRAYER)
			{
				if (string.IsNullOrEmpty(prayerID))
				{
					return null;
				}
				info.SetPrayerInfo(data.MakePrayerInfo(prayerID, 0), presentNum);
			}
			else
			{
				ItemInfo item = data.MakeItemInfo(itemType, itemID);
				if (item == null)
				{
					return null;
				}
				info.SetItemInfo(item, presentNum);
			}
			return info;
		}
	}
}
