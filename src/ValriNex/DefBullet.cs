/*
 * Loads bullet.csv into a list of rows plus an index by bulletID. ByBulletID looks a bullet up
 * and, for an unknown ID, logs a warning and returns null.
 */
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary>
	/// bullet.csvを操作するクラス
	/// </summary>
	public static class DefBullet
	{
		public class Row
		{
			/// <summary>
			/// 弾丸ID
			/// </summary>
			public string bulletID;
			/// <summary>
			/// 弾丸プレハブ名前
			/// </summary>
			public string prefabName;
			/// <summary>
			/// 弾丸の速度
			/// </summary>
			public float velocity;
			/// <summary>
			/// 弾丸の重力倍率
			/// </summary>
			public float gravityScale;
			/// <summary>
			/// 弾丸が反射、消滅時のエフェクトのID
			/// </summary>
			public string reflectEtcEffect;
		}

		/// <summary>
		/// 弾丸マスター
		/// </summary>
		public static List<Row> masterTable { get; private set; }
		private static Dictionary<string, Row> masterMap;

		public static void Initialize(Prirerex.AssetHolder holder)
		{
			// A new map on each Initialize drops rows from any earlier load.
			masterMap = new Dictionary<string, Row>();
			masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
			foreach (Row row in masterTable)
			{
				// A duplicate bulletID keeps the last row in the map, while the list keeps both.
				masterMap[row.bulletID] = row;
			}
		}

		public static Row ByBulletID(string bulletid)
		{
			if (! masterMap.ContainsKey(bulletid))
			{
				Prirerex.Log.Warning("弾丸情報を取得できない bulletid:{0}", bulletid);
				return null;
			}
			return masterMap[bulletid];
		}

		/// <summary>
		/// 保存先のファイルパス
		/// </summary>
		private const string Path = "/Archive/Table/ActionPart/bullet.csv";
	}
}
