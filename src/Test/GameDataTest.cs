/*
 * Adds buttons that run master-data lookups: one fetches DefFighterVoiceSet rows for a fixed
 * voice-set ID and one builds a SkillInfo for SKILL1.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class GameDataTest : TestCmp<LogicTest>
{
	private ActionData gameData;
	override public void MainStart ()
	{
		gameData = new ActionData();

		LogicTest m = this.m;

		m.debugGUI.AddLabel( "GameDataTest" );
		m.debugGUI.AddButton( "DefFighterResource", ()=>{
		} );
		m.debugGUI.AddButton( "DefFighterVoiceSet", ()=>{
			DefFighterVoiceSet.Row[] rows = DefFighterVoiceSet.ByFighterVoiceSetID( "VOICE_SET_02" );
		} );
		m.debugGUI.AddButton( "EnemyLevelParam", ()=>{
		} );
		m.debugGUI.AddButton( "SkillInfo", ()=>{
			// Uses the host's ActionData, which exists only after LogicTest has finished loading
			// resources.
			SkillInfo info = m.gameData.MakeSkillInfo( "SKILL1" );
		} );
	}
}

}
