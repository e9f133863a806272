/*
 * Adds only an EnemyHeadTest label to the host's debug GUI, with no buttons.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class EnemyHeadTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "EnemyHeadTest" );
	}
}

}
