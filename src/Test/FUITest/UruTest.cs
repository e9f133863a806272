/*
 * Offers eight buttons that make an uru body for each of four matter types, in a plain or a
 * special version. MakeUruBody first destroys any previous body, so at most one exists at a time,
 * then attaches the new body under goTop1 with an identity local transform.
 */
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Test.FUITest
{
	//ウルテスト
	public class UruTest:TestCmp<StageItemTest>
	{
		private UruBody uruBody;
		public override void MainReady()
		{
			m.debugGUI.AddLabel("ウル作成");
			m.debugGUI.AddButton("Sky",()=>{
				MakeUruBody(MatterType.Sky,false);
			});
			m.debugGUI.AddButton("Wind",()=>{
				MakeUruBody(MatterType.Wind,false);
			});
			m.debugGUI.AddButton("Fire",()=>{
				MakeUruBody(MatterType.Fire,false);
			});
			m.debugGUI.AddButton("Water",()=>{
				MakeUruBody(MatterType.Water,false);
			});
			m.debugGUI.AddButton("特殊 Sky",()=>{
				MakeUruBody(MatterType.Sky,true);
			});
			m.debugGUI.AddButton("特殊 Wind",()=>{
				MakeUruBody(MatterType.Wind,true);
			});
			m.debugGUI.AddButton("特殊 Fire",()=>{
				MakeUruBody(MatterType.Fire,true);
			});
			m.debugGUI.AddButton("特殊 Water",()=>{
				MakeUruBody(MatterType.Water,true);
			});
		}

		private void MakeUruBody(MatterType type,bool special)
		{
			ClearUruBody();
			uruBody=UruBody.MakeUruBody(special,type);
			Util.AddChildIdentity(m.goTop1,uruBody.gameObject);
		}

		/// <summary>
		/// Safe to call when no body exists yet; it only clears the field after destroying the
		/// object.
		/// </summary>
		private void ClearUruBody()
		{
			if(uruBody!=null)
			{
				GameObject.Destroy(uruBody.gameObject);
				uruBody = null;
			}
		}
	}
}
