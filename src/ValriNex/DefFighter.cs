/*
 * Loads the fighter table and indexes it by fighterID for ByFighterID, which returns null with a
 * warning for an unknown ID. Initialize must run before any lookup. Row extends CharacterRow with
 * the fighter's type and its resource, prayer, effect and parameter IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefFighter
	{
        private const string Path = @"/Archive/Table/ActionPart/fighter.csv";
        private static Dictionary<string, Row> masterMap;
        public static void Initialize(AssetHolder holder) {
            masterMap = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
            foreach(var row in masterTable) {
                // A repeated fighterID keeps the last row read.
                masterMap[row.fighterID] = row;
            }
        }
		public static List<Row> masterTable { get; private set; }
		
        public static Row ByFighterID(string fighterid) {
            if(!masterMap.ContainsKey(fighterid)) {
                Log.Warning("Fighter情報を取得できない figure_id:{0}", fighterid);
                return null;
            }
            return masterMap[fighterid];
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。
		/// </summary>
		public class Row : CharacterRow
		{	
			/// <summary>キャラクターマスターカラム</summary>
			public string fighterID; // fighter_id
			/// <summary>
			/// Parsed by StringToPlayerType, so an empty or NULL cell becomes FighterType.None, a
			/// type for which DefFighterInitialParam.GetInitialParam has no column.
			/// </summary>
			public FighterType fighterType; // fighter_type
			public string fighterResourceID;
			public int crash; // crash
			/// <summary>一回の戦闘でもらえる経験値の量</summary>
			public int exp; // exp
			public int level; // level
			public string prayerID1; // prayer_id_1
			public string prayerID2; // prayer_id_2
			public string prayerID3; // prayer_id_3
			public string prayerID4; // prayer_id_4
			/// <summary>セットした祈祷からしか影響をうけない、奥義マスターカラム</summary>
			public string magicID; // magic_id
			public string criticalHitEffectID; // critical_hit_effect_id
			public string hitEffectID1; // hit_effect_id
			public string hitEffectID2; // hit_effect_id_2
			public string hitEffectID3; // hit_effect_id_3
			public string splashBackEffect; // splash_back_effect
			public string barrierBreakEffect; // barrier_break_effect
			public string fighterParamID; // fighter_param_id
		}
	}
}
