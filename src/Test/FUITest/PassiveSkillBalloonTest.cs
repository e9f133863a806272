/*
 * Shows a passive skill balloon filled with a sample fighter's parameters when the list button is
 * pressed.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	public class PassiveSkillBalloonTest:TestCmp<StageItemTest>
	{
		private PassiveSkillBalloon passiveSkillBalloon;

		public override void MainReady()
		{
			MakePassiveSkillBalloon();
			m.debugGUI.AddButton("リスト表示",()=>{
				passiveSkillBalloon.AddParam(MakeFighterParam());
				passiveSkillBalloon.Show(()=>{});
			});
		}
	
		private void MakePassiveSkillBalloon()
		{
			GameObject go=new GameObject();
			// The holder is scaled to 0.01 in x and y under goTop1 and the balloon is attached
			// inside it at identity, so the balloon's own units appear a hundred times smaller.
			go.transform.localScale = new Vector3(0.01f,0.01f,1.0f);
			Util.AddChildKeepLocalParam(m.goTop1,go);
			passiveSkillBalloon = PassiveSkillBalloon.Make();
			Util.AddChildIdentity(go,passiveSkillBalloon.gameObject);
		}

		/// <summary>
		/// Starts from bow-type initial values and shifts each stat by a fixed amount; for example
		/// attack goes up by 10 and swim goes down by 2.
		/// </summary>
		public FighterParam MakeFighterParam()
		{
			FighterParam param = new FighterParam();
			param.SetInitialParam(0,0,FighterType.Bow);
			param.attack+=10;
			param.defense+=1;
			param.run+=1;
			param.crash+=1;
			param.jump-=1;
			param.swim-=2;
			param.climb-=2;
			param.critical+=1;
			return param;
		}
	}
}
