/*
 * Sets up asset loading and sound volume, then offers Load and Clear debug buttons that initialize
 * or clear the action tables.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test
{
	public class StageItemMakerTest : MonoBehaviour {
		public DebugGUI debugGUI;
		
		StageItemMaker stageItemMaker;
		
		
		//--- Initialize
		void Start() {
			gameObject.AddComponent<AssetResourceLoadMessage>();
			
			debugGUI = gameObject.AddComponent<DebugGUI>();
			
			SoundVolumeSetting.ApplyVolumeToSoundUtil();
			
			// AssetResource is initialized from the ActionPartLoadSetting resource before any
			// button can trigger table loading.
			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"));
			
			OnStartLoad();
			
			stageItemMaker = new StageItemMaker(null);
		}
		
		private void OnStartLoad() {
			//スタート
			debugGUI.AddButton("Load", OnLoad);
			
			//クリア
			debugGUI.AddButton("Clear", OnClear);
		}

		void OnLoad() {
			// Clearing first lets Load be pressed repeatedly.
			OnClear();
			
			ActionTableUtil.Initialize(() => {});
		}
		
		public void OnClear() {
			ActionTableUtil.Clear();
		}
	}
}
