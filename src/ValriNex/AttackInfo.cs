/*
 * Builds the damage data for one attack from a fighter, an enemy, an enemy beam or a crash item,
 * then records which figures it has hit. A Detect method fills the fields. IsAttackableFigure and
 * SetHitFigure are used per target, and ResetHitCharacter clears the hit record. NextHit and
 * hitEffect step through the effect list of a multi-hit attack.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex {
public class AttackInfo {

	public AttackInfo() {
		hitEffects = new string[0];
		waitTimer = new LogicWaitTimer();
		damagedFigureInfoList = new List<FigureInfo>();
	}

	/// <summary>
	/// hitEffects, bulletInfo and attackFigureInfo are shared with the source by reference. The
	/// damaged-figure list is copied into a new list, a fresh timer is made, and
	/// totalHitHPForTrample starts at 0 in the copy.
	/// </summary>
	public AttackInfo( AttackInfo info ) {
		isTrample = info.isTrample;
		hitOnce = info.hitOnce;
		isCritical = info.isCritical;
		attack = info.attack;
		attackRateLot = info.attackRateLot;
		maxAttackRate = info.maxAttackRate;
		hitEffects = info.hitEffects;
		criticalHitEffectID = info.criticalHitEffectID;
		hitEffectIndex = info.hitEffectIndex;
		crash = info.crash;
		attackCount = info.attackCount;
		attackFigureInfo = info.attackFigureInfo;
		splashBackEffect = info.splashBackEffect;
		bulletInfo = info.bulletInfo;
		fighterAttack = info.fighterAttack;
		barrierBreakEffect = info.barrierBreakEffect;
		waitTimer = new LogicWaitTimer();
		damagedFigureInfoList = new List<FigureInfo>( info.damagedFigureInfoList );
	}

	public void DetectFighterAttackInfo( FighterInfo fighter ) {
		fighterAttack = true;
		// Random.value lies in [0, 1], so a criticalRate of 0.2 gives a critical about one time in
		// five.
		isCritical = Random.value <= fighter.criticalRate;
		attackFigureInfo = fighter;
		maxAttackRate = fighter.maxAttackRate;
		// This has to be drawn before CalcAttackCount below, which reads it.
		attackRateLot = Random.value;
		bulletInfo = fighter.bulletInfo;
		crash = fighter.crash;
		attackCount = CalcAttackCount( fighter.level );
		hitEffects = fighter.hitEffects;
		hitEffectIndex = 0;
		barrierBreakEffect = fighter.barrierBreakEffect;
		splashBackEffect = fighter.splashBackEffect;
		if( isCritical ) {
			// Critical damage is 1.5 times the base, truncated: an attack of 7 gives 10.
			attack = (int)( fighter.attack * 1.5f );
			criticalHitEffectID = fighter.criticalHitEffectID;
		} else {
			attack = fighter.attack;
		}
		isTrample = fighter.actionParamInfo.attackType != AttackType.Magic;
	}

	public void DetectEnemyAttackInfo( EnemyInfo enemy ) {
		attackFigureInfo = enemy;
		maxAttackRate = enemy.maxAttackRate;
		attackRateLot = Random.value;
		isCritical = false;
		attack = enemy.attack;
		hitEffects = new string[]{ enemy.hitEffectID };
		hitEffectIndex = 0;
		bulletInfo = enemy.bulletInfo;
		// Boss attacks neither trample nor repeat on a figure. Every other enemy attack tramples
		// and may hit the same figure again.
		isTrample = enemy.actionParamInfo.attackType != AttackType.EnemyBoss;
		hitOnce = enemy.actionParamInfo.attackType == AttackType.EnemyBoss;
		// 一定確率で銃が空砲になる
		if( enemy.actionParamInfo.attackType == AttackType.EnemyGun ) {
			if( ActionUtil.RandomRangeInt( 0, 2 ) != 0 ) {
				attack = 0;
			}
		}
	}

	public void DetectEnemyBeamAttackInfo( EnemyInfo enemy ) {
		isCritical = false;
		attackFigureInfo = enemy;
		maxAttackRate = enemy.maxAttackRate;
		attackRateLot = Random.value;
		attack = enemy.beamInfo.beamAttack;
		hitEffects = new string[]{ enemy.hitEffectID };
		hitEffectIndex = 0;
		bulletInfo = enemy.bulletInfo;
		isTrample = false;
		hitOnce = true;
	}

	/// <summary>
	/// Only attack, and hitEffects when an effect ID is given, are replaced here. Every other field
	/// keeps what the constructor or an earlier Detect call left.
	/// </summary>
	public void DetectCrashItemAttackInfo( CrashItemInfo crashiteminfo ) {
		attack = crashiteminfo.attack;
		if( !string.IsNullOrEmpty( crashiteminfo.hitEffectID ) ) {
			hitEffects = new string[]{ crashiteminfo.hitEffectID };
		}
	}

	// プロパティ ------------------------------
	public bool isCritical { get; private set; }
	public int attack { get; private set; }
	public int crash { get; private set; }	// 踏みつけ攻撃の危険度

	public int totalHitHPForTrample { get; private set; }
	/// <summary>
	/// With hitOnce off every figure is attackable. With it on, a figure recorded by SetHitFigure
	/// is refused until ResetHitCharacter.
	/// </summary>
	public bool IsAttackableFigure( FigureInfo figure ) {
		if( hitOnce ) {
			return !damagedFigureInfoList.Contains( figure );
		}
		return true;
	}

	public void SetHitFigure( int hithp, FigureInfo figure ) {
		if( isTrample ) {
			totalHitHPForTrample += hithp;
		}

		if( hitOnce ) {
			damagedFigureInfoList.Add( figure );
		}
	}

	public void ResetHitCharacter() {
		totalHitHPForTrample = 0;
		damagedFigureInfoList.Clear();
	}

	public string hitEffect {
		get {
			if( isCritical ) { return criticalHitEffectID; }
			if( hitEffects.Length <= hitEffectIndex ) {
				return string.Empty;
			}
			return hitEffects[hitEffectIndex];
		}
	}

	public string barrierBreakEffect { get; private set; }

	public string splashBackEffect { get; set; }

	public BulletInfo bulletInfo { get; private set; }

	public int attackCount { get; private set; }

	public bool fighterAttack { get; private set; }

	public FigureInfo attackFigureInfo { get; private set; }

	/// <summary>
	/// Picks 1, 2 or 3 hits by weighted chance. The level is scaled to f = level / 100, three
	/// weights come from Slope.Triangle with 0.1 added to each, and attackRateLot times their total
	/// is compared with the running sums. With weights 0.5, 0.3 and 0.2 and attackRateLot 0.6, r =
	/// 0.6 is past 0.5 but under 0.8, which gives 2.
	/// </summary>
	public int CalcAttackCount( int level ) {
		float f = level / 100.0f;

		float c1 = Slope.Triangle( f, -1, 0, 1 ) + 0.1f;
		float c2 = Slope.Triangle( f, -0.5f, 0.5f, 1.5f ) + 0.1f;
		float c3 = Slope.Triangle( f, 0, 1, 2 ) + 0.1f;
		float total = c1 + c2 + c3;
		float r = attackRateLot * total;
		if( r < c1 ) {
			return 1;
		}
		if( r < c1+c2 ) {
			return 2;
		}
		return 3;
	}

	/// <summary>
	/// Clears the timer and starts a 0.01 s wait whose callback advances the effect index. The
	/// index stops at the last entry, so hitEffect keeps returning that entry.
	/// </summary>
	public void NextHit() {
		waitTimer.Clear();
		waitTimer.Start( 0.01f, _n => {
			if( hitEffectIndex < hitEffects.Length - 1 ) {
				++hitEffectIndex;
			}
		});
	}

	LogicWaitTimer waitTimer;
	float attackRateLot;
	float maxAttackRate;
	string[] hitEffects;
	string criticalHitEffectID;
	int hitEffectIndex;
	List<FigureInfo> damagedFigureInfoList;
	bool isTrample;
	bool hitOnce;
}}
