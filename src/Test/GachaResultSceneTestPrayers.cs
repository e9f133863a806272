/*
 * Holds ten prayer IDs set in the inspector and turns them into PrayerInfo lists for the gacha
 * result tests. Each entry is built through ActionData and given a random newFlg.
 */
using System.Collections.Generic;
using ValriNex;
using UnityEngine;

namespace Test {
	public class GachaResultSceneTestPrayers : MonoBehaviour {
		/// <summary>
		/// An empty ID is skipped rather than turned into an entry, so clearing a field shortens
		/// the list.
		/// </summary>
		[PrayerID]
		public string prayerID1 = "01001_0";
		[PrayerID]
		public string prayerID2 = "01002_0";
		[PrayerID]
		public string prayerID3 = "01003_0";
		[PrayerID]
		public string prayerID4 = "01006_0";
		[PrayerID]
		public string prayerID5 = "01007_0";
		[PrayerID]
		public string prayerID6 = "01008_0";
		[PrayerID]
		public string prayerID7 = "01009_0";
		[PrayerID]
		public string prayerID8 = "01011_0";
		[PrayerID]
		public string prayerID9 = "01013_0";
		[PrayerID]
		public string prayerID10 = "01014_0";

		/// <summary>
		/// Returns the first two entries of the full list. It needs at least two of the ten IDs to
		/// be non-empty, because it indexes 0 and 1 directly. The full list is rebuilt on each
		/// call, so newFlg values are rolled again.
		/// </summary>
		public List<PrayerInfo> MakePrayerInfoList1() {
			var prays = MakePrayerInfoList3();
			return new List<PrayerInfo>{prays[0], prays[1]};
		}

		/// <summary>
		/// Entries keep field order with the gaps closed up. For example, if only prayerID3 is
		/// empty, the list holds nine entries and prayerID4 sits at index 2. Each entry is made
		/// with 0 as MakePrayerInfo's second argument, and its newFlg is true when
		/// RandomRangeInt(0, 1) returns 0.
		/// </summary>
		public List<PrayerInfo> MakePrayerInfoList3() {
			ActionData actionData = new ActionData();
			var list = new List<PrayerInfo>();
			if (string.IsNullOrEmpty(prayerID1) == false) {
				var info = actionData.MakePrayerInfo(prayerID1, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID2) == false) {
				var info = actionData.MakePrayerInfo(prayerID2, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID3) == false) {
				var info = actionData.MakePrayerInfo(prayerID3, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}

			if (string.IsNullOrEmpty(prayerID4) == false) {
				var info = actionData.MakePrayerInfo(prayerID4, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID5) == false) {
				var info = actionData.MakePrayerInfo(prayerID5, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID6) == false) {
				var info = actionData.MakePrayerInfo(prayerID6, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID7) == false) {
				var info = actionData.MakePrayerInfo(prayerID7, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID8) == false) {
				var info = actionData.MakePrayerInfo(prayerID8, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID9) == false) {
				var info = actionData.MakePrayerInfo(prayerID9, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}
			if (string.IsNullOrEmpty(prayerID10) == false) {
				var info = actionData.MakePrayerInfo(prayerID10, 0);
				info.newFlg = ActionUtil.RandomRangeInt(0, 1) == 0;
				list.Add(info);
			}

			return list;
		}
	}
}
