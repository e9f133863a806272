/*
 * Loads fighter parameter rows keyed by fighterParamID, each holding integer stats such as attack,
 * defense and critical. ByFighterParamID serves them once Initialize has filled the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighterParamID
	{
		private const string Path = @"/Archive/Table/ActionPart/fighter_param.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (var row in masterTable) {
                // A repeated fighterParamID keeps the last row read.
                masterMap[row.fighterParamID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }
		
        /// <summary>
        /// fighter_param_idをキーにパラメータ情報を返す
        /// </summary>
        /// <param name="fighter_param_id"></param>
        /// <returns></returns>
        public static Row ByFighterParamID(string fighter_param_id) {
            Row ret;
            // TryGetValue checks and fetches in one lookup; a miss logs a warning and returns
            // null.
            if(masterMap.TryGetValue(fighter_param_id, out ret)) {
                return ret;
            }

            Log.Warning("サウンド取得失敗 fighter_param_id:{0}", fighter_param_id);
            return null;
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2018_08_30
		/// </summary>
		public class Row
		{
			/// <summary>
			/// The key column; every stat field below is an int, so an empty or NULL cell reads as
			/// 0.
			/// </summary>
			public string fighterParamID; // fighter_param_id
			public int attack; // attack
			public int crash; // crash
			public int defense; // defense
			public int run; // run
			public int jump; // jump
			public int swim; // swim
			public int climb; // climb
			public int critical; // critical
        }
	}
}
