/*
 * Adds an "AddBeam" debug button. On each press it finds an enemy whose beam exists but is not
 * active, wraps that enemy in a BeamPlug, registers the plug in PlugCtl's beam set and then starts
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;
using ValriNex;

namespace Test.SmallS
{
	// エネミー持っているビーム能力用のテストクラス
	public class BeamPlugTest : TestCmp<SmallStageTest>
	{
		public BeamPlugTest()
		{}
		
		// 初期化
		public override void MainStart()
		{
			// ビーム用
			m.debugGUI.AddLabel("Beam Test");
			m.debugGUI.AddButton("AddBeam", OnAddBeam);
		}

		void OnAddBeam()
		{
			// 使用可能なビームを持っているエネミーを取得する
			EnemyInfo enemyInfo = GetBeamEnemyInfo();
			// When no enemy qualifies, the press does nothing.
			if ( enemyInfo == null )
			{
				return;
			}
			
			// ビームを射出するPlugを作成
			BeamPlug plug = new BeamPlug( enemyInfo );
			
			// plugを起動予定リストに登録する
			PlugCtl.Get().beamPlugSet.Add( plug );
			
			// plugを起動させる
			plug.Start();
		}
		
		// ビームを持っているエネミーを取得する
		public EnemyInfo GetBeamEnemyInfo()
		{
			// Returns the first match in the dictionary's enumeration order. Returns null when
			// every enemy either has no beam or has an active one.
			foreach(KeyValuePair<int, EnemyInfo> kvp in Logic.status.enemies)
			{
				if ( kvp.Value.beamInfo != null )
				{
					if ( kvp.Value.beamInfo.isActive == false )
					{
						return kvp.Value;
					}
				}
			}
			
			return null;
		}
	}
}
