/*
 * Holds a treasure's item or prayer plus a count, and converts certain item types into an uru or
 * skull score.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 宝物情報.
	/// </summary>
	public class TreasureInfo
	{
		public TreasureInfo()
		{
			itemInfo = null;
			prayerInfo = null;
		}
		
		/// <summary>
		/// The item and the prayer are each deep-copied only when present; otherwise they stay null
		/// from this().
		/// </summary>
		public TreasureInfo(TreasureInfo info) : this()
		{
			if (info.itemInfo != null)
			{
				itemInfo = new ItemInfo(info.itemInfo);
			}
			if (info.prayerInfo != null)
			{
				prayerInfo = new PrayerInfo(info.prayerInfo);
			}
			itemNum = info.itemNum;
		}

		/// <summary>
		/// 宝物が持っているアイテム情報.
		/// </summary>
		public ItemInfo itemInfo{ get; set; }
		
		/// <summary>
		/// 祈り情報.
		/// </summary>
		public PrayerInfo prayerInfo{ get; set; }

		/// <summary>
		/// 宝物の数
		/// </summary>
		public int itemNum{ get; set; }

		/// <summary>
		/// 入手スコアを作成します.
		/// </summary>
		public UruSkullScore MakeUruSkullScore()
		{
			// Only item types 3 and 4 contribute. Type 3 casts itemID to MatterType and adds
			// itemNum as that uru's score. Type 4 adds itemNum to skullScore, so 5 adds 5. Other
			// types, or a prayer-only treasure, return an empty score.
			UruSkullScore addScore = new UruSkullScore();

			if (itemInfo != null)
			{
				if (itemInfo.itemType == 3)
				{ // ウルアイテム.
					addScore.SetUruScore((MatterType)itemInfo.itemID, itemNum);
				}
				else if (itemInfo.itemType == 4)
				{ // スコアアイテム.
					addScore.skullScore += itemNum;
				}
			}
			return addScore;
		}
	}
}
