/*
 * Loads enemy level parameters, each a minimum and maximum, keyed by levelParamID, and turns an
 * enemy level into a value between them. GetEffectiveValue relies on ByLevelParamID and therefore
 * on Initialize having run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEnemyLevelParam
	{   
		
		private const string Path = @"/Archive/Table/ActionPart/enemy_level_param.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                masterMap[row.levelParamID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }
		
        /// <summary>
        /// 指定されたパラメータの、レベル(1~5)に応じた値を返す。
        /// </summary>
        /// <param name="levelparamid"></param>
        /// <param name="enemylevel"></param>
        /// <returns></returns>
        public static float GetEffectiveValue(string levelparamid, int enemylevel) {
            // Levels outside 1 to 5 are pinned to the ends, so level 0 acts as 1 and level 9 as 5.
            enemylevel = Util.Clamp(enemylevel, 1, 5);
            var row = ByLevelParamID(levelparamid);
            // The level maps linearly onto 0, 0.25, 0.5, 0.75 and 1; with min 10 and max 30, level
            // 3 gives t 0.5 and a value of 20, and level 5 gives 30.
            var r = (Util.Clamp(enemylevel - 1, 0, 4)) / 4.0f;
            var ret = Mathf.Lerp(row.minValue, row.maxValue, r);
            return ret;
        }

        /// <summary>
        /// レベルパラメータIDをキーにデータを取得する
        /// </summary>
        /// <param name="levelparamid"></param>
        /// <returns></returns>
        public static Row ByLevelParamID(string levelparamid) {
            // An unknown ID logs a warning and gives null.
            if(!masterMap.ContainsKey(levelparamid)) {
                Log.Warning("levelParam情報を取得できない levelparamid:{0}", levelparamid);
                return null;
            }
            return masterMap[levelparamid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>キャラクターマスターカラム</summary>
			public string levelParamID; // level_param_id
			/// <summary>最小値</summary>
			public float minValue; // min_value
			/// <summary>最大値</summary>
			public float maxValue; // max_value
		}
	}
}
