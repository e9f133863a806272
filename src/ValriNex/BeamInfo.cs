using UnityEngine;

namespace ValriNex {
/// <summary>
/// Beam settings for an enemy. The copy constructor shares attackInfo instead of copying it.
/// </summary>
public class BeamInfo {
	public BeamInfo() {
		flushInterval = 0;
		beamID = string.Empty;
		prefabName = string.Empty;
		stickyTransformName = string.Empty;
		beamWaitEffect = string.Empty;
	}

	public BeamInfo( BeamInfo info ) {
		beamID = info.beamID;
		isActive = info.isActive;
		prefabName = info.prefabName;
		stickyTransformName = info.stickyTransformName;
		beamWaitEffect = info.beamWaitEffect;
		flushInterval = info.flushInterval;
		beamReflectEffect = info.beamReflectEffect;
		beamHitEffect = info.beamHitEffect;
		beamAttack = info.beamAttack;
		// Both branches assign the same reference, so this amounts to sharing the source
		// attackInfo.
		if( info.attackInfo != null ) {
			attackInfo = info.attackInfo;
		} else {
			attackInfo = null;
		}
	}

	/// <summary>
	/// 敵キャラごとに割り振ったビームID
	/// （エネミーID + 識別子）
	/// </summary>
	public string beamID { get; set; }

	/// <summary>
	/// プレハブ名
	/// </summary>
	public string prefabName { get; set; }

	/// <summary>
	/// アタッチ先の名前
	/// </summary>
	public string stickyTransformName { get; set; }

	/// <summary>
	/// 攻撃に使用する情報
	/// </summary>
	public AttackInfo attackInfo { get; set; }

	/// <summary>
	/// チャージ(発射＋待機)のエフェクト
	/// </summary>
	public string beamWaitEffect { get; set; }

	/// <summary>
	/// フラッシュ間隔
	/// </summary>
	public float flushInterval { get; set; }

	/// <summary>
	/// 発射されているか
	/// </summary>
	public bool isActive { get; set; }

	/// <summary>
	/// 衝突エフェクト
	/// </summary>
	public string beamHitEffect { get; set; }
	/// <summary>
	/// 反射エフェクト
	/// </summary>
	public string beamReflectEffect { get; set; }

	/// <summary>
	/// ビーム攻撃力
	/// </summary>
	public int beamAttack { get; set; }

	public override string ToString() {
		// The opening bracket is never closed in this output.
		return string.Format( "[beamID:{0}", beamID );
	}
}}
