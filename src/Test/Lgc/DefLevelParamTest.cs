/*
 * Adds one button per level-parameter name, and each forwards that name and a FighterType to
 * CalcTest.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Lgc
{
public class DefLevelParamTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;
		m.debugGUI.AddLabel( "DefLevelParamTest" );
		m.debugGUI.AddButton( "maxSpeed", ()=>{
			// maxSpeed is checked with the Hatchet type, while every other button uses Sword.
			CalcTest( "maxSpeed", FighterType.Hatchet );
		} );
		m.debugGUI.AddButton( "maxJumpHeight", ()=>{
			CalcTest( "maxJumpHeight", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "waterMaxSpeed", ()=>{
			CalcTest( "waterMaxSpeed", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "climbUpTechnic", ()=>{
			CalcTest( "climbUpTechnic", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "climbUpSpeed", ()=>{
			CalcTest( "climbUpTechnic", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "TANK", ()=>{
			CalcTest( "TANK", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "attack", ()=>{
			CalcTest( "attack", FighterType.Sword );
		} );
		m.debugGUI.AddButton( "defense", ()=>{
			CalcTest( "defense", FighterType.Sword );
		} );
	}

	/// <summary>
	/// Takes the parameter name as s and the fighter type to check it for, both passed as fixed
	/// literals by the buttons.
	/// </summary>
	private void CalcTest( string s, ValriNex.FighterType type )
	{
	}
}

}
