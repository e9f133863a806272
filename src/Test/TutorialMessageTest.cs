/*
 * Adds a tutorial label and a MESSAGE1 button to the host's debug GUI.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class TutorialMessageTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "チュートリアル" );
		m.debugGUI.AddButton( "MESSAGE1", ()=>{
		} );
	}
}

}
