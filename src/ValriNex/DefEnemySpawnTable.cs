/*
 * Loads enemy spawn rows, where many rows can share one enemySpawnTableID, and picks enemies from
 * them by weight. Unlike the other tables there is no keyed map: lookups filter masterTable on
 * each call, and AllEnemySpawnTableID lists the distinct table IDs. SelectRandomEnemyIDFromRow
 * chooses among a row's up to three enemies in proportion to their ratios.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Prirerex;

namespace ValriNex
{
	//CSVから定義を読み込むテンプレート。
	public static class DefEnemySpawnTable
	{   
		
		private const string Path = @"/Archive/Table/ActionPart/enemy_spawn_table.csv";
        public static void Initialize(AssetHolder holder) {
            masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
        }
		public static List<Row> masterTable { get; private set; }
		
        public static string[] AllEnemySpawnTableID() {
            var tmp = masterTable.Select(_row => _row.enemySpawnTableID).Distinct();
            return tmp.ToArray();
        }

        public static Row[] ByEnemySpawnTableID(string tableid) {
            // Returns every row of the table in file order; an unknown ID gives an empty array,
            // not null.
            var tmp = masterTable.Where(_row => _row.enemySpawnTableID == tableid);
            return tmp.ToArray();
        }

        /// <summary>
        /// rowのテーブルデータから、比率に応じてエネミーIDをランダムに取り出す
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static string SelectRandomEnemyIDFromRow(Row row) {
            // Slots whose ratio is zero or less are left out, so their enemy IDs can never be
            // chosen.
            var list = new List<EnemyIDRatio>();
            if(row.ratio1 > 0) {
                list.Add(new EnemyIDRatio() { id = row.enemyID1, ratio=row.ratio1 });
            }
            if(row.ratio2 > 0) {
                list.Add(new EnemyIDRatio() { id = row.enemyID2, ratio = row.ratio2 });
            }
            if(row.ratio3 > 0) {
                list.Add(new EnemyIDRatio() { id = row.enemyID3, ratio = row.ratio3 });
            }

            var total = 0f;
            list.ForEach(_p => { total += _p.ratio;});
            // r lies between 0 and total; with ratios 1, 3 and 0 the total is 4, an r up to 1
            // returns enemyID1 and an r above 1 returns enemyID2.
            var r = Random.value * total;

            var ratioRegion = 0f;
            foreach(var v in list) {
                ratioRegion += v.ratio;
                if(r <= ratioRegion) {
                    return v.id;
                }
            }
            // Reached when no ratio is positive, since the list is then empty.
            return string.Empty;
        }

		/// <summary>
		/// CSVの各行に対応するコンテナ。変数の最終更新日は、2017_07_11
		/// </summary>
		public class Row
		{	
			/// <summary>エネミーを出現させるテーブルのID</summary>
			public string enemySpawnTableID; // enemy_spawn_table_id
			/// <summary>他のテーブルの行を引き継がない場合、"占め切り"のエネミーをスポーンさせる時間</summary>
			public float interval; // interval
			/// <summary>"前のテーブルの行を引き継がない場合"、「エネミーをスポーンさせてから、次の行を処理するまでの時間を0に近づけ、最初に倒せるだけの敵を出す」num回、エネミーをスポーンさせる。</summary>
			public int pauseEnemyCount; // pause_enemy_count
			public int enemyLevel; // enemy_level
			public string enemyID1; // enemy_id_1
			public string enemyID2; // enemy_id_2
			public string enemyID3; // enemy_id_3
			public float ratio1; // ratio_1
			public float ratio2; // ratio_2
			public float ratio3; // ratio_3
		}


        class EnemyIDRatio {
            public string id;
            public float ratio;
        }


	}
}
