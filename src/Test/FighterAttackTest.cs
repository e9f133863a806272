/*
 * Adds a debug button that makes the first fighter attack the first enemy through Logic.request
 * and logs the returned Damage fields.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class FighterAttackTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "FighterAttackTest" );
		m.debugGUI.AddButton( "Attack", ()=>{
			FighterInfo fighter = Logic.status.fighters.first;
			EnemyInfo enemy = Logic.status.enemies.first;
			if ( fighter == null || enemy == null ) return;

			// StartFighterAttack comes before the hit, the same order EnemyAttackTest uses, and a
			// null Damage skips the log.
			Logic.request.StartFighterAttack( fighter );
			Damage damage = Logic.request.HitFighterAttackToEnemy( fighter, enemy );
			if ( damage != null )
			{
				Log.Info( "fighter:{0} enemy:{1} reason:{2} hitHP:{3} barrierState:{4}",
						fighter.name,
						enemy.name,
						damage.reason,
						damage.hitHP,
						damage.barrierState );
			}
		} );
	}
}

}
