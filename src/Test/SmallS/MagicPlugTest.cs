/*
 * Adds a debug button that makes a MagicPlug from the first fighter and the first enemy in
 * Logic.status, registers it in PlugCtl's magic set and then starts it.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test.SmallS
{
	// 魔法のプラグ用のテストクラス
	public class MagicPlugTest : TestCmp<SmallStageTest>
	{
		public MagicPlugTest()
		{}
		
		// 初期化
		public override void MainStart()
		{
			m.debugGUI.AddLabel("MagicPlugTest");
			m.debugGUI.AddButton("AddMagic", OnAddMagic);
		}

		void OnAddMagic()
		{
			
			// 魔法作成
			MagicPlug plug = new MagicPlug
			(
				Logic.status.fighters.first,
				Logic.status.enemies.first
			);
			
			// plugを起動予定リストに登録する
			PlugCtl.Get().magicPlugSet.Add( plug );
			
			// plugを起動させる
			plug.Start();
		}
	}
}
