/*
 * Hides child _Test, initializes assets and starts action table initialization; the debug label
 * and buttons are added only in its callback, once a fresh ActionData exists. PartyInfoTest builds
 * a second party from the first, changes it, and merges it back through UpdatePartyFighter.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test {
    public class TitleUITest : MonoBehaviour {
		private DebugGUI debugGUI;
		private DialogParent dialogParent;
		private ActionData gameData;
		
		void Start() {
			Util.Find(gameObject, "_Test").SetActive(false);
			
			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"));
			
			debugGUI = gameObject.AddComponent<DebugGUI>();
			dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject, "DialogParent");
			
			ActionTableUtil.Initialize(OnInitializedDefTable);
		}
		
		private void OnInitializedDefTable() {
			gameData = new ActionData();
			
			ShowMemberSelectDialog();
		}
		
		private void ShowMemberSelectDialog() {
			debugGUI.AddLabel("ShowMemberSelectDialog");
			
			debugGUI.AddButton("Show", () => {
				Log.Error();
			});
			
			debugGUI.AddButton("PartyInfoTest", () => {
				PartyInfo party1 = gameData.MakePartyInfo("PARTY2");
				PartyInfo party2 = new PartyInfo(party1);
				// Raises hp on the first fighter of party2; UpdatePartyFighter below overwrites hp
				// with maxHP, so the merged result shows maxHP rather than the raised value.
				party2.fighterInfoList[0].hp += 10;
				
				UpdatePartyFighter(party1, party2);
			});
		}
		
		private void OnSelect(PartyInfo party) {
			if(party != null) {
				return ;
			}
		}
		
		/// <summary>
		/// 指定ユニットのステータスをソースのステータスに更新する
		/// </summary>
		private void UpdatePartyFighter(PartyInfo party, PartyInfo sourceparty) {
			foreach(FighterInfo src in sourceparty.fighterInfoList) {
				// Fighters are matched by serial; a source fighter with no match (index -1) is
				// skipped, and party fighters that are absent from the source are left untouched.
				int index = party.fighterInfoList.FindIndex(_f => _f.serial == src.serial);
				if(index >= 0) {
					FighterInfo dest = party.fighterInfoList[index];
					
					dest.maxHP = src.maxHP;
					dest.hp = src.maxHP;
					dest.attack = src.attack;
					dest.defense = src.defense;
					dest.maxShield = src.maxShield;
					dest.shield = src.maxShield;
					dest.exp = src.exp;
					src.actionParamInfo.CopyTo(dest.actionParamInfo);
				}
			}
		}
	}
}
