/*
 * Holds what is needed to launch a projectile: an ID, a launch speed, a gravity scale and the
 * attack data applied on hit.
 */
using UnityEngine;

namespace ValriNex {
/// <summary>
/// WordManager上に弾丸を飛ばすための情報
/// </summary>
public class BulletInfo {
	public BulletInfo() {
	}

	/// <summary>
	/// attackInfo ends up as the source's reference on both branches, so copies share one
	/// AttackInfo.
	/// </summary>
	public BulletInfo( BulletInfo info ) {
		bulletID = info.bulletID;
		velocity = info.velocity;
		gravityScale = info.gravityScale;
		if( info.attackInfo != null ) {
			attackInfo = info.attackInfo;
		} else {
			attackInfo = null;
		}
	}

	/// <summary>
	/// 実験時に配置したオブジェクトの名前
	/// </summary>
	public string bulletID { get; set; }

	/// <summary>
	/// Projectile必須:飛ばす速度
	/// </summary>
	public float velocity { get; set; }

	/// <summary>
	/// Projectile必須:重力
	/// </summary>
	public float gravityScale { get; set; }

	/// <summary>
	/// 飛ばして当たった時のダメージ情報
	/// </summary>
	public AttackInfo attackInfo { get; set; }

	public override string ToString() {
		return string.Format( "[beamID:{0}", bulletID );
	}
}}
