/*
 * Each press of the add button makes a touch circle under goTop1 at a random local position, with
 * x and y each from 0 to 1, and shows it.
 */
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	//♪ ウル取得円テスト
	public class UruBodyTouchCircleTest:TestCmp<StageItemTest>
	{
		public override void MainReady()
		{
			m.debugGUI.AddLabel("ウルタッチ取得円テスト");
			m.debugGUI.AddButton("追加",()=>{
				AddCircle();
			});
		}
	
		private void AddCircle()
		{
			var circle=TouchCircle.Make();

			Prirerex.Util.AddChildKeepLocalParam(m.goTop1,circle.gameObject);
			circle.transform.localPosition=new Vector3(Random.value*1.0f,Random.value*1.0f,0);

			circle.Show(()=>{});

		}
	}
}
