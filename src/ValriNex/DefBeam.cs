using System.Collections.Generic;

namespace ValriNex
{
	/// <summary>
	/// beam.csvを操作するクラス
	/// </summary>
	public static class DefBeam
	{
		public class Row
		{
			public string beamID;
			/// <summary>
			/// ビーム発射のトリガーとなるGameObjectの名前
			/// </summary>
			public string prefabName;
			/// <summary>
			/// ビー発射口から湯気が上がる。湯気が上がる場所の名前
			/// </summary>
			public string stickyTransformName;
			/// <summary>
			/// 発射までの間に出るエフェクト
			/// </summary>
			public string beamWaitEffect;
			/// <summary>
			/// ビームを吐く時間
			/// </summary>
			public float flushInterval;
			/// <summary>
			/// ビームのヒットエフェクト
			/// </summary>
			public string beamHitEffect;
			/// <summary>
			/// ビームが反射した時のエフェクト
			/// </summary>
			public string beamReflectEffect;
			/// <summary>
			/// ビーム攻撃力
			/// </summary>
			public int beamAttack;
		}

		/// <summary>
		/// ビームマスター
		/// </summary>
		public static List<Row> masterTable { get; private set; }
		private static Dictionary<string, Row> masterMap;

		public static void Initialize(Prirerex.AssetHolder holder)
		{
			masterMap = new Dictionary<string, Row>();
			masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
			foreach (Row row in masterTable)
			{
				// If beam ids repeat, the last row replaces the earlier one in the map.
				masterMap[row.beamID] = row;
			}
		}

		/// <summary>
		/// The parameter is a beam id despite its name. An unknown id returns null with a warning.
		/// </summary>
		public static Row ByBeamID(string bulletid)
		{
			if (! masterMap.ContainsKey(bulletid))
			{
				Prirerex.Log.Warning("ビーム情報を取得できない beamid:{0}", bulletid);
				return null;
			}
			return masterMap[bulletid];
		}

		/// <summary>
		/// 保存先のファイルパス
		/// </summary>
		private const string Path = "/Archive/Table/ActionPart/beam.csv";
	}
}
