/*
 * Loads the crash item table from the asset holder and indexes its rows by crashItemID for lookup.
 * Initialize must run before ByCrashItemID, since the map is null until then, and a repeated ID
 * keeps the last row read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefCrashItem
	{   
		
		private const string Path = @"/Archive/Table/ActionPart/crash_item.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                masterMap[row.crashItemID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }
		
        /// <summary>
        /// An unknown ID is only logged as a warning and gives null, so callers must check the
        /// result.
        /// </summary>
        public static Row ByCrashItemID(string crash_item_id) {
            if(!masterMap.ContainsKey(crash_item_id)) {
                Log.Warning("破壊オブジェクト情報を取得できない beamid:{0}", crash_item_id);
                return null;
            }
            return masterMap[crash_item_id];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_08_01
		/// </summary>
		public class Row
		{	
			public string crashItemID; // crash_item_id
			/// <summary>
			/// Parsed by DefCSVUtil.StringToCrashItemType, which logs an empty or NULL cell as an
			/// error.
			/// </summary>
			public CrashItemType crashItemType; // crash_item_type
            public string name; // name
			public int maxHP; // max_hp
			public string prefabName; // prefab_name
			public int defense; // defense
			public int attack; //attack
			public float timeLimit; // time_limit
			public string skullID; // skull_id
			public int lastSpawnCount; // last_spawn_count
			public string hitEffectID; // hit_effect_id
		}
	}
}
