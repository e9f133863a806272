/*
 * Turns gameplay requests from the caller into changes on the shared logic state and raises the
 * matching logic events. Ready must run first: it caches the status and event hub from Logic and
 * creates the game data factory, and Clear sets them back to null. Most requests first check
 * through IsGameStatus that the game is in the Game state and return null, false or nothing
 * otherwise. Attacks come in two steps: a Start method stores an attack info on the attacker, and
 * a Hit method later needs it to build a Damage, apply prayer drops and raise the damage event.
 */
using System;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ロジックへ送るリクエストのコントローラです
	/// </summary>
	public class LogicRequest 
	{
		/// <summary>
		/// Taken from Logic.status in Ready. Some methods read Logic.status directly instead, so
		/// both must point at the same status object.
		/// </summary>
		private LogicStatus		status;
		private LogicEvent		logicEvent;
		/// <summary>
		/// Factory for enemy and crash item infos. It is only non-null between Ready and Clear.
		/// </summary>
		private ActionData		gameData;

		/// <summary>
		/// Fields stay null until Ready is called, so any request made before then that touches a
		/// field throws.
		/// </summary>
		public LogicRequest()
		{
			Clear();
		}
		
		/// <summary>
		/// このクラスを使用する準備
		/// </summary>
		public void Ready()
		{
			// Captures the objects Logic holds at this moment. If Logic later replaces them, this
			// instance keeps the old ones until Ready runs again.
			status		= Logic.status;
			logicEvent	= Logic.logicEvent;
			gameData 	= new ActionData();
		}
		
		/// <summary>
		/// このクラスをクリアする
		/// </summary>
		public void Clear()
		{
			status		= null;
			logicEvent	= null;
			gameData 	= null;
		}

		//----------------------------------------------------------------------
		// インタフェイス
		//----------------------------------------------------------------------

		/// <summary>
		/// 残り時間を減らし始める
		/// </summary>
		public void StartRemainTimeCountDown()
		{
			// Raises the event after the status has started counting, so listeners see the running
			// timer. There is no game-state check here.
			status.StartRemainTimeCountDown();
			logicEvent.InvokeStartRemainTimeCountDown();
		}

		/// <summary>
		/// 戦士の攻撃を開始する。攻撃情報を戻り値で返す。呼び出し側で攻撃処理を開始させる。
		/// </summary>
		public AttackInfo StartFighterAttack( FighterInfo fighter )
		{
			// Requests outside the Game state are ignored and return null, and the same pattern
			// runs through most methods below.
			if( ! IsGameStatus() )
			{
				return null;
			}
			
			if( ! fighter.isAlive )
			{
				return null;
			}

			
			AttackInfo attackinfo = new AttackInfo();
			attackinfo.DetectFighterAttackInfo( fighter );
			// Storing the info on the fighter is what lets HitFighterAttackToEnemy and
			// HitFighterAttackToCrashItem get past their null check.
			fighter.attackInfo = attackinfo;

			return attackinfo;
		}

		/// <summary>
		/// 戦士の攻撃を敵にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitFighterAttackToEnemy( FighterInfo fighter, EnemyInfo enemy )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			// Without a prior StartFighterAttack there is nothing to hit with.
			if( fighter.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! enemy.isAlive ) || ( ! fighter.isAlive ) )
			{
				return null;
			}
			
			Damage dmg = new Damage();
			dmg.AttackFighterToEnemy( fighter, enemy );
			// A hit that does no HP damage counts as a miss. It returns null and raises no event.
			if( dmg.hitHP <= 0 )
			{
				return null;
			}

			// Runs before the damage event, so prayer score and the prayer drop event come before
			// listeners see the damage.
			IfNeedDropPrayer( dmg, enemy );

			logicEvent.InvokeDamage( dmg );
			return dmg;
		}

		/// <summary>
		/// 戦士がゴールに入る。上位で戦士のゴール範囲を判定する必要があります。
		/// 現在はゴールに入ってから溺れる事を想定していません。
		/// </summary>
		/// <returns>ゴールに入る事をできたか</returns>
		public bool FighterEnterGoal( FighterInfo fighter )
		{
			if( ! IsGameStatus() )
			{
				return false;
			}

			// Keeps the goal event to once per fighter. A second call for the same fighter returns
			// false.
			if( ( fighter.isEnterGoal ) || ( ! fighter.isAlive ) )
			{
				return false;
			}

			fighter.isEnterGoal = true;
			
			// 戦士がゴールに入った。
			Logic.logicEvent.InvokeOnEnterGoal( fighter );
			
			return true;
		}
		
		/// <summary>
		/// 戦士が水の中に入る。水の状態により戦士を操作する。
		/// </summary>
		public void FighterEnterWater( FighterInfo fighter, bool flg )
		{
			if( ! IsGameStatus() )
			{
				return;
			}

			// Fighters already in the goal or not alive are not passed to the marsh controller.
			// flg is passed through unchanged.
			if( ( fighter.isEnterGoal ) || ( ! fighter.isAlive ) )
			{
				return;
			}
			Logic.GetCtl<MarshCtl>().EnterWater( fighter, flg );
		}

		/// <summary>
		/// 退避を予約する
		/// </summary>
		public void ReserveRetreat()
		{
			if( ! IsGameStatus() )
			{
				return;
			}

			// The reservation is a one-way flag, so only the first call raises the
			// reserved-retreat event.
			if( Logic.status.retreatReserved )
			{
				return;
			}
			Logic.status.retreatReserved = true;

			Logic.logicEvent.InvokeReservedRetreat();
		}

		/// <summary>
		/// 敵の攻撃を開始する。攻撃情報を戻り値で返す。呼び出し側で攻撃処理を開始させる
		/// </summary>
		public AttackInfo StartEnemyAttack( EnemyInfo enemy )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( ! enemy.isAlive )
			{
				return null;
			}

			AttackInfo attackinfo = new AttackInfo();
			attackinfo.DetectEnemyAttackInfo( enemy );
			// Like the fighter case, HitEnemyAttackToFighter needs this stored info.
			enemy.attackInfo = attackinfo;
			
			return attackinfo;
		}

		/// <summary>
		/// 敵の攻撃を戦士にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitEnemyAttackToFighter( EnemyInfo enemy, FighterInfo fighter )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( enemy.attackInfo == null )
			{
				return null;
			}
			
			// A fighter inside the goal cannot be hit. This case is logged along with the dead
			// cases.
			if( ( fighter.isEnterGoal ) || ( ! enemy.isAlive ) || ( ! fighter.isAlive ) )
			{
				Log.Warning( "not alive enemy:{0} enemy_hp:{1} fighter:{2} fighter_hp:{3}", enemy.name, enemy.hp, fighter.name, fighter.hp );
				return null;
			}
			
			Damage dmg = new Damage();
			dmg.AttackEnemyToFighter( enemy, fighter );
			if( dmg.hitHP <= 0 )
			{
				return null;
			}
			
			logicEvent.InvokeDamage( dmg );
			return dmg;
		}
		
		/// <summary>
		/// 敵を追加する。
		/// ロジックイベントを発行します。
		/// </summary>
		/// <returns>この呼び出しで作った敵情報</returns>
		public EnemyInfo AddEnemy( string enemy_id, int level )
		{
			EnemyInfo enemy;
			// Enemies with a prayer drop entry take the next prayer info from the status when they
			// are made.
			if( gameData.IsPrayerDropEnemy( enemy_id ) )
			{
				enemy = gameData.MakePrayerDropEnemyInfo( enemy_id, Logic.status.PullDropPrayerInfo() );
			}
			else
			{
				enemy = gameData.MakeEnemyInfo( enemy_id );
			}

			// The level must be set before ApplyEnemyLevel, which reads it from the info.
			enemy.enemyLevel = level;
			gameData.ApplyEnemyLevel( enemy );
			
			status.enemies.Add( enemy );
			Logic.logicEvent.InvokeEnemyAdded( enemy );
			
			return enemy;
		}
		
		/// <summary>
		/// ボスを(現在セットされている情報から)追加する
		/// </summary>
		/// <returns>この呼び出しで作ったボス情報</returns>
		public EnemyInfo AddBoss()
		{
			// The boss comes from startBossInfo, which must already be set with hp above 0.
			Log.Assert(Logic.status.startBossInfo != null, "ボスが指定されていない");
			Log.Assert(Logic.status.startBossInfo.hp > 0, "ボスのhpが0になっている");
			
			// Builds a new info from the start info rather than reusing it, and registers that new
			// object as the active boss.
			EnemyInfo boss = new EnemyInfo( Logic.status.startBossInfo );
			Logic.status.SetActiveBossInfo(boss);
			
			status.enemies.Add( boss );
			Logic.logicEvent.InvokeEnemyAdded( boss );

			return boss;
		}
		
		/// <summary>
		/// 敵を削除する。
		/// ロジックイベントを発行します。
		/// </summary>
		public void RemoveEnemy( EnemyInfo enemy )
		{
			// The removed event is raised even if the enemy was not in the list.
			status.enemies.Remove( enemy );

			logicEvent.InvokeEnemyRemoved( enemy );
		}
		
		/// <summary>
		/// ウルを追加する。
		/// </summary>
		/// <returns>この呼び出しで作ったウル情報</returns>
		public UruInfo AddUru( MatterType type )
		{
			// Registers the uru without raising any event. Callers usually get the type from
			// EnemySpawnTouchUru.
			UruInfo uru = new UruInfo();
			uru.matterType = type;
			
			status.urus.Add(uru);
			
			return uru;
		}
		
		/// <summary>
		/// ウルをキャッチした。ロジックイベントを発行します。
		/// </summary>
		/// <returns>取れたか</returns>
		public bool CatchUru( FighterInfo fighter, UruInfo uru )
		{
			if( ! IsGameStatus() )
			{
				return false;
			}

			// An uru counts only while it is registered and not yet caught. This stops a double
			// catch and a catch after RemoveUru.
			if( ( uru.catched ) || ( ! status.urus.Contains(uru) ) )
			{
				Log.Warning("キャッチ済みまたはすでに存在しないウル");
				return false;
			}

			// Marks the catch before scoring, so the score and the event both see a caught uru.
			uru.SetCatch( fighter );
			
			// スコア
			status.stageScore.UruCatch(uru);
			
			logicEvent.InvokeUruCatched( fighter, uru );
			
			return true;
		}
		
		/// <summary>
		/// ウルを削除する。登録情報から外すのみ。
		/// </summary>
		public void RemoveUru( UruInfo uru )
		{
			status.urus.Remove( uru );
		}
		
		/// <summary>
		/// 出てきたオブジェクトを追加する。
		/// </summary>
		public CrashItemInfo AddCrashItem( string crashitemid )
		{
			// The crash item's attack info comes from the item itself, so it can hit fighters
			// through HitCrashItemAttackToFighter.
			CrashItemInfo itemInfo = gameData.MakeCrashItemInfo( crashitemid );

			// 攻撃判定
			itemInfo.attackInfo = new AttackInfo();
			itemInfo.attackInfo.DetectCrashItemAttackInfo( itemInfo );

			// 追加
			status.crashItems.Add( itemInfo );
			
			return itemInfo;
		}
		
		/// <summary>
		/// 出てきたオブジェクトを削除する。
		/// </summary>
		public void RemoveCrashItem( CrashItemInfo info )
		{
			status.crashItems.Remove( info );
		}
		
		/// <summary>
		/// 宝キャラをキャッチ
		/// </summary>
		public bool CatchSkull( SkullInfo skull )
		{
			if( ! IsGameStatus() )
			{
				return false;
			}

			// Only the caught flag is checked. A skull that was never registered can still be
			// caught.
			if( skull.catched )
			{
				Log.Warning("キャッチ済みまたはすでに存在しない宝");
				return false;
			}

			skull.SetCatch();

			// スコア
			status.stageScore.AddSkull(skull);

			logicEvent.InvokeSkullCatched( skull );

			return true;
		}
		
		/// <summary>
		/// 戦士の攻撃を出てきたオブジェクトにヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitFighterAttackToCrashItem( FighterInfo fighter, CrashItemInfo item )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( fighter.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! fighter.isAlive ) || ( ! item.isAlive ) )
			{
				Log.Warning( "not alive fighter:{0} fighter_hp:{1} item:{2} itemhp:{3}", fighter.name, fighter.hp, item.name, item.hp );
				return null;
			}
			
			// Crash item hits do not check hitHP, so the damage event is raised even for a
			// zero-damage result.
			Damage dmg = new Damage();
			dmg.AttackFighterToCrashItem( fighter, item );
			
			logicEvent.InvokeDamage( dmg );

			return dmg;
		}
		
		/// <summary>
		/// 出てきたオブジェクトの攻撃を戦士にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitCrashItemAttackToFighter( CrashItemInfo crashitem, FighterInfo fighter )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( crashitem.attackInfo == null )
			{
				return null;
			}
			
			if( (!crashitem.isAlive) || ( ! fighter.isAlive ) )
			{
				return null;
			}
			
			Damage dmg = new Damage();
			dmg.AttackCrashItemToFighter( crashitem, fighter );

			logicEvent.InvokeDamage( dmg );

			return dmg;
		}
		
		/// <summary>
		/// 戦士が死ぬ。致命傷を受けた後で使える
		/// </summary>
		public void FighterDeadEnd( FighterInfo fighter )
		{
			// The fighter is looked up by serial. If none is found, a warning is logged and
			// nothing else happens.
			if( ! status.fighters.ExistsFromSerial( fighter.serial ) )
			{
				Log.Warning( "fighter:{0} は存在しない", fighter.name );
				return;
			}

			// Read before the pre-dead-end event, so listeners that change this flag do not change
			// the outcome of this call.
			bool revival = fighter.isRevivalOnDeadEnd;
			
			// 死ぬ処理をする前の呼び出し
			Logic.logicEvent.InvokePreFighterDeadEnd( fighter );
			
			// deadEnd is set and the final event is raised only when the fighter is not reviving.
			// A reviving fighter only gets the pre event.
			if( ! revival )
			{
				// deadEndで確定
				fighter.deadEnd = true;
				
				// 戦士を倒された。
				logicEvent.InvokeFighterDeadEnd( fighter );
			}
			else
			{
				// 死なない
			}
		}
		
		/// <summary>
		/// 戦士が居なくなります。
		/// 致命傷を受けた後で使える
		/// 複数人プレイヤーになった時に使用してください。
		/// </summary>
		public void FighterRemove( FighterInfo fighter )
		{
			if( ! status.fighters.ExistsFromSerial( fighter.serial ) )
			{
				Log.Warning( "fighter:{0} は存在しない", fighter.name );
				return;
			}

			// The existence check is by serial, but removal is by this object reference.
			status.fighters.Remove( fighter );
			logicEvent.InvokeFighterRemoved( fighter );
		}

		/// <summary>
		/// 時間が延びる。
		/// ロジックイベントを発行します。
		/// </summary>
		/// <returns>時間を延長できたか</returns>
		public bool ExtendTime( float second )
		{
			if( ! IsGameStatus() )
			{
				return false;
			}

			// second is added as given, with no limit checked here.
			Logic.status.AddRemainSecond( second );
			Logic.logicEvent.InvokeExtendTime( second );

			return true;
		}

		/// <summary>
		/// 弾丸を追加する。
		/// </summary>
		/// <returns>この呼び出しで作った弾丸情報</returns>
		public BulletInfo AddFighterBullet( FighterInfo fighter  )
		{
			Log.Assert(fighter.bulletInfo != null, "戦士の弾丸が設定されていない");
			
			// Each bullet is built from the fighter's bullet template, and its attack info uses
			// the fighter's own attack data.
			BulletInfo bullet = new BulletInfo( fighter.bulletInfo );

			// 攻撃情報
			bullet.attackInfo = new AttackInfo();
			bullet.attackInfo.DetectFighterAttackInfo( fighter );
						
			Logic.status.bullets.Add(bullet);
			
			return bullet;
		}
		
		/// <summary>
		/// 敵が弾丸を追加する。
		/// </summary>
		/// <returns>この呼び出しで作った弾丸情報</returns>
		public BulletInfo AddEnemyBullet( EnemyInfo enemy  )
		{
			Log.Assert(enemy.bulletInfo != null, "敵の弾丸が設定されていない");

			BulletInfo bullet = new BulletInfo( enemy.bulletInfo );

			// 攻撃情報
			bullet.attackInfo = new AttackInfo();
			// Enemy bullets go into the same bullets list as fighter bullets.
			bullet.attackInfo.DetectEnemyAttackInfo( enemy );

			Logic.status.bullets.Add(bullet);
			
			return bullet;
		}
		
		/// <summary>
		/// 弾丸を削除する。登録情報から外すのみ。
		/// </summary>
		public void RemoveBullet( BulletInfo bullet )
		{
			Logic.status.bullets.Remove( bullet );
		}
		
		/// <summary>
		/// ビームを追加する。
		/// </summary>
		public BeamInfo AddEnemyBeam( EnemyInfo enemy )
		{
			Log.Assert( enemy.beamInfo != null );
			
			BeamInfo beam = new BeamInfo( enemy.beamInfo );
			
			// 攻撃情報
			beam.attackInfo = new AttackInfo();
			// The beam is only returned and is not added to any status list, so the caller holds
			// it for HitBeamAttackToFighter.
			beam.attackInfo.DetectEnemyBeamAttackInfo( enemy );

			return beam;
		}
		
		/// <summary>
		/// フィールドのビームを戦士にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitBeamAttackToFighter( BeamInfo beam, FighterInfo fighter, out bool reflect )
		{
			// The out value must be set before any return, so non-reflect is the default on every
			// path.
			reflect = false;
			if( ! IsGameStatus() )
			{
				return null;
			}
			
			if( beam.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! fighter.isAlive ) )
			{
				Log.Warning("NoAliveFighter" );
				return null;
			}
			
			// Magic-type fighters take no damage from beams. The caller learns about the
			// reflection through the out flag.
			if( fighter.fighterType == FighterType.Magic )
			{
				reflect = true;
				return null;
			}
			
			Damage dmg = new Damage();
			dmg.AttackBeamToFighter( beam, fighter );
			if( dmg.hitHP <= 0 )
			{
				return null;
			}
			
			logicEvent.InvokeDamage( dmg );

			return dmg;
		}

		/// <summary>
		/// フィールドの弾丸を戦士にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitBulletAttackToFighter( BulletInfo bullet, FighterInfo fighter  )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( bullet.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! fighter.isAlive ))
			{
				Log.Warning("NoAliveFighter" );
				return null;
			}
			
			Damage dmg = new Damage();
			dmg.AttackBulletToFighter( bullet, fighter );
			if( dmg.hitHP <= 0 )
			{
				return null;
			}
			
			logicEvent.InvokeDamage( dmg );
			return dmg;
		}

		/// <summary>
		/// 戦士の弾丸を敵にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitBulletAttackToEnemy( BulletInfo bullet, EnemyInfo enemy  )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( bullet.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! enemy.isAlive ) )
			{
				Log.Warning("NoAliveEnemy" );
				return null;
			}
			
			Damage dmg = new Damage();
			// Enemy bullet hits reuse the same null, dead and zero-damage rules as melee hits.
			dmg.AttackBulletToEnemy( bullet, enemy );
			if( dmg.hitHP <= 0 )
			{
				return null;
			}
			IfNeedDropPrayer( dmg, enemy );
			
			logicEvent.InvokeDamage( dmg );
			return dmg;
		}
		
		/// <summary>
		/// 戦士の弾丸を宝石キャラにヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitBulletAttackToCrashItem( BulletInfo bullet, CrashItemInfo crashitem )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( bullet.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! crashitem.isAlive ) )
			{
				Log.Warning("NoAliveEnemy" );
				return null;
			}
			
			Damage dmg = new Damage();
			// Like other crash item hits, this raises the damage event without checking hitHP.
			dmg.AttackBulletToCrashItem( bullet, crashitem );
			
			logicEvent.InvokeDamage( dmg );
			return dmg;
		}
		
		/// <summary>
		/// 戦士が魔法を開始する。
		/// </summary>
		public void StartFighterMagic( FighterInfo fighter, EnemyInfo enemy )
		{
			// Magic start and end go straight to the magic controller and are not gated on the
			// game state.
			Logic.GetCtl<MagicCtl>().StartMagic(fighter,enemy);
		}
		
		/// <summary>
		/// 戦士が魔法を終了する。
		/// </summary>
		public void EndFighterMagic( FighterInfo fighter )
		{
            Logic.GetCtl<MagicCtl>().EndMagic(fighter);
		}
		

		/// <summary>
		/// 魔法攻撃を敵にヒットさせる。ヒットで起こる処理をする。ダメージを返す。攻撃情報が無い場合nullを返す。
		/// 上位で敵と戦士の攻撃範囲を判定する必要があります。
		/// </summary>
		public Damage HitMagicAttackToEnemy( MagicInfo magic, EnemyInfo enemy , float attackinterval )
		{
			if( ! IsGameStatus() )
			{
				return null;
			}

			if( magic.attackInfo == null )
			{
				return null;
			}
			
			if( ( ! enemy.isAlive ) )
			{
				Log.Warning("NoAliveEnemy" );
				return null;
			}
			
			Damage dmg = new Damage();
			// The attack interval goes into the damage calculation. This path does not check hitHP
			// before the prayer drop and event.
			dmg.AttackMagicToEnemy( magic, enemy ,attackinterval);

			IfNeedDropPrayer( dmg, enemy );
			
			Logic.logicEvent.InvokeDamage( dmg );

			return dmg;
		}
		
		/// <summary>
		/// 敵キャラプリロード
		/// </summary>
		public void EnemyPreLoad( string enemyid )
		{
			// A null or empty id preloads nothing.
			if( string.IsNullOrEmpty( enemyid ) )
			{
				return;
			}
			if( DefEnemyPrayerDrop.Exists( enemyid ) )
			{
				// For a prayer-drop id, each of the up to four listed enemy ids that is not empty
				// is preloaded instead of the id itself.
				DefEnemyPrayerDrop.Row row = DefEnemyPrayerDrop.ByEnemyPrayerDropID( enemyid );

				if( ! string.IsNullOrEmpty( row.s1 ) )
				{
					// Preload infos are new objects that are not added to status.enemies.
					logicEvent.InvokeEnemyPreLoad( gameData.MakeEnemyInfo( row.s1 ) );
				}
				if( ! string.IsNullOrEmpty( row.s2 ) )
				{
					logicEvent.InvokeEnemyPreLoad( gameData.MakeEnemyInfo( row.s2 ) );
				}
				if( ! string.IsNullOrEmpty( row.s3 ) )
				{
					logicEvent.InvokeEnemyPreLoad( gameData.MakeEnemyInfo( row.s3 ) );
				}
				if( ! string.IsNullOrEmpty( row.s4 ) )
				{
					logicEvent.InvokeEnemyPreLoad( gameData.MakeEnemyInfo( row.s4 ) );
				}
			}
			else
			{
				logicEvent.InvokeEnemyPreLoad( gameData.MakeEnemyInfo( enemyid ) );
			}
		}
		
		/// <summary>
		/// 敵に触れたタイミングでウル取得できるかチェック。
		/// 取得できるウルの種類を返すので、上位でAddUruを呼び出してウルを生成してください。
		/// 取得できない場合はMatterType.Noneを返す。
		/// </summary>
		public MatterType EnemySpawnTouchUru( EnemyInfo info ,int uruspawncount )
		{
			// Returns None when the spawn count has reached the enemy's limit, the game is not
			// running, or the enemy is dead. For example, a limit of 3 with a count of 3 gives
			// None.
			if( uruspawncount >= info.touchUruCountMax || ! status.gameStatusIsGame || ! info.isAlive )
			{
				return MatterType.None;
			}
			
			// An enemy with no matter type of its own falls back to the stage's default type.
			MatterType type=info.matterType==MatterType.None?status.stageInfo.defaultMatterType:info.matterType;
            return type;
		}

		//----------------------------------------------------------------------
		// サブルーチン
		//----------------------------------------------------------------------

		/// <summary>
		/// ダメージ結果を受けて、必要であれば倒した敵がお祈り情報をドロップする
		/// </summary>
		private void IfNeedDropPrayer( Damage damage, EnemyInfo enemy )
		{
			// A drop happens only when the damage result reports the target not alive and the
			// enemy carries a prayer info marked for dropping.
			if( ( ! damage.isAlive ) && ( enemy.candidatePrayerInfo != null ) && ( enemy.candidatePrayerInfo.isDropPrayer ) )
			{
				Logic.status.stageScore.AddDropPrayer( enemy.candidatePrayerInfo );
				Logic.logicEvent.InvokePrayerDrop( enemy, enemy.candidatePrayerInfo );
			}
		}
		
		/// <summary>
		/// リクエストを処理できる状態か
		/// </summary>
		private bool IsGameStatus()
		{
			// Reads Logic.status rather than the cached field, so it works even before Ready.
			if ( Logic.status.gameStatus == GameStatus.Game )
			{
				return true;
			}
			return false;
		}

	}
}
