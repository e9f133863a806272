/*
 * Loads initial parameter rows keyed by paramID, each holding one integer per weapon type, and
 * returns the integer for a given FighterType. GetInitialParam looks the row up through ByParamID,
 * so Initialize must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighterInitialParam
	{
        private const string Path = @"/Archive/Table/ActionPart/fighter_initial_param.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach (var row in masterTable) {
                // A repeated paramID keeps the last row read.
                masterMap[row.paramID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }

        public static int GetInitialParam(string paramid, FighterType fightertype) {
            var row = ByParamID(paramid);
            // The fighter type selects a column, so Spear returns the row's spear cell; None,
            // which StringToPlayerType produces for an empty cell, and any other unlisted type
            // fall through to the error log and 0.
            switch(fightertype) {
                case FighterType.Sword: return row.sword;
                case FighterType.Hatchet: return row.hatchet;
                case FighterType.Spear: return row.spear;
                case FighterType.Bow: return row.bow;
                case FighterType.Hammer: return row.hammer;
                case FighterType.Nail: return row.nail;
                case FighterType.Magic: return row.magic;
            }

            Log.Error("不明なタイプ type:{0}", fightertype);
            return 0;
        }

        public static Row ByParamID(string paramid) {
            if(!masterMap.ContainsKey(paramid)) {
                Log.Warning("levelParam情報を取得できない levelparamid:{0}", paramid);
                return null;
            }
            return masterMap[paramid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			public string paramID; // param_id
			public int sword; // sword
			public int hatchet; // hatchet
			public int spear; // spear
			public int bow; // bow
			public int hammer; // hammer
			public int nail; // nail
			public int magic; // magic
        }
	}
}
