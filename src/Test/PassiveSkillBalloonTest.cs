/*
 * Sets up a test scene for the passive skill balloon: it starts the logic time, finds the balloon
 * and icon components by child name, adds a DebugGUI and initialises asset loading.
 */
using UnityEngine;
using Prirerex;

namespace Test
{
	public class PassiveSkillBalloonTest : MonoBehaviour {
		private DebugGUI debugGUI;
		private ValriNex.PassiveSkillIcon.FGIcon fgIcon;
		private ValriNex.PassiveSkillIcon.FGIconParent fgIconParent;
		private ValriNex.PassiveSkillBalloon passiveSkillBalloon;

		// Use this for initialization
		void Awake () {
			ValriNex.Logic.logicTime.Start();
			passiveSkillBalloon = Util.FindAndGetComponent<ValriNex.PassiveSkillBalloon>(gameObject, "PassiveSkillBalloon", true);
			fgIconParent = Util.FindAndGetComponent<ValriNex.PassiveSkillIcon.FGIconParent>( gameObject, "FGIconParent", true );
			fgIcon = Util.FindAndGetComponent<ValriNex.PassiveSkillIcon.FGIcon>( gameObject, "FGIcon", true );
			fgIconParent = Util.FindAndGetComponent<ValriNex.PassiveSkillIcon.FGIconParent>( gameObject, "FGIconParent", true );
			debugGUI = gameObject.AddComponent<DebugGUI>();
			AssetResource.Initialize(null, null);

			// テーブルデータ初期化
			ValriNex.ActionTableUtil.Initialize(() =>{
				debugGUI.AddButton("アイテム追加", () => {
					passiveSkillBalloon.AddText("走力", 10);
					passiveSkillBalloon.AddText("走力", -10);
				});
				debugGUI.AddButton("リスト表示", () => {
					passiveSkillBalloon.Show(()=>{});
				});
			});
		}
	}
}
