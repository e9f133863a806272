/*
 * Loads the fighter resource table and indexes it by fighterResourceID, giving for each ID a
 * directory, icon and image file names and a voice set ID. Initialize must run before
 * ByFighterResourceID, which warns and returns null for an unknown ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighterResource
	{   
        /// <summary>
        /// Public base folder for fighter assets; nothing in this class joins it with
        /// directoryName.
        /// </summary>
        public const string FighterResourceAssetPath = @"/Archive/Fighter/";
        private const string Path = @"/Archive/Table/ActionPart/fighter_resource.csv";

        private static Dictionary<string,Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // A repeated fighterResourceID keeps the last row read.
                masterMap[row.fighterResourceID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }

        /// <summary>
        /// fighter_resource_idをキーにリソース情報を取得する
        /// </summary>
        /// <param name="fighter_resource_id"></param>
        /// <returns></returns>
        public static Row ByFighterResourceID(string fighter_resource_id) {
            if (!masterMap.ContainsKey(fighter_resource_id)) {
                Log.Warning("Fighter情報を取得できない fighter_resource_id:{0}", fighter_resource_id);
                return null;
            }
            return masterMap[fighter_resource_id];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>FighterならFighterに対応したリソースへのマスターカラム</summary>
			public string fighterResourceID; // fighter_resource_id
			/// <summary>実際のリソースのディレクトリ名</summary>
			public string directoryName; // directory_name
			/// <summary>アイコンへのファイル名</summary>
			public string iconFileName; // icon_file_name
			/// <summary>画像へのファイル名</summary>
			public string imageFileName; // image_file_name
			/// <summary>使用する音声を纏めたマスターデータへのマスターカラム</summary>
			public string fighterVoiceSetID; // fighter_voice_set_id
		}
	}
}
