/*
 * Loads concrete parameter ranges keyed by concreteParamID and maps a parameter from 0 to 100 onto
 * each range. GetEffectiveValue goes through ByConcreteParamID, so Initialize must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighterConcreteParam
	{
		private const string Path = @"/Archive/Table/ActionPart/fighter_concrete_param.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // A repeated concreteParamID keeps the last row read.
                masterMap[row.concreteParamID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }

        public static float GetEffectiveValue(string concreteparamid, int param) {
            var row = ByConcreteParamID(concreteparamid);
            // The parameter is pinned to 0 to 100 and divided by 100 in floating point; with min 2
            // and max 6, a param of 25 gives 3, while 150 is treated as 100 and gives 6.
            var value = Util.Clamp(param, 0, 100);
            var ret = Mathf.Lerp(row.minValue, row.maxValue, value / 100.0f);
            return ret;
        }

        public static Row ByConcreteParamID(string concreteparamid) {
            if (!masterMap.ContainsKey(concreteparamid)) {
                Log.Warning("levelParam情報を取得できない levelparamid:{0}", concreteparamid);
                return null;
            }
            return masterMap[concreteparamid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>キャラクターマスターカラム</summary>
			public string concreteParamID; // concrete_param_id
			/// <summary>最小値</summary>
			public float minValue; // min_value
			/// <summary>最大値</summary>
			public float maxValue; // max_value
		}
	}
}
