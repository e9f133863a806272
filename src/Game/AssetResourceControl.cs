/*
 * Ties asset initialization and load-error watching together: the static constructor builds both
 * helpers and routes the watcher's title request to OnTitle, Initialize starts watching before
 * loading, and Clear resets the asset store, the watcher and any pending completion callback.
 */
using System;
using Prirerex;


namespace Game
{
	/// <summary>
	/// アセット初期化及びアセットエラー制御を行う
	/// </summary>
	public static class AssetResourceControl
	{
		// アセット初期化
		static AssetResourceInitializer assetResourceInitializer;

		// アセットエラー制御
		static AssetResourceErrorWatch errorWatch;

		static AssetResourceControl()
		{
			assetResourceInitializer = new AssetResourceInitializer();
			errorWatch = new AssetResourceErrorWatch();
			errorWatch.onTitle += OnTitle;
		}

		/// <summary>
		/// アセット初期化開始
		/// </summary>
		public static void Initialize( Action end )
		{
			errorWatch.Start();
			assetResourceInitializer.Start( end );
		}

		/// <summary>
		/// アセットのクリア処理
		/// </summary>
		public static void Clear()
		{
			AssetResource.Clear();
			errorWatch.Clear();
			assetResourceInitializer.Clear();
		}

		/// <summary>
		/// タイトル遷移
		/// </summary>
		static void OnTitle()
		{
			// Without a root there is no task tree to quit, so the request is dropped.
			if( Root.Get() == null ) return;

			var taskroot = Root.Get().taskRootNode;

			taskroot.Quit();

			taskroot.GetChild<FadeTask>().SetCurrentTo( taskroot.GetChild<TitleTask>(), null );
		}
	}
}
