/*
 * Each press of Add makes a prayer capsule under goTop1, activates it, starts its movement, and
 * destroys its GameObject when its onEnd event fires.
 */
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	public class PrayerCapsuleTest:TestCmp<StageItemTest>
	{
		public override void MainReady()
		{
			m.debugGUI.AddLabel("PrayerCapsuleTest");
			m.debugGUI.AddButton("Add",()=>{
				MakePrayerCapsule();
			});
		}

		private void MakePrayerCapsule()
		{
			var cap=m.stageItemMaker.MakePrayerCapsule();
			Prirerex.Util.AddChildKeepLocalParam(m.goTop1,cap.gameObject);
			cap.gameObject.SetActive(true);
			cap.MoveStart();
			cap.onEnd+=()=>{
				GameObject.Destroy(cap.gameObject);
			};
			cap.MoveStart();
		}
	}
}
