/*
 * Adds buttons that, through Logic.request, create a bullet for the first fighter, remove the
 * first bullet, and hit the first bullet against the first enemy.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Lgc
{
public class BulletTest : TestCmp<LogicTest>
{
	public string bulletID = "BULLET1";
	
	private BulletInfo lastInfo;
	override public void MainStart ()
	{
		LogicTest m = this.m;
		m.debugGUI.AddLabel( "LogicBullet" );
		m.debugGUI.AddButton( "AddFighterBullet", ()=>{
			FighterInfo fighter = Logic.status.fighters.first;
			lastInfo = Logic.request.AddFighterBullet( fighter );
		} );
		m.debugGUI.AddButton( "Remove Bullet", ()=>{
			// With no bullets present, Remove returns early instead of passing null.
			if ( Logic.status.bullets.first == null ) return;
			Logic.request.RemoveBullet( Logic.status.bullets.first );
		} );
		m.debugGUI.AddButton( "HitBulletToEnemy", ()=>{
			FighterInfo fighter = Logic.status.fighters.first;
			EnemyInfo enemy = Logic.status.enemies.first;
			BulletInfo bulletInfo = Logic.status.bullets.first;

			// The bullet and enemy are read from status at press time, not from lastInfo.
			Logic.request.HitBulletAttackToEnemy( bulletInfo, enemy );
		} );
	}
}

}
