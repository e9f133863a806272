/*
 * Loads the fighter figure table and indexes it by figureID; ByFighterFigureID returns the row, or
 * logs a warning and returns null. Initialize must run before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighterFigure
	{   
		
		private const string Path = @"/Archive/Table/ActionPart/fighter_figure.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // A repeated figureID keeps the last row read.
                masterMap[row.figureID] = row;
            }
        }

		public static List<Row> masterTable { get; private set; }
		
        public static Row ByFighterFigureID(string figureid) {
            if(!masterMap.ContainsKey(figureid)) {
                Log.Warning("Figure情報を取得できない figure_id:{0}", figureid);
                return null;
            }
            return masterMap[figureid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>Figure用マスターカラム</summary>
			public string figureID; // figure_id
			/// <summary>example:official</summary>
			public string category; // category
			/// <summary>
			/// controller and accessory are plain strings, so a NULL cell in either becomes empty.
			/// </summary>
			public string controller; // controller
			public string accessory; // accessory
		}
	}
}
