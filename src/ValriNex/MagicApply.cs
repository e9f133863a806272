/*
 * Runs one fighter's magic against a single enemy. StartMagic saves an attack snapshot, adds the
 * magic to the field list, subscribes to logic events and starts a repeat timer that requests
 * hits. The magic stops through EndMagic when the fighter is removed or finishes dying, takes
 * damage, or loses its target enemy. StartMagic and EndMagic must pair up, since EndMagic is what
 * unsubscribes the handlers and removes the magic from the list.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	public class MagicApply
	{
		public MagicApply( FighterInfo fighter )
		{
			repeatTimer = new LogicRepeatTimer();
			fighterInfo = fighter;
			magicInfo   = fighterInfo.magicInfo;
		}
		
		public void StartMagic( EnemyInfo target )
		{
			Prirerex.Log.Assert( magicInfo.isActive == false, "すでに魔法実行中" );
			enemyInfo = target;
			magicInfo.isActive = true;

			// 情報を退避しておく
			magicInfo.attackInfo = new AttackInfo();
			magicInfo.attackInfo.DetectFighterAttackInfo( fighterInfo );
			Logic.status.magicks.Add( magicInfo );
			
			Logic.logicEvent.onFighterRemoved   += OnFighterDeadEndOrRemoved; // 自身のやられの死亡かアイテムで削除漏れをケア
			Logic.logicEvent.onFighterDeadEnd   += OnFighterDeadEndOrRemoved; // 自身のやられの死亡
			Logic.logicEvent.onDamage           += OnDamage;                  // ダメージ
			Logic.logicEvent.onEnemyRemoved     += OnEnemyRemoved;            // 敵削除

			// Every AttackInterval (0.1 s) OnAttack requests a magic hit on the target and passes
			// the interval along.
			repeatTimer.Start( AttackInterval, OnAttack );
			
			Logic.logicEvent.InvokeMagicStarted( fighterInfo, magicInfo );
		}
		
		public void EndMagic()
		{
			// Returns early when no target is set or the magic is inactive, so a second call from
			// another handler does nothing.
			if( enemyInfo == null || magicInfo.isActive == false ) return;
			repeatTimer.Clear();
			magicInfo.isActive = false;
			Logic.logicEvent.onFighterRemoved   -= OnFighterDeadEndOrRemoved;
			Logic.logicEvent.onFighterDeadEnd   -= OnFighterDeadEndOrRemoved;
			Logic.logicEvent.onEnemyRemoved     -= OnEnemyRemoved;
			Logic.logicEvent.onDamage           -= OnDamage;
			Logic.status.magicks.Remove( magicInfo );
			Logic.logicEvent.InvokeMagicEnded( fighterInfo, magicInfo );
			enemyInfo = null;
		}
		
		// 撃破された
		void OnFighterDeadEndOrRemoved( FighterInfo fighter )
		{
			if( fighter != fighterInfo ) return;
			EndMagic();
		}

		// ダメージ
		void OnDamage( Damage damage )
		{
			// Only damage whose fighterInfo is this fighter interrupts the magic.
			if( damage.fighterInfo != fighterInfo ) return;
			EndMagic();
		}
		
		// 敵削除
		void OnEnemyRemoved( EnemyInfo enemy )
		{
			if( enemy != enemyInfo ) return;
			EndMagic();
		}
		
		// 攻撃タイミング実行
		void OnAttack( int serial )
		{
			Logic.request.HitMagicAttackToEnemy( magicInfo, enemyInfo, AttackInterval );
		}

		// ゲーム状態か
		bool IsGameStatus()
		{
			if( Logic.status.gameStatus == GameStatus.Game ) return true;
			Prirerex.Log.Warning( "Game状態ではない。{0}", Logic.status.gameStatus );
			return false;
		}
		
		const float AttackInterval = 0.1f; // 攻撃間隔
		FighterInfo fighterInfo;   // 戦魔ファイター情報
		EnemyInfo enemyInfo;       // 対象の敵
		MagicInfo magicInfo;       // 戦魔情報
		LogicRepeatTimer repeatTimer;
	}
}
