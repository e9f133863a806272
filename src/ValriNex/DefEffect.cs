/*
 * Loads the effect table and serves rows by a category, subcategory and effect ID triple, falling
 * back to more general rows when no exact match exists. InitializeFromCSV does the work so CSV
 * text can be passed in directly, while Initialize reads it from the asset holder first. Besides
 * the keyed map it builds the list of distinct categories and, for each category, its distinct
 * subcategories, which GetSubCategoryList serves. Every lookup needs initialization first, and
 * isInitialized reports whether it has happened.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEffect
	{   
		
        private const string Path = @"/Archive/Table/ActionPart/effect.csv";
        private static Dictionary<string, Row> masterMapCategory;
        private static Dictionary<string, List<string>> subCategoryList;
        public static void Initialize(AssetHolder holder) {
            InitializeFromCSV(holder.GetString(Path), Path);
        }
        public static void InitializeFromCSV(string csv, string path) {
            masterMapCategory = new Dictionary<string, Row>();
            masterTable = DefCSVUtil.ToObject<Row>(csv, path);

            foreach(var row in masterTable) {
                // Rows with an empty category or subcategory, including NULL cells that the CSV
                // converter turns into empty strings, become the fallback entries that
                // ByCategorySubCategoryEffectID tries later. A repeated triple keeps the last row.
                masterMapCategory[GetMasterKey(row.category, row.subCategory, row.effectID)] = row;
            }

            // Empty categories are left out, so fallback rows never show up as a category of their
            // own.
            var tmp1 = masterTable.Select(_row => _row.category).Where(_s => !string.IsNullOrEmpty(_s)).Distinct();
            categoryList = tmp1.ToList();

            subCategoryList = new Dictionary<string, List<string>>();
            foreach (var category in categoryList)
            {
                // Each category scans the whole table again; empty subcategories are dropped for
                // the same reason as empty categories.
                var tmp2 = masterTable.Where(_row => _row.category == category && !string.IsNullOrEmpty(_row.subCategory)).Select(_row => _row.subCategory).Distinct();
                subCategoryList[category] = tmp2.ToList();
            }
        }

        public static bool isInitialized {
            get {
                return masterTable != null &&
                       masterMapCategory != null &&
                       subCategoryList != null;
            }
        }

		public static List<Row> masterTable { get; private set; }
		
        /// <summary>
        /// カテゴリ、サブカテゴリ、効果名から行データを取得する。
        /// 存在しない場合は、存在するデータにフォールバックする。
        /// </summary>
        /// <param name="category"></param>
        /// <param name="sub"></param>
        /// <param name="effid"></param>
        /// <returns></returns>
        public static Row ByCategorySubCategoryEffectID(string category, string sub, string effid) {
            // Lookup widens in three steps: for category a, sub b and effect e it tries "a:b:e",
            // then "a::e", then "::e", returning the first hit. Only when all three miss is a
            // warning logged and null returned.
            var key = GetMasterKey(category, sub, effid);
            Row row;
            if(masterMapCategory.TryGetValue(key, out row)) {
                return row;
            }

            key = GetMasterKey(category, string.Empty, effid);
            if (masterMapCategory.TryGetValue(key, out row))
            {
                return row;
            }

            key = GetMasterKey(string.Empty, string.Empty, effid);
            if (masterMapCategory.TryGetValue(key, out row))
            {
                return row;
            }

            Log.Warning("値を取得できない category:{0} sub:{1} name:{2}", category, sub, effid);
            return null;
        }

        public static List<string> categoryList { get; private set; }
        /// <summary>
        /// With force false an unknown category returns null quietly; with force true the category
        /// is expected to exist, and Log.Assert reports it when it does not, before the dictionary
        /// is indexed.
        /// </summary>
        public static List<string> GetSubCategoryList(string category, bool force = true) {
            if (!force) {
                if (!subCategoryList.ContainsKey(category)) {
                    return null;
                }
            } else {
                Log.Assert(subCategoryList.ContainsKey(category), "category:{0} は存在しない", category);
            }
            return subCategoryList[category];
        }

        static string GetMasterKey(string category, string subcategory, string name) {
            // Keys stay distinct only while no part contains a colon, because the colon is the
            // separator.
            return category + ":" + subcategory + ":" + name;
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。
		/// </summary>
		public class Row
		{	
			/// <summary>マスターカテゴリ</summary>
			public string category; // category
			/// <summary>マスターカラム</summary>
			public string subCategory; // sub_category
			/// <summary>エフェクトネーム</summary>
			public string effectID; // effect_id
			public bool is2D; // is_2d
			public string seID1; // se_id_1
			/// <summary>SEを鳴動させる時間</summary>
			public float seDelay1; // se_delay_1
			public string seID2; // se_id_2
			/// <summary>SEを鳴動させる時間</summary>
			public float seDelay2; // se_delay_2
			/// <summary>resource/以降のパス。prefabまで。</summary>
			public string path; // path


            public Row() {
                
            }


            public override string ToString() {
                return string.Format("[category:{0} subCategory:{1} name:{2} path:{3}]", category,  subCategory, effectID, path);
            }
        }
    }
}
