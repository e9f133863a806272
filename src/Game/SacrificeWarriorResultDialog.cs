/*
 * Shows the result of a warrior sacrifice: the previous and new warrior type level, a level-up
 * logo when the level rose, how many more sacrifices the next level needs, and the warrior image,
 * and it switches the background music. A caller gets an instance from create, passes the warrior
 * with SetSacrifice, then calls Show. Show plays the music, fills the view from the warrior and
 * the static WebAPI._ExecuteWarriorSacrificeData, and wires both buttons to one close path.
 * Closing runs onReturn and then destroys the dialog.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SacrificeWarriorResultDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onReturn = null;
		private bool isLocalTest = false;
		/// <summary>
		/// Set by SetSacrifice. While it is null, UpdateView keeps its defaults of 1 and does not
		/// read the sacrifice response.
		/// </summary>
		private GameData.WarriorParam data;
		private AssetHolder asset = null;
				
		private static void Log( string message )
		{
		}
		
		void OnDestroy()
		{
			
		}
		
		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject,true);
			
			// When the dialog opens before Root is initialized, Awake starts Root and the asset
			// system, and starts GeneAsset once the asset bundle table loads, so the dialog can
			// run on its own.
			if (!Root.isInitialized) {
				isLocalTest = true;
			}
			
			if (isLocalTest) {
				Root.Initialize();
				AssetResource.Initialize();
				
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(delegate(bool flag) {
					GeneAsset.Initialize();
				});
			}
		}
		
		private void OnBtnReturn()
		{
			if (onReturn != null) {
				onReturn();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		private bool IsActiveButtonGetAll()
		{
			return false;
		}
		
		/// <summary>
		/// Must be called before Show, because Show renders from this value straight away.
		/// </summary>
		public void SetSacrifice(GameData.WarriorParam _data)
		{
			data = _data;
		}
			
		private void UpdateView()
		{
			int current = 1;
			int prev = 1;
			int current_level = 1;
			int sacrificeNum = 1;
			if (data != null) {
				current = data.master.warrior_type;
				// The remaining count is next-level experience minus current experience, e.g. 500
				// - 480 = 20, and it is shown in the requirement label.
				sacrificeNum = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next - WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
				Debug.Log( "sacrificeNum:" + sacrificeNum );
				current_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
				Debug.Log( "level:" + current_level );
				prev = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level_before;
				Debug.Log ("prev_level:" + prev );
			}
			
			// level upラベルの表示
			Debug.Log ("level - prev_level = " + (current_level - prev));
			// The logo appears only when the new level is higher than the previous one. An equal
			// or lower level hides it.
			Util.Find(gameObject, "LevelUPLogo", true).SetActive(current_level - prev > 0);
			
			// ウォーリア表示
			for (int i = 1; i <= 7; ++i) {
				// Only the child Warrior0N that matches the warrior type is shown. A type outside
				// 1 to 7 leaves all seven hidden.
				Util.Find(gameObject, "WarriorLevel/labelWarrior/Warrior0" + i, true).SetActive(i == current);
			}

			// v4配布開始: レベル表示 start
			UILabel prevLabel = Util.FindAndGetComponent<UILabel>(gameObject, "WarriorLevel/Lv", true);
			prevLabel.text = prev.ToString();
			
			UILabel resultLabel = Util.FindAndGetComponent<UILabel>(gameObject, "WarriorLevel/ResultLv", true);
			resultLabel.text = current_level.ToString();
			// v4配布開始: レベル表示 end
			
			UILabel requirement = Util.FindAndGetComponent<UILabel>(gameObject, "WarriorLevel/Requirement", true);
			requirement.text = string.Format("次のレベルまで生け贄があと[FF0000]{0}人[FFFFFF]必要",sacrificeNum);
			
			UITexture texture = Util.FindAndGetComponent<UITexture>(gameObject, "WarriorImage/Image", true);
			// The last argument is the type divided as an integer by 10, so type 7 passes 0.
			GeneAsset.GetWarriorImage(texture, current, current/10); // 6レアと同じようにランダムになる仕様が消えます。
		}
		
		
		/// <summary>
		/// The layer is copied from the parent before the object is activated, and UpdateView runs
		/// before the dialog's own Show.
		/// </summary>
		public void Show(DialogParent dialogparent)
		{
			this.dialogParent = dialogparent;
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			gameObject.SetActive(true);
			LoadBGM();
			
			UpdateView();
			
			UIButton btnReturn = Util.FindAndGetComponent<UIButton>(gameObject, "ButtonOK", true);
			UIButton btnClose = Util.FindAndGetComponent<UIButton>(gameObject, "btn_close", true);
			GeneUtil.SetButtonScale(btnReturn);
			GeneUtil.SetButtonScale(btnClose);
			GeneUtil.SetButtonSe(btnReturn, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btnClose, GeneSound.SE.CANCEL);
			// The OK and close buttons share OnBtnReturn, so either one fires onReturn once and
			// destroys the dialog.
			GeneUtil._EventDelegate.Set(btnReturn.onClick, delegate() { OnBtnReturn(); });
			GeneUtil._EventDelegate.Set(btnClose.onClick, delegate() { OnBtnReturn(); });
			
			selfDialog.Show(dialogparent);
		}
		
		/// <summary>
		/// Loads the BGM folder asynchronously. The callback then looks up an intro clip and a main
		/// clip by their full paths.
		/// </summary>
		private void LoadBGM()
		{
			string path = "/Archive/Sound/BGM/BGM_03/";
			string file1 = "BGM_03_intro";
			string file2 = "BGM_03";
			
			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(delegate() {
				AudioClip clip1 = asset.GetAudioClip(path + file1);
				AudioClip clip2 = asset.GetAudioClip(path + file2);
				// Music plays only when both clips were found and the same pair is not already
				// playing, so reopening the dialog does not restart it.
				if (clip1 && clip2) {
					if (!SoundUtil.IsPlayingSeparatedAudioClipBGM(clip1, clip2)) {
						SoundUtil.NextSeparatedBGM(clip1, clip2);
					}
				}
			});
		}
		
		/// <summary>
		/// Instantiates the dialog prefab from Resources and returns its component. Callers set
		/// fields on it and then call Show.
		/// </summary>
		public static SacrificeWarriorResultDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/SacrificeWarriorResult");
			return Util.GetComponent<SacrificeWarriorResultDialog>(prefab);
		}
	}
}
