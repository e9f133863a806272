/*
 * Loads action_setting.csv as name/value pairs into a string map, then converts the known keys
 * into typed static properties during Initialize. GetInt, GetFloat and GetString assert that a key
 * exists before reading it, so every key named here is expected in the CSV. GetSlipInterval reads
 * its four values from the map on each call instead of caching them, so it depends on Initialize
 * having run.
 */
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary>
	/// action_setting.csvを操作するクラス
	/// </summary>
	public static class DefActionSetting
	{
		/// <summary>
		/// Each CSV row supplies one setting through its name and value fields, and only those two
		/// fields are read.
		/// </summary>
		public class Row : Dictionary<string, string>
		{
			public string name;
			public string value;
		}

		/// <summary>
		/// Raw setting text keyed by name; a new map replaces it on every Initialize.
		/// </summary>
		private static Dictionary<string, string> dataMap;

		/// <summary>
		/// デスウインドのダメージ間隔
		/// </summary>
		public static float deathWindDamageInterval { get; private set; }

		/// <summary>
		/// ウル追加特殊攻撃のウル数
		/// </summary>
		public static int specialUruPoint { get; private set; }

		/// <summary>
		/// ガイコンタワーでの骸骨ごとダメージ量
		/// </summary>
		public static int skullTowerDamagePerSkull { get; private set; }

		/// <summary>
		/// Returns two min/max ranges by reading the map directly each time, not from cached
		/// properties.
		/// </summary>
		public static void GetSlipInterval(out float range1min, out float range1max, out float range2min, out float range2max)
		{
			range1min = GetFloat("climbSlipIntervalRange1Min");
			range1max = GetFloat("climbSlipIntervalRange1Max");
			range2min = GetFloat("climbSlipIntervalRange2Min");
			range2max = GetFloat("climbSlipIntervalRange2Max");
		}

		/// <summary>
		/// 最大デルタタイム
		/// </summary>
		public static float maximumDeltaTime { get; private set; }

		/// <summary>
		/// 固定デルタタイム
		/// </summary>
		public static float fixedDeltaTime { get; private set; }

		/// <summary>
		/// アセットパス:戦士モデル
		/// </summary>
		public static string assetPathFighterFigureDir { get; private set; }

		/// <summary>
		/// アセットパス:敵モデル
		/// </summary>
		public static string assetPathEnemyFigureDir { get; private set; }

		/// <summary>
		/// アセットパス:アトラス(リソース)
		/// </summary>
		public static string assetPathStagesDir { get; private set; }

		/// <summary>
		/// アセットパス:弾丸
		/// </summary>
		public static string assetPathBulletDir { get; private set; }

		/// <summary>
		/// アセットパス:ビーム
		/// </summary>
		public static string assetPathBeamDir { get; private set; }

		/// <summary>
		/// アセットパス:砕け落ちる足場
		/// </summary>
		public static string assetPathCrashItemDir { get; private set; }
		
		/// <summary>
		/// アセットパス:エフェクト
		/// </summary>
		public static string assetPathEffectDir { get; private set; }

		/// <summary>
		/// アセットパス:制限時間追加アイテム
		/// </summary>
		public static string assetPathExtendTimeItemDir { get; private set; }

		/// <summary>
		/// ガチャシーンのパス
		/// </summary>
		public static string assetPathGachaScene { get; private set; }

		/// <summary>
		/// ガチャ結果シーンのパス
		/// </summary>
		public static string assetPathGachaResultScene { get; private set; }

		/// <summary>
		/// アセットパス：SE
		/// </summary>
		public static string assetPathSEDir { get; private set; }

		/// <summary>
		/// アセットパス：BGM
		/// </summary>
		public static string assetPathBGMDir { get; private set; }

		/// <summary>
		/// 近傍探索を遅らせる量
		/// </summary>
		public static float neighborhoodSearchCost { get; private set; }

		/// <summary>
		/// 近傍探索を遅らせる量(ボスの場合)
		/// </summary>
		public static float neighborhoodSearchCostBoss { get; private set; }

		/// <summary>
		/// 油波入力の円の半径
		/// </summary>
		public static float yubaInputCircleRadius { get; private set; }

		/// <summary>
		/// ウルを当てる時にカーソルをウルに当てるかどうか
		/// </summary>
		public static bool yubaInputUruCatchCursorFlg { get; private set; }

		public static void Initialize(Prirerex.AssetHolder holder)
		{
			dataMap = new Dictionary<string, string>();
			List<Row> table = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
			foreach (Row row in table)
			{
				// When a name repeats, the later row's value overwrites the earlier one.
				dataMap[row.name] = row.value;
			}
			// The typed properties are filled only after the whole map is built, because each
			// getter reads from it.
			deathWindDamageInterval = GetFloat("deathWindDamageInterval");
			specialUruPoint = GetInt("specialUruPoint");
			skullTowerDamagePerSkull = GetInt("skullTowerDamagePerSkull");
			assetPathFighterFigureDir = GetString("assetPathFighterFigureDir");
			assetPathEnemyFigureDir = GetString("assetPathEnemyFigureDir");
			assetPathStagesDir = GetString("assetPathStagesDir");
			assetPathBulletDir = GetString("assetPathBulletDir");
			assetPathBeamDir = GetString("assetPathBeamDir");
			assetPathCrashItemDir = GetString("assetPathCrashItemDir");
			assetPathEffectDir = GetString("assetPathEffectDir");
			assetPathExtendTimeItemDir = GetString("assetPathExtendTimeItemDir");
			assetPathGachaScene = GetString("assetPathGachaScene");
			assetPathGachaResultScene = GetString("assetPathGachaResultScene");
			assetPathSEDir = GetString("assetPathSEDir");
			assetPathBGMDir = GetString("assetPathBGMDir");
			maximumDeltaTime = GetFloat("maximumDeltaTime");
			fixedDeltaTime = GetFloat("fixedDeltaTime");
			neighborhoodSearchCost = GetFloat("neighborhoodSearchCost");
			neighborhoodSearchCostBoss = GetFloat("neighborhoodSearchCostBoss");
			yubaInputCircleRadius = GetFloat("yubaInputCircleRadius");
			// Any nonzero integer means true: 0 gives false, while 1 or 2 give true.
			yubaInputUruCatchCursorFlg = GetInt("yubaInputUruCatchCursorFlg") == 0 ? false : true;
		}

		private static int GetInt(string name)
		{
			// The assertion reports a missing key by name; the lookup that follows relies on the
			// key being present.
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return DefCSVUtil.StringToInt(dataMap[name]);
		}

		private static float GetFloat(string name)
		{
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return DefCSVUtil.StringToFloat(dataMap[name]);
		}

		/// <summary>
		/// Returns the raw text with no conversion.
		/// </summary>
		private static string GetString(string name)
		{
			Prirerex.Log.Assert(dataMap.ContainsKey(name), "name:{0}は存在しない", name);
			return dataMap[name];
		}

		/// <summary>
		/// 保存先のファイルパス
		/// </summary>
		private const string Path = "/Archive/Table/ActionPart/action_setting.csv";
	}
}
