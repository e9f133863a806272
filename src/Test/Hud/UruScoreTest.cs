/*
 * Drives the HUD uru score panel from debug buttons. They show and hide its base and set the score
 * of each of the four MatterType elements, either step by step or all at once.
 */
using System.Collections.Generic;
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test.Hud
{
public class UruScoreTest : TestCmp<HudTest>
{
	override public void MainStart ()
	{
		Dictionary<ValriNex.MatterType, int> urus = new Dictionary<ValriNex.MatterType, int>();
		urus[ValriNex.MatterType.Sky] = 0;
		urus[ValriNex.MatterType.Wind] = 0;
		urus[ValriNex.MatterType.Fire] = 0;
		urus[ValriNex.MatterType.Water] = 0;

		m.debugGUI.AddLabel( "UruScoreTest" );
		int showcounter = 0;
		// Show and Hide get empty completion callbacks, so nothing runs after the animation.
		m.debugGUI.AddButton( "BaseShow", ()=>{
			showcounter++;
			m.hudRoot.uruScore.scoreBase.Show( ()=>{} );
		});
		m.debugGUI.AddButton( "BaseHide", ()=>{
			m.hudRoot.uruScore.scoreBase.Hide( ()=>{ });
		});
		// The four anim buttons share one counter, so each press sets that element to the running
		// total: pressing Sky then Wind sets Sky to 10 and Wind to 20.
		int urucount = 0;
		m.debugGUI.AddButton( "Sky anim", ()=>{
			urucount += 10;
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Sky, urucount);
		});
		m.debugGUI.AddButton( "Wind anim", ()=>{
			urucount += 10;
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Wind, urucount);
		});
		m.debugGUI.AddButton( "Fire anim", ()=>{
			urucount += 10;
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Fire, urucount);
		});
		m.debugGUI.AddButton( "Water anim", ()=>{
			urucount += 10;
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Water, urucount);
		});
		// Sets all four elements at once without touching either counter, which keep their values.
		m.debugGUI.AddButton( "ALL 100 ", ()=>{
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Sky, 100);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Wind, 100);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Fire, 100);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Water, 100);
		});
		m.debugGUI.AddButton( "ALL 0", ()=>{
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Sky, 0);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Wind, 0);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Fire, 0);
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Water, 0);
		});
		int n = 0;
		// Sky Add keeps its own counter n, separate from urucount.
		m.debugGUI.AddButton( "Sky Add", ()=>{
			n+=10;
			m.hudRoot.uruScore.SetUruScore(ValriNex.MatterType.Sky, n);
		});
	}
}

}
