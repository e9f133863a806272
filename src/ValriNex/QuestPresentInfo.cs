/*
 * Holds one quest reward as one of an item, a prayer or a fighter, together with a count. Each Set
 * method clears all three slots before storing a copy, so only the newest kind is held after any
 * setter. name returns the filled slot's name, or a fixed placeholder when none is set.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// プレゼント情報.
	/// </summary>
	public class QuestPresentInfo
	{
		public QuestPresentInfo()
		{
		}
		
		/// <summary>
		/// Copies each filled slot independently and does not enforce the single-slot rule the
		/// setters keep.
		/// </summary>
		public QuestPresentInfo(QuestPresentInfo info)
		{
			if (info.itemInfo != null)
			{
				itemInfo = new ItemInfo(info.itemInfo);
			}
			if (info.prayerInfo != null)
			{
				prayerInfo = new PrayerInfo(info.prayerInfo);
			}
			if (info.fighterInfo != null)
			{
				fighterInfo = new FighterInfo(info.fighterInfo);
			}
			presentNum = info.presentNum;
		}

		/// <summary>
		/// 情報をクリアします.
		/// </summary>
		public void Clear()
		{
		}

		/// <summary>
		/// アイテム情報を格納します.
		/// </summary>
		public void SetItemInfo(ItemInfo info, int num)
		{
			// Clearing every slot first keeps only one reward kind. Storing a copy keeps later
			// edits to info from changing the reward.
			itemInfo = null;
			prayerInfo = null;
			fighterInfo = null;
			itemInfo = new ItemInfo(info);
			presentNum = num;
		}
		
		/// <summary>
		/// 祈り情報を格納します.
		/// </summary>
		public void SetPrayerInfo(PrayerInfo info, int num)
		{
			itemInfo = null;
			prayerInfo = null;
			fighterInfo = null;
			prayerInfo = new PrayerInfo(info);
			presentNum = num;
		}
		
		/// <summary>
		/// フィルター情報を格納します.
		/// </summary>
		public void SetFighterInfo(FighterInfo info, int num)
		{
			itemInfo = null;
			prayerInfo = null;
			fighterInfo = null;
			fighterInfo = new FighterInfo(info);
			presentNum = num;
		}
		
		/// <summary>
		/// 報酬数.
		/// </summary>
		public int presentNum { get; private set; }
		
		/// <summary>
		/// アイテム情報.
		/// </summary>
		public ItemInfo itemInfo { get; private set; }

		/// <summary>
		/// 祈り情報.
		/// </summary>
		public PrayerInfo prayerInfo { get; private set; }
		
		/// <summary>
		/// フィルター情報.
		/// </summary>
		public FighterInfo fighterInfo { get; private set; }

		/// <summary>
		/// 名前.
		/// </summary>
		public string name
		{
			get
			{
				// Checked in the order item, fighter, prayer, so if several slots were filled
				// through the copy constructor the item's name wins.
				if (itemInfo != null) return itemInfo.name;
				if (fighterInfo != null) return fighterInfo.name;
				if (prayerInfo != null) return prayerInfo.name;

				return "不明";
			}
		}
		
		//====================================================
		
		
	}
}
