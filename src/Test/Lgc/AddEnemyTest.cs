/*
 * Adds a button that calls Logic.request.AddEnemy with the host's enemyID, which defaults to
 * ENEMY1, and 1 as the second argument.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Lgc
{
public class AddEnemyTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "AddEnemyTest" );
		m.debugGUI.AddButton( "Add", ()=>{
			EnemyInfo info = Logic.request.AddEnemy( m.enemyID, 1 );
		} );
	}
}

}
