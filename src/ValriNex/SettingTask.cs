/*
 * Shows the settings screen. OnReady loads the setting scene additively, and the load callback
 * copies the current sound and debug settings into the UI, subscribes to its events and signals
 * ReadyEnd. Any UI change writes all values back at once, the back button fades to the title task,
 * and OnExit destroys the UI and any open dialog.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// ゲーム設定タスク
	/// </summary>
	public class SettingTask : Prirerex.TaskNode
	{
		public override void OnReady(Prirerex.TaskTransitionInfo info)
		{
			ActionPartRoot.Get().SceneLoad<ActionSettingUI>(
				ActionPartSceneType.ActionSetting,
				this.OnSceneLoadEnd,
				Prirerex.SceneLoader.LoadType.Additive
			);
		}

		/// <summary>
		/// ゲーム設定シーンのロード終了
		/// </summary>
		void OnSceneLoadEnd(ActionSettingUI settingui)
		{
			settingUI = settingui;

			//
			// UIの初期値を今の設定に合わせる
			//

			settingUI.seVolume       = SoundVolumeSetting.seVolume;
			settingUI.bgmVolume      = SoundVolumeSetting.bgmVolume;
			settingUI.voiceVolume      = SoundVolumeSetting.voiceVolume;
			settingUI.debugKeyType   = ActionDebugSetting.debugKeyType;
			settingUI.showFPS        = ActionDebugSetting.showFPS;
			settingUI.bossHP        = ActionDebugSetting.bossHP;
			
			//設定変更時に通知される
			settingUI.onChange += this.OnChange;
			
			//戻るボタンが押されたとき
			settingUI.onBack += this.OnBack;
			settingUI.onCacheClear += this.OnCacheClear;
			
			//おわり
			ReadyEnd();
		}
		
		public override void OnExit(Prirerex.TaskTransitionInfo info)
		{
			GameObject.Destroy(settingUI.gameObject);
			
			if(null != messageDialog) {
				messageDialog.HideAndDestroy();
				messageDialog = null;
			}
		}

		void OnCacheClear()
		{
			Prirerex.Log.Info("キャッシュクリア");
			// Clears Unity's asset bundle cache, then shows a dialog reporting it.
			UnityEngine.Caching.CleanCache();

			messageDialog = ActionMessageDialog.MakeDialog();
			messageDialog.text = "アセットバンドルのキャッシュをクリアしました。";
			messageDialog.Show(settingUI.dialogParent, null);
		}

		void OnChange()
		{
			SoundVolumeSetting.bgmVolume    = settingUI.bgmVolume;
			SoundVolumeSetting.seVolume     = settingUI.seVolume;
			SoundVolumeSetting.voiceVolume    = settingUI.voiceVolume;
			// Volumes are pushed to SoundUtil at once; the debug values are read by ActionPartTask
			// the next time a stage becomes ready.
			SoundVolumeSetting.ApplyVolumeToSoundUtil();

			ActionDebugSetting.debugKeyType = settingUI.debugKeyType;
			ActionDebugSetting.showFPS      = settingUI.showFPS;
			ActionDebugSetting.bossHP		= settingUI.bossHP;

		}

		void OnBack()
		{
			this.GetSibling<Game.FadeTask>(true).SetCurrentTo(
				this.GetSibling<ActionTitleTask>(true)
			);
		}

		private ActionSettingUI settingUI;
		private ActionMessageDialog messageDialog;
	}
}
