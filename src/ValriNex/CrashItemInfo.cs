using UnityEngine;

namespace ValriNex {
/// <summary>
/// 壊すべきアイテム(草むら、箱)
/// </summary>
public class CrashItemInfo {
	/// <summary>
	/// The counter starts at 20000, apart from the enemy and fighter ranges. It is static and not
	/// locked, so it only holds up on a single thread.
	/// </summary>
	private static int nextSerial = 20000;

	public CrashItemInfo() {
		serial = nextSerial++;
		crashItemID = string.Empty;
		prefabName = string.Empty;
		hitEffectID = string.Empty;
		skullInfo = new SkullInfo();
	}

	public CrashItemInfo( CrashItemInfo info ) {
		// A copy keeps the source serial, so the copy and the original compare as the same item.
		serial = info.serial;
		name = info.name;
		crashItemID = info.crashItemID;
		prefabName = info.prefabName;
		maxHP = info.maxHP;
		hp = info.hp;
		// skullInfo gets its own copy, while attackInfo stays shared with the source.
		skullInfo = new SkullInfo( info.skullInfo );
		lastSpawnCount = info.lastSpawnCount;
		timeLimit = info.timeLimit;
		attack = info.attack;
		defense = info.defense;
		hitEffectID = info.hitEffectID;
		if( info.attackInfo != null ) {
			attackInfo = info.attackInfo;
		} else {
			attackInfo = null;
		}
	}

	public int serial { get; private set; }
	public string name { get; set; }
	public string crashItemID { get; set; }
	public string prefabName { get; set; }
	public int maxHP { get; set; }
	public int hp { get; set; }
	public int defense { get; set; }
	public int attack { get; set; }

	public SkullInfo skullInfo { get; set; }
	public int lastSpawnCount { get; set; }
	public float timeLimit { get; set; }
	public bool isAlive { get { return hp > 0; } }

	/// <summary>
	/// 攻撃されたらどのような判定をされるか
	/// </summary>
	public AttackInfo attackInfo { get; set; }

	/// <summary>
	/// 攻撃されたらどのようなエフェクトが出るか
	/// </summary>
	public string hitEffectID { get; set; }


	public override string ToString() {
		return string.Format(
			"[serial:{0} crashItemID:{1} prefabName:{2} maxHP:{3} hp:{4}]",
			serial, crashItemID, prefabName, maxHP, hp );
	}
}

}
