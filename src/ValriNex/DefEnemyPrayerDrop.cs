/*
 * Loads the enemy prayer drop table, keyed by enemyPrayerDropID, where each row holds one prayer
 * ID per rarity S1 to S4. Exists checks for a key without logging, ByEnemyPrayerDropID fetches a
 * row with a warning on a miss, and GetEnemyID picks the column for a rarity. Initialize must run
 * before any of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEnemyPrayerDrop
	{   
		
		private const string Path = @"/Archive/Table/ActionPart/enemy_prayer_drop.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                masterMap[row.enemyPrayerDropID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }

        /// <summary>
        /// 指定したenemy_prayer_drop_idが存在するか
        /// </summary>
        /// <param name="enemy_prayer_drop_id"></param>
        /// <returns></returns>
        public static bool Exists(string enemy_prayer_drop_id) {
            // Use this before a lookup when a missing ID is expected, to avoid the warning that
            // ByEnemyPrayerDropID logs.
            return masterMap.ContainsKey(enemy_prayer_drop_id);
        }

        /// <summary>
        /// enemy_prayer_drop_idをキーにデータを取得する
        /// </summary>
        /// <param name="enemy_prayer_drop_id"></param>
        /// <returns></returns>
        public static Row ByEnemyPrayerDropID(string enemy_prayer_drop_id) {
            if(!masterMap.ContainsKey(enemy_prayer_drop_id)) {
                Log.Warning("enemy_prayer_drop_id:{0}", enemy_prayer_drop_id);
                return null;
            }
            return masterMap[enemy_prayer_drop_id];
        }

        /// <summary>
        /// エネミーのドロップ祈祷のIDを、レアリティから取得する
        /// </summary>
        /// <param name="enemy_prayer_drop_id"></param>
        /// <returns></returns>
        public static string GetEnemyID(string enemy_prayer_drop_id, PrayerRarity rarity) {
            // An unknown ID gives the empty string here rather than null, after the lookup's
            // warning.
            var row = ByEnemyPrayerDropID(enemy_prayer_drop_id);
            if (row == null) {
                return string.Empty;
            }

            // Each rarity selects its own column, so S3 returns the s3 cell; any PrayerRarity
            // value besides these four falls through to the error log and an empty string.
            switch(rarity) {
                case PrayerRarity.S1: return row.s1;
                case PrayerRarity.S2: return row.s2;
                case PrayerRarity.S3: return row.s3;
                case PrayerRarity.S4: return row.s4;
            }

            Log.Error("不明なタイプ rarity:{0}", rarity);
            return string.Empty;
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2018_08_30
		/// </summary>
		public class Row
		{	
			/// <summary>名称</summary>
			public string name; // name
			/// <summary>エネミードロップ祈祷マスターカラム</summary>
			public string enemyPrayerDropID; // enemy_prayer_drop_id
			/// <summary>レアリティ：S1(祈祷ID)</summary>
			public string s1; // s1
			/// <summary>レアリティ：S2(祈祷ID)</summary>
			public string s2; // s2
			/// <summary>レアリティ：S3(祈祷ID)</summary>
			public string s3; // s3
			/// <summary>レアリティ：S4(祈祷ID)</summary>
			public string s4; // s4
		}
	}
}
