using UnityEngine;
using Prirerex;

namespace ValriNex {
/// <summary>
/// フィールド上の敵キャラのデータ.
/// </summary>
public class EnemyInfo : FigureInfo {
	/// <summary>
	/// Enemy serials start at 30000, apart from crash items and fighters.
	/// </summary>
	private static int nextSerial = 30000;	// 敵キャラのIDのカウンタ

	public EnemyInfo() {
		serial = nextSerial++;
		enemyID = string.Empty;
		// Kept non-null by default so callers can read beamInfo.beamAttack without a null check.
		beamInfo = new BeamInfo();	// NGだったら nullに (nullにするとコピーが必要)
		hitEffectID = "(empty)";
		enemyResourceInfo = new EnemyResourceInfo();
		skullInfo = new SkullInfo();
	}

	public EnemyInfo( EnemyInfo enemy ) : base( enemy ) {
		hitEffectID = enemy.hitEffectID;
		// Copies keep the source serial; call ResetSerial when the copy needs an identity of its
		// own.
		serial = enemy.serial;
		enemyID = enemy.enemyID;
		// Unlike the default constructor, a copy of an enemy with a null beam keeps beamInfo null.
		beamInfo = enemy.beamInfo != null ? new BeamInfo( enemy.beamInfo ) : null;
		enemyLevel = enemy.enemyLevel;
		touchUruCountMax = enemy.touchUruCountMax;
		candidatePrayerInfo = enemy.candidatePrayerInfo != null ? new PrayerInfo( enemy.candidatePrayerInfo ) : null;
		enemyResourceInfo = new EnemyResourceInfo( enemy.enemyResourceInfo );
		skullInfo = new SkullInfo( enemy.skullInfo );
	}

	// プロパティ ------------------------------

	/// <summary>
	/// IDのためのシリアル.
	/// </summary>
	public int serial { get; private set; }

	/// <summary>
	/// 敵キャラの種類ID
	/// </summary>
	public string enemyID { get; set; }

	/// <summary>
	/// 敵キャラの種類レベル
	/// </summary>
	public int enemyLevel { get; set; }

	/// <summary>
	/// 候補祈り
	/// </summary>
	public PrayerInfo candidatePrayerInfo { get; set; }

	/// <summary>
	/// 被弾時のエフェクト
	/// </summary>
	public string hitEffectID { get; set; }
	/// <summary>
	/// 苦手なドクロ
	/// </summary>
	public SkullInfo skullInfo { get; set; }
	/// <summary>
	/// 敵キャラのリソースを読み込むための情報
	/// </summary>
	public EnemyResourceInfo enemyResourceInfo { get; set; }
	/// <summary>
	/// 壊すまで必要な回数.
	/// </summary>
	public int touchUruCountMax { get; set; }
	/// <summary>
	/// ビーム攻撃情報
	/// </summary>
	public BeamInfo beamInfo { get; set; }

	/// <summary>
	/// Gives this enemy a new serial, for example after copying.
	/// </summary>
	public void ResetSerial() {
		serial = nextSerial++;
	}

	public override string ToString() {
		return string.Format(
			"[enemyID:{0} name:{1} hp:{2} maxHP:{3} serial:{4} attack:{5}",
			enemyID, name, hp, maxHP, serial, attack );
	}
}}
