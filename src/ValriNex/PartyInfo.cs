/*
 * Groups a party's fighters and exposes every prayer they hold as one flattened sequence, with a
 * count, a random pick and indexed access. allPrayerInfo is a lazy query rebuilt on each access.
 * Count, random pick and ElementAt therefore each enumerate the fighters again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValriNex
{
	/// <summary>
	/// パーティ情報.
	/// </summary>
	public class PartyInfo
	{
		public PartyInfo()
		{
			partyID = "none";
			partyName = "none";
			fighterInfoList = new List<FighterInfo>();
		}

		/// <summary>
		/// this() creates the list first, so each source fighter is deep-copied into this party's
		/// own list.
		/// </summary>
		public PartyInfo(PartyInfo info) : this()
		{
			partyID = info.partyID;
			partyName = info.partyName;
			fighterInfoList.Clear();
			foreach (FighterInfo fighterInfo in info.fighterInfoList)
			{
				fighterInfoList.Add(new FighterInfo(fighterInfo));
			}
		}
		
		/// <summary>
		///  パーティID.
		/// </summary>
		public string partyID{ get; set; }

		/// <summary>
		///  パーティ名
		/// </summary>
		public string partyName{ get; set; }
		
		/// <summary>
		/// フィルター情報リスト.
		/// </summary>
		public List<FighterInfo> fighterInfoList { get; private set; }

		/// <summary>
		/// 祈り情報リスト(フィルターが持っている祈りをすべてまとめて返します).
		/// </summary>
		public IEnumerable<PrayerInfo> allPrayerInfo 
		{ 
			get 
			{
				// Order is fighter by fighter in list order, then each fighter's own prayer order.
				IEnumerable<PrayerInfo> list = fighterInfoList.SelectMany(_fighter => _fighter.prayerInfoList);
				return list.AsEnumerable<PrayerInfo>();
			}
		}
		
		/// <summary>
		/// 祈り情報の総数を返します(フィルターが持っている祈りをすべてまとめて数えます).
		/// </summary>
		public int allPrayerInfoCount
		{
			get { return allPrayerInfo.Count(); }
		}
		
		/// <summary>
		/// 祈り情報をランダムに返します.
		/// </summary>
		public PrayerInfo GeRandomtPrayerInfo()
		{
			// An empty party, or fighters with no prayers, gives null rather than throwing.
			if (allPrayerInfoCount == 0)
			{
				return null;
			}

			// The index is drawn with bounds 0 and count - 1. The sequence is enumerated once for
			// the count and again for ElementAt.
			int index = ActionUtil.RandomRangeInt(0, allPrayerInfoCount - 1);
			return allPrayerInfo.ElementAt(index);
		}
		
		/// <summary>
		/// 祈り情報をi番目の物を返します.
		/// </summary>
		public PrayerInfo AllPrayerInfoAt(int n)
		{
			// ElementAt throws ArgumentOutOfRangeException when n is negative or not below the
			// total count.
			return allPrayerInfo.ElementAt(n);
		}

		public override string ToString()
		{
			string fighterlist = string.Empty;
			foreach (FighterInfo fighter in fighterInfoList)
			{
				// A comma is added only once the text is non-empty, so there is no leading
				// separator.
				if (fighterlist != string.Empty)
				{
					fighterlist += ",";
				}
				
				fighterlist += fighter.ToString();
			}

			fighterlist = "[" + fighterlist + "]";
			return string.Format("[partyID:{0} partyName:{1} fighterInfoList:{2}]", partyID, partyName, fighterlist);
		}
	}
}
