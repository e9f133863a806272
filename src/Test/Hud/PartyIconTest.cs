/*
 * Declares a party icon test component on the HudTest harness. Its MainStart hook adds no label or
 * button.
 */
using ValriNex;
using ValriNex.Hud;
using Prirerex;
using UnityEngine;
using Debug = Prirerex.DebugEx;

namespace Test.Hud {
/// <summary>
/// パーティアイコンのテスト
/// </summary>
public class PartyIconTest : TestCmp<HudTest>
{
	//======================================================================
	//	The follow are Function.
	//======================================================================
	public PartyIconTest ()
	{
	}

	public override void MainStart()
	{
	}
}
}
