/*
 * Loads CSV tables for settings, BGM, sound effects and special prayers into static lookups.
 * DefSoundTableUtil queues all four CSV paths on one shared asset holder. When that load finishes,
 * it fills each table class and then runs every waiting callback. Each table class parses its CSV
 * text into Row objects with GeneCSV and indexes them by ID. The maps stay null until Initialize
 * runs, so lookups must wait for the load to finish.
 */
using UnityEngine;
using System.Collections.Generic;
using ValriNex;

namespace Game {


	//--------------------------------------------
	public static class DefEtcSetting {

		public const string Path = "/Archive/Table/Etc/etc_setting.csv";

		/// <summary>
		/// Maps each setting name to its raw string value; the typed getters below convert it on
		/// demand.
		/// </summary>
		static Dictionary< string, string > dataMap;

		#region csvから直接取得する
		public class Row : Dictionary<string, string> {
			public string name;
			public string value;
		}


		#endregion

		public static void Initialize(Prirerex.AssetHolder holder) {

			dataMap = new Dictionary<string, string>();
			List< Row > csv = GeneCSV.ToObject<Row>(holder.GetString(Path));
			foreach(Row data in csv) {
				// With duplicate names the last row wins.
				dataMap[data.name] = data.value;
			}
			// Both settings are read right after parsing, so a missing key trips the assert at
			// load time rather than at first use.
			skitLoadingWaitSecond = GetFloat("skitLoadingWaitSecond");
			skitLoadingFadeTime = GetFloat("skitLoadingFadeTime");
		}
		public static float skitLoadingWaitSecond { get; private set; }
		public static float skitLoadingFadeTime { get; private set; }

		static int GetInt(string name) {
			// If Log.Assert does not halt, the dictionary indexer on the next line throws
			// KeyNotFoundException for a missing name.
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return DefCSVUtil.StringToInt(dataMap[name]);
		}

		static float GetFloat(string name) {
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return DefCSVUtil.StringToFloat(dataMap[name]);
		}

		static string GetString(string name) {
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return dataMap[name];
		}

	}
	//----------------------------------------------
	static public class DefSoundBGM {

		public const string Path = "/Archive/Sound/sound_bgm.csv";

		/// <summary>
		/// Keeps rows in CSV order, while masterMap indexes the same rows by bgmID.
		/// </summary>
		public static List<Row> masterTable { get; private set; }
		static Dictionary<string, Row> masterMap;

		public class Row {
			public string bgmID;
			public string path;
		}

		public static void Initialize(Prirerex.AssetHolder holder) {

			masterMap = new Dictionary<string, Row>();
			string csv = holder.GetString(Path);

			masterTable = GeneCSV.ToObject<Row>(csv);
			foreach(Row data in masterTable) {
				// With a duplicate bgmID the map keeps the later row, but masterTable still holds
				// both.
				masterMap[data.bgmID] = data;
			}
		}

		public static Row ByBGMID(string bgmid) {
			// Null, empty and unknown IDs all return null without a log; the IsNullOrEmpty test
			// also keeps a null key away from ContainsKey.
			if(string.IsNullOrEmpty(bgmid) || !masterMap.ContainsKey(bgmid)) {
				return null;
			}
			return masterMap[bgmid];
		}

	}

	//----------------------------------------------
	public static class DefSoundSE {

		public const string Path = "/Archive/Sound/sound_se.csv";

		public static List<Row> masterTable { get; private set; }
		static Dictionary<string, Row> masterMap;

		public class Row {
			public string seID;
			public string path;
			public string name;
		}

		public static void Initialize(Prirerex.AssetHolder holder) {

			masterMap = new Dictionary<string, Row>();
			string csv = holder.GetString(Path);

			masterTable = GeneCSV.ToObject<Row>(csv);
			foreach(Row data in masterTable) {
				masterMap[data.seID] = data;
			}
		}

		public static Row BySEID(string seid) {
			// An unknown ID logs a warning and returns null.
			if(!masterMap.ContainsKey(seid)) {
				Prirerex.Log.Warning("SE情報を取得できない seid:{0}", seid);
				return null;
			}
			return masterMap[seid];
		}

	}

	//----------------------------------------------
	static public class DefSoundTableUtil {

		/// <summary>
		/// Creates the single holder that every Initialize and LoadCancel call shares.
		/// </summary>
		static DefSoundTableUtil() {
			isInitialized = false;
			assetHolder =  Prirerex.AssetResource.MakeAssetHolder();
		}
		public static void LoadCancel() {
			// Does nothing when no load is running.
			if(! assetHolder.nowLoading) {
				return;
			}
			// Dropping loadingEnd means callers waiting in Initialize are never called back.
			// isInitialized stays false, so the next Initialize starts a fresh load.
			assetHolder.LoadCancel();
			loadingEnd = null;
		}
		
		public static Prirerex.AssetHolder assetHolder { get; private set; }
		static System.Action loadingEnd;

		public static bool isInitialized { get; private set; }

		public static void Initialize(System.Action end) {

			// Once loaded, the callback runs immediately instead of waiting.
			if(isInitialized) {
				if(end != null) {
					end();
				}
				return;
			}

			// A second call during loading waits for that load; every callback runs at its end.
			if(assetHolder.nowLoading) {
				Prirerex.Log.Warning("すでにロード中");
				loadingEnd += end;
				return;
			}
			// A fresh load replaces any callback left over from a cancelled load.
			loadingEnd = end;

			// Each path here must match the Path its table's Initialize reads from the holder.
			assetHolder.AddLoadAsset(DefEtcSetting.Path);
			assetHolder.AddLoadAsset(DefSoundBGM.Path);
			assetHolder.AddLoadAsset(DefSoundSE.Path);
			assetHolder.AddLoadAsset(DefSpecialPrayer.Path);

			assetHolder.StartLoadAsset(()=> {
				DefEtcSetting.Initialize(assetHolder);
				DefSpecialPrayer.Initialize(assetHolder);
				DefSoundBGM.Initialize(assetHolder);
				DefSoundSE.Initialize(assetHolder);

				isInitialized = true;

				// The callback is copied and cleared before it runs. A callback that calls
				// Initialize again then sees isInitialized true and runs at once, instead of
				// joining the list being invoked.
				System.Action ends = loadingEnd;
				loadingEnd = null;
				if(ends != null) {
					ends();
				}
			});

		}


	}

	public static class DefSpecialPrayer {
		public const string Path = "/Archive/Table/Etc/special_prayer.csv";

		public static void Initialize(Prirerex.AssetHolder holder) {

			// Rows are keyed by their int prayerID; with duplicate IDs the later row wins in the
			// map.
			masterTable = GeneCSV.ToObject<Row>(holder.GetString(Path));
			masterMap = new Dictionary<int, Row>();
			foreach(Row data in masterTable) {
				masterMap[data.prayerID] = data;
			}
		}

		public static List<Row> masterTable { get; private set; }

		static Dictionary<int, Row> masterMap;

		public static Row ByPrayerID(int prayerid) {
			// An unknown ID returns null without a warning.
			if(!masterMap.ContainsKey(prayerid)) {
				return null;
			}
			return masterMap[prayerid];
		}

		#region csvから直接取得する
		public class Row : Dictionary<string, string> {
			public int prayerID;
			public int specialGroup;
			public bool hasVoice;
		}
		#endregion
	}


}
