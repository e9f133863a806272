/*
 * Loads the enemy table and indexes it by enemyID so ByEnemyID can answer with one dictionary
 * check. Initialize must run first; a repeated enemyID keeps the last row, and Row adds its enemy
 * columns to those inherited from CharacterRow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEnemy
	{   
		
        private const string Path = @"/Archive/Table/ActionPart/enemy.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // An empty enemyID still becomes a key, so a row with a blank ID is reached
                // through the empty string.
                masterMap[row.enemyID] = row;
            }
        }


		public static List<Row> masterTable { get; private set; }
		
        /// <summary>
        /// enemyidをキーにデータを取得する
        /// </summary>
        /// <param name="enemyid">エネミーID</param>
        /// <returns></returns>
        public static Row ByEnemyID(string enemyid) {
            // A missing ID only logs a warning, and the null result has to be handled by the
            // caller.
            if(!masterMap.ContainsKey(enemyid)) {
                Log.Warning("敵情報を取得できない enemyid:{0}", enemyid);
                return null;
            }
            return masterMap[enemyid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。
		/// </summary>
		public class Row : CharacterRow
		{	
			/// <summary>Effect用マスターカラム</summary>
			public string hitEffectID; // hit_effect_id
			/// <summary>エネミーマスターカラム</summary>
			public string enemyID; // enemy_id
			/// <summary>レベル</summary>
			public int enemyLevel; // enemy_level
			/// <summary>エネミーリソースのマスターカラム</summary>
			public string enemyResourceID; // enemy_resource_id
			/// <summary>弾丸</summary>
			public string beamID; // beam_id
			/// <summary>タッチ回数</summary>
			public int touchUruCountMax; // touch_uru_count_max
		}
	}
}
