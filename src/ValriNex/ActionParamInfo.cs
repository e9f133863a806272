using UnityEngine;
using Prirerex;

namespace ValriNex {
/// <summary>
/// キャラの能力値
/// </summary>
public class ActionParamInfo {
	/// <summary>
	/// Backing field that holds climbUpTechnic clamped to the 0–100 range.
	/// </summary>
	private int mClimbUpTechnic;

	public ActionParamInfo() {
	}

	public ActionParamInfo( ActionParamInfo info ) {
		// The copy runs from the source into the new object, so the work* values are not copied
		// and start at zero.
		info.CopyTo( this );
	}

	/// <summary>
	/// Copies only the configured values; the work* runtime state stays as the target had it.
	/// </summary>
	public void CopyTo( ActionParamInfo info ) {
		info.actionParamID = actionParamID;
		info.acceleration = acceleration;
		info.airAcceleration = airAcceleration;
		info.groundDrag = groundDrag;
		info.swim = swim;
		info.waterDrag = waterDrag;
		info.waterGravityScale1 = waterGravityScale1;
		info.waterGravityScale2 = waterGravityScale2;
		info.waterAcceleration = waterAcceleration;
		info.aiAttackDistanceMax = aiAttackDistanceMax;
		info.aiAttackDistanceMin = aiAttackDistanceMin;
		info.aiAttackSpace = aiAttackSpace;
		info.aiTargettingDistance = aiTargettingDistance;
		info.hangEnable = hangEnable;
		info.climbUpTechnic  = climbUpTechnic;
		info.moveBackwardEnable = moveBackwardEnable;
		info.attackType = attackType;
		info.damageWait = damageWait;
		info.attackWait = attackWait;
		info.climbUpTechnic = climbUpTechnic;
		info.climbUpAnimationSpeed = climbUpAnimationSpeed;
		info.uruGetRadius = uruGetRadius;
		info.maxSpeed = maxSpeed;
		info.runAnimationSpeed = runAnimationSpeed;
		info.maxJumpVelocityX = maxJumpVelocityX;
		info.maxJumpHeight = maxJumpHeight;
		info.waterMaxJumpVelocityX = waterMaxJumpVelocityX;
		info.waterMaxJumpHeight = waterMaxJumpHeight;
		info.waterMaxSpeed = waterMaxSpeed;
		info.kneelingEnable = kneelingEnable;
		info.aiAttackIntervalSec = aiAttackIntervalSec;
		info.hangJumpCount = hangJumpCount;
	}

	public string actionParamID { get; set; }

	/// <summary>
	/// 歩行加速度
	/// </summary>
	public float acceleration { get; set; }

	/// <summary>
	/// 空中加速度
	/// </summary>
	public float airAcceleration { get; set; }

	/// <summary>
	/// 地上の摩擦
	/// </summary>
	public float groundDrag { get; set; }

	/// <summary>
	/// 水中スイムか
	/// </summary>
	public bool swim { get; set; }

	/// <summary>
	/// 水中の摩擦
	/// </summary>
	public float waterDrag { get; set; }

	/// <summary>
	/// 水中 = 重力 - (1-水中重力)
	/// </summary>
	public float waterGravityScale1 { get; set; }

	/// <summary>
	/// 水中 = 重力 * 水中重力乗算
	/// </summary>
	public float waterGravityScale2 { get; set; }

	/// <summary>
	/// 水中移動加速度
	/// </summary>
	public float waterAcceleration { get; set; }

	/// <summary>
	/// AI:攻撃を開始する相手との距離(Max)
	/// </summary>
	public float aiAttackDistanceMax { get; set; }

	/// <summary>
	/// AI:攻撃を開始する相手との距離(Min)
	/// </summary>
	public float aiAttackDistanceMin { get; set; }

	/// <summary>
	/// AI:攻撃を開始してから続けて攻撃するまでの距離
	/// </summary>
	public float aiAttackSpace { get; set; }

	/// <summary>
	/// AI:敵を捉える距離
	/// </summary>
	public float aiTargettingDistance { get; set; }

