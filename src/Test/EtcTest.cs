/*
 * Adds an EtcTest label and a Prayer button to the host's debug GUI.
 */
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class EtcTest : TestCmp<LogicTest>
{
	override public void MainStart ()
	{
		LogicTest m = this.m;

		m.debugGUI.AddLabel( "EtcTest" );
		m.debugGUI.AddButton( "Prayer", ()=>{
		});
	}
}

}
