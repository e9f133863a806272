/*
 * Loads the enemy resource table and indexes it by enemyResourceID, giving a directory name and an
 * image file name for each ID. Initialize must run before ByEnemyResourceID, which warns and
 * returns null for an unknown ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEnemyResource
	{   
        /// <summary>
        /// Public base folder for enemy assets; nothing in this class joins it with directoryName.
        /// </summary>
        public const string EnemyResourceAssetPath = @"/Archive/Enemy/";
        private const string Path = @"/Archive/Table/ActionPart/enemy_resource.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // A repeated enemyResourceID keeps the last row read.
                masterMap[row.enemyResourceID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }
		
        public static Row ByEnemyResourceID(string enemy_resource_id) {
            if (!masterMap.ContainsKey(enemy_resource_id)) {
                Log.Warning("Fighter情報を取得できない enemy_resource_id:{0}", enemy_resource_id);
                return null;
            }
            return masterMap[enemy_resource_id];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>エネミーに対応したリソースへのマスターカラム</summary>
			public string enemyResourceID; // enemy_resource_id
			/// <summary>実際のリソースのディレクトリ名</summary>
			public string directoryName; // directory_name
			public string imageFileName; // image_file_name
		}
	}
}
