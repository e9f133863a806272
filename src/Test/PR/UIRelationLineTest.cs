/*
 * Debug GUI test that finds a PRRelationLine under the test object and adds two buttons, one
 * setting it to having a relation and one to not having it.
 */
using UnityEngine;
using Prirerex;
using Game;

namespace Test.PR
{
public class UIRelationLineTest : TestCmp<PRPrayerRelationUITest>
{

	private PRRelationLine	relationLine;

	public UIRelationLineTest()
	{
	}

	public override void MainStart()
	{
		relationLine = Prirerex.Util.FindAndGetComponent<PRRelationLine>(m.goTest, "_RelationLine/RelationLine", true);

		m.debugGUI.AddLabel("RelationLineTest");

		m.debugGUI.AddButton("もってる", () =>{
			relationLine.SetHasRelation(true);
		});
		m.debugGUI.AddButton("もってない", () =>{
			relationLine.SetHasRelation(false);
		});
	}
}
}
