/*
 * Tests the rock crash item. Buttons create a rock, recreate it, damage it and hide it, while the
 * label shows a locally tracked hit-point count.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	//岩テスト
	public class RockTest:TestCmp<StageItemTest>
	{
		private Rock rockItem;
		/// <summary>
		/// This count is not reset when the rock is recreated.
		/// </summary>
		public int remainHP=100;
		public override void MainReady()
		{
			m.debugGUI.AddLabel("岩テスト");
			m.debugGUI.AddButton("岩作成",()=>{
				MakeRockItem();
			});
			m.debugGUI.AddButton("クリア",()=>{
				if(rockItem!=null)
				{
					GameObject.Destroy(rockItem.gameObject);
					rockItem = null;
				}
				MakeRockItem();
			});
			m.debugGUI.AddButton("ダメージ",()=>{
				// Each press takes 20 HP, with a floor of 0, so starting from 100 the fifth press
				// reaches 0 and sends isAlive as false.
				remainHP=Mathf.Max(0,remainHP-20);

				CrashItemDamageActionInfo info=new CrashItemDamageActionInfo();
				info.hitPosition=rockItem.bodyPosition;
				info.isAlive=(remainHP>0);
				info.hitPosition=rockItem.bodyPosition;
				rockItem.Damage(info);
				UpdateLabelGUI();
			});
			m.debugGUI.AddButton("非表示",()=>{
				rockItem.Hide();
			});
		}

		private void MakeRockItem()
		{
			// The cast yields null if the item made for rockID is not a Rock, and the assert
			// reports that case.
			rockItem=m.stageItemMaker.MakeCrashItem(m.rockID) as Rock;
			Log.Assert(rockItem!=null);
			Util.AddChildKeepLocalParam(gameObject, rockItem.gameObject);
			rockItem.MoveStart();
			UpdateLabelGUI();
		}

		private void UpdateLabelGUI()
		{
			m.labelGUI.text=string.Format("hp:{0}",remainHP);
		}
	}
}