	/// <summary>
	/// 無限ジャンプ
	/// </summary>
	public bool hangEnable { get; set; }

	/// <summary>
	/// 登坂テクニック(0-100)
	/// </summary>
	public int climbUpTechnic {
		// Out-of-range values are clamped rather than rejected: 150 is stored as 100 and -5 as 0,
		// which turns climbUpEnable off.
		set { mClimbUpTechnic = Util.Clamp( value, 0, 100 ); }
		get { return mClimbUpTechnic; }
	}

	/// <summary>
	/// 登坂アニメの速さ
	/// </summary>
	public float climbUpAnimationSpeed { get; set; }

	/// <summary>
	/// 飛べる高さ
	/// </summary>
	public float initialMaxJumpVelocityY { get { return ActionUtil.MaxHeightToVelocityY( maxJumpHeight ); } }

	/// <summary>
	/// 宝箱回収半径
	/// </summary>
	public float uruGetRadius { get; set; }

	/// <summary>
	/// 後退できる
	/// </summary>
	public bool moveBackwardEnable { get; set; }

	/// <summary>
	/// 地上最大速さ
	/// </summary>
	public float maxSpeed { get; set; }

	/// <summary>
	/// 走行時のアニメ倍率
	/// </summary>
	public float runAnimationSpeed { get; set; }

	/// <summary>
	/// ジャンプ時の水平最大速度
	/// </summary>
	public float maxJumpVelocityX { get; set; }

	/// <summary>
	/// ジャンプ時の垂直最大速度
	/// </summary>
	public float maxJumpVelocityY { get { return ActionUtil.MaxHeightToVelocityY( maxJumpHeight ); } }

	/// <summary>
	/// ジャンプ時の最大の高さ
	/// </summary>
	public float maxJumpHeight { get; set; }

	/// <summary>
	/// ジャンプの水平垂直最大速度
	/// </summary>
	public Vector2 maxJumpVelocity { get { return new Vector2( maxJumpVelocityX, maxJumpVelocityY ); } }

	/// <summary>
	/// 水中ジャンプ時の垂直最大速度
	/// </summary>
	public float waterMaxJumpVelocityY { get { return ActionUtil.MaxHeightToVelocityY( waterMaxJumpHeight ); } }

	/// <summary>
	/// 水中ジャンプ時の水平最大速度
	/// </summary>
	public float waterMaxJumpVelocityX { get; set; }

	/// <summary>
	/// 水中ジャンプの水平垂直最大速度
	/// </summary>
	public Vector2 waterMaxJumpVelocity { get { return new Vector2( waterMaxJumpVelocityX, waterMaxJumpVelocityY ); } }

	/// <summary>
	/// 水中ジャンプ最大時の高さ
	/// </summary>
	public float waterMaxJumpHeight { get; set; }

	/// <summary>
	/// 水中ジャンプ時の最大速度
	/// </summary>
	public float waterMaxSpeed { get; set; }

	/// <summary>
	/// 登坂可能か
	/// </summary>
	public bool climbUpEnable { get { return climbUpTechnic > 0; } }

	/// <summary>
	/// 空中ジャンプの回数
	/// </summary>
	public int hangJumpCount { get; set; }

	/// <summary>
	/// 攻撃方法
	/// </summary>
	public AttackType attackType { get; set; }
	/// <summary>
	/// ダメージ受けてから歩けるまでの時間
	/// </summary>
	public float damageWait { get; set; }
	public float attackWait { get; set; }

	/// <summary>
	/// Per-character scratch values for movement control. They are not copied by CopyTo and are
	/// cleared by ResetWork.
	/// </summary>
	public float workVelocitySetPoint { get; set; }
	public float workIntegral { get; set; }
	public float workLastForce { get; set; }
	public void ResetWork() {
		workVelocitySetPoint = 0;
		workIntegral = 0;
		workLastForce = 0;
	}

	/// <summary>
	/// ひざまづく可能か
	/// </summary>
	public bool kneelingEnable { get; set; }
	public float aiAttackIntervalSec{ get; set; }
}}
