/*
 * Adds buttons that spawn crash item ITEM1 and then have the first fighter attack it.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Lgc
{
public class CrashItemTest : TestCmp<LogicTest>
{
	private CrashItemInfo crashItemInfo;
	override public void MainStart ()
	{
		LogicTest m = this.m;
		m.debugGUI.AddLabel( "CrashItemTest" );
		m.debugGUI.AddButton( "AddCrashItem ITEM1", ()=>{
			crashItemInfo = Logic.request.AddCrashItem( "ITEM1" );
		} );
		m.debugGUI.AddButton( "FighterAttackToCrashItem", ()=>{
			// The attack button needs a prior Add, since it targets the item stored in
			// crashItemInfo. It stops if the attack cannot start or yields no Damage.
			if ( crashItemInfo == null ) return;
			FighterInfo fighter = Logic.status.fighters.first;
			AttackInfo attackInfo = Logic.request.StartFighterAttack( fighter );
			if ( attackInfo == null ) return;
			Damage damage = Logic.request.HitFighterAttackToCrashItem( fighter, crashItemInfo );
			if ( damage == null ) return;
		} );
	}
}

}
