/*
 * Starts and ends the first fighter's magic against the first enemy from debug buttons, and
 * listens to Logic's magic start and end events.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Lgc
{
public class MagicTest : TestCmp<LogicTest>
{
	private MagicInfo lastInfo;
	private MagicInfo magicInfo;
	override public void MainStart ()
	{
		// The handlers are attached in MainStart, before any button can be pressed, so they
		// receive events from the first magic onward.
		Logic.logicEvent.onMagicStarted += this.OnMagicStarted;
		Logic.logicEvent.onMagicEnded += this.OnMagicEnded;

		LogicTest m = this.m;

		m.debugGUI.AddLabel( "MagicTest" );
		m.debugGUI.AddButton( "StartFirstMagic", ()=>{
			FighterInfo fighter = Logic.status.fighters.first;
			EnemyInfo enemy = Logic.status.enemies.first;
			// Each missing side logs its own warning before returning.
			if ( fighter == null )
			{
				Log.Warning( "戦士がいない" );
				return;
			}
			if ( enemy == null )
			{
				Log.Warning( "敵がいない" );
				return;
			}

			Logic.request.StartFighterMagic( fighter, enemy );
		} );
		m.debugGUI.AddButton( "EndFirstMagic", ()=>{
			FighterInfo fighter = Logic.status.fighters.first;
			Logic.request.EndFighterMagic( fighter );
		} );
	}

	private void OnMagicStarted( FighterInfo fighter, MagicInfo magic )
	{
	}
	private void OnMagicEnded( FighterInfo fighter, MagicInfo magic )
	{
	}
}

}
