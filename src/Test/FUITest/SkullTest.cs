/*
 * Builds a skull stage item from skullID as soon as loading ends, attaches it under this object
 * and starts it. The clear button destroys the skull and builds it again.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	//骸骨テスト
	public class SkullTest:TestCmp<StageItemTest>
	{
		public string skullID="SKULL1";

		private Skull skull;

		public override void MainReady()
		{
			m.debugGUI.AddLabel("SkullTest");
			MakeSkull();
			m.debugGUI.AddButton("クリア",()=>{
				if(skull!=null)
				{
					GameObject.Destroy(skull.gameObject);
					skull = null;
				}
				MakeSkull();
			});
		}

		private void MakeSkull()
		{
			// The label shows which ID the skull was built from.
			m.labelGUI.text=string.Format("skullid:{0}",skullID);
			skull=m.stageItemMaker.MakeSkull(skullID);
			Util.AddChildKeepLocalParam(gameObject, skull.gameObject);
			skull.MoveStart();
		}
	}
}
