/*
 * Tracks which prayers and episodes the player has already seen, kept in PlayerPrefs as JSON lists
 * of ints. Load fills the old lists, which answer the "new" queries. The next lists start as
 * copies of them, collect IDs marked shown during the session, and are what Save writes. So
 * marking an ID shown does not clear its new flag until the next Load.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game {

	public class PRNewFlag {
		private const string PrayerKey  = "PRNewFlagPrayerKey";
		private const string EpisodeKey = "PRNewFlagEpisodeKey";

		private List<int> oldPrayerShowIDList;
		private List<int> oldEpisodeIDList;

		private List<int> nextPrayerShowIDList;
		private List<int> nextEpisodeIDList;

		/// <summary>
		/// This flag is static, so all instances share it. Constructing or clearing any instance
		/// turns off Save until Load runs again.
		/// </summary>
		private static bool loadedFlg;

		public PRNewFlag() {
			oldPrayerShowIDList = new List<int>();
			oldEpisodeIDList    = new List<int>();
			nextPrayerShowIDList = new List<int>();
			nextEpisodeIDList    = new List<int>();
			loadedFlg = false;
		}

		/// <summary>
		/// プレイヤーデータをロードします
		/// </summary>
		public void Load() {
			var values1 = PlayerPrefs.GetString(PrayerKey, string.Empty);
			var values2 = PlayerPrefs.GetString(EpisodeKey, string.Empty);

			// If the stored JSON parses to null, as it may for the empty default, the list falls
			// back to empty.
			oldPrayerShowIDList = Prirerex.JsonUtil.ToObject<List<int>>(values1);
			if (oldPrayerShowIDList == null) {
				oldPrayerShowIDList = new List<int>();
			}

			oldEpisodeIDList = Prirerex.JsonUtil.ToObject<List<int>>(values2);
			if (oldEpisodeIDList == null) {
				oldEpisodeIDList = new List<int>();
			}

			// The next lists are copies, so adding IDs to them leaves the old lists unchanged.
			nextPrayerShowIDList = new List<int>(oldPrayerShowIDList);
			nextEpisodeIDList    = new List<int>(oldEpisodeIDList);
			loadedFlg = true;
		}

		/// <summary>
		/// プレイヤーデータをセーブします
		/// </summary>
		public void Save() {
			// Without a Load, Save writes nothing, so empty lists never overwrite saved data.
			if (!loadedFlg) {
				return;
			}
			PlayerPrefs.SetString(PrayerKey, Prirerex.JsonUtil.ToJson<List<int>>(nextPrayerShowIDList));
			PlayerPrefs.SetString(EpisodeKey, Prirerex.JsonUtil.ToJson<List<int>>(nextEpisodeIDList));
			PlayerPrefs.Save();
		}

		/// <summary>
		/// データをクリアする
		/// </summary>
		public void Clear() {
			oldPrayerShowIDList.Clear();
			oldEpisodeIDList.Clear();
			nextPrayerShowIDList.Clear();
			nextEpisodeIDList.Clear();
			loadedFlg = false;
		}

		/// <summary>
		/// プレイヤー情報を表示しました
		/// </summary>
		public void SetPrayerShowFlg(int prayerid, int evo) {
			var serial = PrayerIDEvoToSerial(prayerid, evo);
			// The Contains check keeps IDs unique, so repeated calls add nothing.
			if (!nextPrayerShowIDList.Contains(serial)) {
				nextPrayerShowIDList.Add(serial);
			}
		}

		/// <summary>
		/// true 新規のプレイヤー
		/// </summary>
		public bool GetPrayerNewFlg(int prayerid, int evo) {
			return !oldPrayerShowIDList.Contains(PrayerIDEvoToSerial(prayerid, evo));
		}

		/// <summary>
		/// エピソードを表示を行いました（エピソードのタイトルを表示したときに呼んでください)
		/// </summary>
		public void SetEpisodeShowFlg(int episodeid) {
			if (!nextEpisodeIDList.Contains(episodeid)) {
				nextEpisodeIDList.Add(episodeid);
			}
		}

		/// <summary>
		/// true 新規のエピソード
		/// </summary>
		public bool GetEpisodeNewFlg(int episodeid) {
			return !oldEpisodeIDList.Contains(episodeid);
		}

		private int PrayerIDEvoToSerial(int prayerid, int evo) {
			// For example, prayer 12 at evo 3 gives 1203. Serials stay distinct only while evo is
			// between 0 and 99.
			return prayerid * 100 + evo;
		}
	}
}
