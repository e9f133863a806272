/*
 * Loads the episode table from a CSV asset and keeps it two ways: as a list in file order, and as
 * a map keyed by episode ID for lookups. Initialize must run before ByEpisodeID, since the map is
 * null until then.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game {
	public static class PRDefEpisode {
		public const string Path = "/Archive/Table/PrayerRelation/episode.csv";

		public static void Initialize(Prirerex.AssetHolder holder) {
			// A new map on each call drops rows from any earlier load. If two rows share an
			// episodeID, the later row wins in the map, but both stay in masterTable.
			PRDefEpisode.masterMap = new Dictionary<int, PRDefEpisode.Row>();
			PRDefEpisode.masterTable = GeneCSV.ToObject<PRDefEpisode.Row>(holder.GetString(Path));
			foreach(var i in masterTable) {
				PRDefEpisode.masterMap[i.episodeID] = i;
			}
		}

		public static List<PRDefEpisode.Row> masterTable {
			get;
			private set;
		}

		public static PRDefEpisode.Row ByEpisodeID(int episodeid) {
			// For an unknown ID this logs a warning and returns null, so callers must handle null.
			if (!PRDefEpisode.masterMap.ContainsKey(episodeid)) {
				Prirerex.Log.Warning("episodeid:{0} を取得できない", episodeid);
				return null;
			}
			return PRDefEpisode.masterMap[episodeid];
		}

		private static Dictionary<int, PRDefEpisode.Row> masterMap;

		public class Row {
			public int episodeID;
			public string name;
			public int evolution;
			public int prayerID1;
			public int prayerID2;
			public int prayerID3;
			public int prayerID4;
			public int prayerID5;
			public int prayerID6;
			public int prayerID7;
			public int prayerID8;
			public int prayerID9;
			public int prayerID10;
			public string episodeTitle;
			public string episodeText;
		}
	}
}
