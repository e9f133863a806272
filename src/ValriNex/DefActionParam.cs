using System.Collections.Generic;

namespace ValriNex
{
	/// <summary>
	/// action_param.csvを操作するクラス
	/// </summary>
	public static class DefActionParam
	{
		public class Row
		{
			public string actionParamID;
			/// <summary>
			/// 地面での加速度
			/// </summary>
			public float acceleration;
			/// <summary>
			/// 空中での加速度
			/// </summary>
			public float airAcceleration;
			/// <summary>
			/// 最高速度
			/// </summary>
			public float maxSpeed;
			/// <summary>
			/// ジャンプ時初速度X
			/// </summary>
			public float maxJumpVelocityX;
			/// <summary>
			/// 最高到達高さ
			/// </summary>
			public float maxJumpHeight;
			/// <summary>
			/// 地上で止まる時の感じ
			/// </summary>
			public float groundDrag;
			/// <summary>
			/// 水中で止まる時の感じ
			/// </summary>
			public float waterDrag;
			/// <summary>
			/// 水中下降重力
			/// </summary>
			public float waterGravityScale1;
			/// <summary>
			/// 水中浮上重力
			/// </summary>
			public float waterGravityScale2;
			/// <summary>
			/// 水中ジャンプ時初速度X
			/// </summary>
			public float waterMaxJumpVelocityX;
			/// <summary>
			/// 水中最高ジャンプ時の高さ
			/// </summary>
			public float waterMaxJumpHeight;
			/// <summary>
			/// 水中加速度
			/// </summary>
			public float waterAcceleration;
			/// <summary>
			/// 水中最高速度
			/// </summary>
			public float waterMaxSpeed;
			/// <summary>
			/// AIの攻撃射程
			/// </summary>
			public float aiAttackDistanceMax;
			/// <summary>
			/// AIの攻撃最小射程
			/// </summary>
			public float aiAttackDistanceMin;
			/// <summary>
			/// 相手の注視距離
			/// </summary>
			public float aiTargettingDistance;
			/// <summary>
			/// 壁蹴りできる技術度(0で無効)
			/// </summary>
			public int climbUpTechnic;
			/// <summary>
			/// 攻撃対象との距離接近度
			/// </summary>
			public float aiAttackSpace;
			/// <summary>
			/// AIの攻撃間隔
			/// </summary>
			public float aiAttackIntervalSec;
			/// <summary>
			/// ウルになる対象を取得する半径
			/// </summary>
			public float uruGetRadius;
			/// <summary>
			/// ぶら下がれるか
			/// </summary>
			public bool hangEnable;
			/// <summary>
			/// 攻撃のヒットエフェクト
			/// </summary>
			public string hitEffectID;
			/// <summary>
			/// クリティカル発生時の攻撃のヒットエフェクト
			/// </summary>
			public string criticalHitEffectID;
			/// <summary>
			/// 泳げるか?
			/// </summary>
			public bool swim;
			/// <summary>
			/// 後ろを向くことができるか?
			/// </summary>
			public bool moveBackwardEnable;
			/// <summary>
			/// 攻撃の仕方
			/// </summary>
			public AttackType attackType;
			/// <summary>
			/// 怯み動作にかかる時間
			/// </summary>
			public float damageWait;
			/// <summary>
			/// 攻撃硬直にかかる時間
			/// </summary>
			public float attackWait;
			/// <summary>
			/// 跪伏の移動速度が変わるか？
			/// </summary>
			public bool kneelingEnable;

			/// <summary>
			/// ランアニメーションの再生速度
			/// </summary>
			public float runAnimationSpeed;
			/// <summary>
			/// 壁蹴りのアニメーション再生スピード
			/// </summary>
			public float climbUpAnimationSpeed;
		}

		/// <summary>
		/// アニメーションパラメータマスター
		/// </summary>
		public static List<Row> masterTable { get; private set; }
		private static Dictionary<string, Row> masterMap;

		public static void Initialize(Prirerex.AssetHolder holder)
		{
			masterMap = new Dictionary<string, Row>();
			masterTable = DefCSVUtil.ToObject<Row>(holder.GetString(Path), Path);
			foreach (Row row in masterTable)
			{
				// If ids repeat, the later row overwrites the earlier one in the map, while
				// masterTable keeps both rows.
				masterMap[row.actionParamID] = row;
			}
		}

		/// <summary>
		/// This returns null with a warning when the id is unknown. A null id trips the assert.
		/// </summary>
		public static Row ByActionParamID(string action_param_id)
		{
			Prirerex.Log.Assert(action_param_id != null);
			if (! masterMap.ContainsKey(action_param_id))
			{
				Prirerex.Log.Warning("パラメータ情報を取得できない action_param_id:{0}", action_param_id);
				return null;
			}
			return masterMap[action_param_id];
		}

		/// <summary>
		/// 保存先のファイルパス
		/// </summary>
		private const string Path = "/Archive/Table/ActionPart/action_param.csv";
	}
}
