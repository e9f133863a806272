/*
 * Drives the prayer detail screen as a plain object, not a component. The constructor builds a
 * task tree with fade, skit and detail dialog tasks. Start stores the prayer list and the parents,
 * initialises the skit data, opens the detail dialog with OnEndPrayerDetailDialog as its end
 * callback and shows the help dialog. Clear stops voices and tasks and tears all of this down, and
 * it also runs when the detail dialog ends.
 */
using Prirerex;
using System;
using UnityEngine;

namespace Game {

	/// <summary>
	/// 祈り人詳細 UIの制御
	/// </summary>
	public class PrayerDetailController {
		//============================================================
		// プライベートフィールド
		//============================================================

		/// <summary>
		/// 契りを交わすボタンが押されました
		/// </summary>
		public Action<WebAPIData.EpisodeList> onReleaseEpisode;

		// タスク
		TaskRootNode	taskRootNode;
		// 終了時に呼び出されるデリゲート
		Action	endAction;
		// 祈り人情報
		PRPrayerInfo[] prayerInfos;
		// ヘルプコンテンツ
		NewHelpDialog helpDialog;
		// 現在の祈り人INDEX
		int currentIndex;

		//============================================================
		// コンストラクタ
		//============================================================
		public PrayerDetailController() {
			// SKITデータ
			skitData = new SkitData();

			// タスク初期化
			taskRootNode = new TaskRootNode();
			// skitData is assigned above, before the tasks that receive this controller are built.
			taskRootNode.AddChildNode( new FadeTask() );
			taskRootNode.AddChildNode( new SkitTask( this ) );
			taskRootNode.AddChildNode( new PrayerDetailDialogTask( this ) );
		}
		//============================================================
		// パブリックメソッド
		//============================================================
		/// <summary>
		/// 祈り人詳細ダイアログ
		/// </summary>
		public PRPrayerDetailDialog prayerDetailDialog {
			get;
			private set;
		}

		/// <summary>
		/// ダイアログ表示する場所の親
		/// </summary>
		public DialogParent dialogParent {
			get;
			private set;
		}

		/// <summary>
		/// ルートとなるGameObject
		/// </summary>
		public GameObject rootGameObject {
			get;
			private set;
		}

		/// <summary>
		/// The help and detail dialogs are null-checked and then set to null, so a second call
		/// skips them. endAction is dropped without being run.
		/// </summary>
		public void Clear() {
			SoundUtil.StopVoiceAll();
			// タスククリア
			taskRootNode.Quit();
			// ヘルプ終了
			if( helpDialog != null ) {
				helpDialog.EndDialog();
				helpDialog = null;
			}
			// 表示GameObjectの削除
			if( prayerDetailDialog != null ) {
				prayerDetailDialog.HideAndDestroy();
				prayerDetailDialog = null;
			}
			// SKITデータ
			skitData.Clear();
			// 終了通知
			endAction = null;
			// ダイアログ表示する場所の親
			dialogParent = null;
			// 祈り人情報のリスト
			prayerInfos = null;
			// 現在表示している祈り人のインデックス
			currentIndex = 0;
		}

		/// <summary>
		/// 開始
		/// </summary>
		public void Start( PRPrayerInfo[] prayerinfos, int current, DialogParent dialogparent, GameObject root, Action end ) {
			SoundUtil.StopVoiceAll();
			// パラメータの設定
			prayerInfos = prayerinfos;
      currentIndex = current;
			dialogParent = dialogparent;
			rootGameObject = root;
			endAction = end;

			// SKITデータ初期化
			skitData.Initialize();

			// 詳細画面表示
			prayerDetailDialog = PRPrayerDetailDialog.MakeDialog();
			prayerDetailDialog.Show( dialogParent, prayerInfos, currentIndex, OnEndPrayerDetailDialog );

			// ヘルプ表示
			helpDialog = NewHelpDialog.create( "HelpPrayerMemory" );
			helpDialog.Show( dialogParent );

			// The dialog task receives SetCurrent(null) after the detail and help dialogs are
			// open.
			taskRootNode.GetChild<PrayerDetailDialogTask>(true).SetCurrent(null);
		}

		/// <summary>
		/// エピソード解放を通知
		/// </summary>
		public void InvokeReleaseEpisode(SkitEpisodeInfo info)
		{
			if(onReleaseEpisode != null)
			{
				// Only the episode's master record, a WebAPIData.EpisodeList, reaches the
				// listener. Nothing happens when no listener is set.
				onReleaseEpisode(info.master);
			}
		}

		/// <summary>
		/// SKITデータ
		/// </summary>
		public SkitData skitData {
			get;
			private set;
		}

		/// <summary>
		/// プリレーションダイアログが終了した
		/// </summary>
		void OnEndPrayerDetailDialog() {
			// endAction is copied first because Clear sets it to null. The copy runs after
			// everything has been torn down.
			var saveEndAction = endAction;
			Clear();
			if( saveEndAction != null ) {
				saveEndAction();
			}
		}
	}
}
