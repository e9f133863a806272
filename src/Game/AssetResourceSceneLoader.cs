/*
 * Loads one scene asset through an AssetHolder and hands the scene's root object to a
 * caller-supplied action. A static slot records the loader that is currently loading, so only one
 * runs at a time. LoadAdditive fills that slot, and the static InvokeStageSceneLoadEnd later
 * routes the root to that loader's end action and empties the slot. loadProgress compares
 * AssetResource's remaining load size with the amount this load added. Clear releases the holder
 * and resets every field.
 */
using UnityEngine;

using Prirerex;
using Prirerex.Asset;

namespace Game
{
	public class AssetResourceSceneLoader
	{
		/// <summary>
		/// パートアセットローダーの読み込み状態
		/// </summary>
		private enum LoadStatus
		{
			None, //!< 未ロード
			Loading, //!< ロード中
			LoadEnd, //!< ロード完了
		}
		
		private static AssetResourceSceneLoader currentStageLoader = null; //!< 現在ロード状態にあるAssetResourceSceneLoader
		
		private AssetHolder assetHolder;
		private System.Action<GameObject> endAction; //!< ロード完了アクション
		/// <summary>
		/// This is the amount LoadAdditive added to AssetResource.loadRemainSize. When it is 0,
		/// loadProgress reports the load as complete.
		/// </summary>
		private int loadSize;
		private LoadStatus assetLoadStatus; //!< アセットの読み込み状態
		
		/// <summary>
		/// ロード中？
		/// </summary>
		public bool nowLoading { get { return (assetLoadStatus == LoadStatus.Loading); } }
		/// <summary>
		/// シーンアセットパス
		/// </summary>
		public string sceneAssetPath { get; private set; }
		
		/// <summary>
		/// ロードの進捗
		/// </summary>
		public float loadProgress {
			get {
				float ret;
				switch (assetLoadStatus)
				{
				case LoadStatus.None:
					ret = 0f;
					break;
				case LoadStatus.Loading:
				{
					// For example, with loadSize 60 and 15 still remaining, progress is 1 - 15/60
					// = 0.75.
					if( loadSize > 0 ) {
						// Other loads still queued can push the remaining size above loadSize, which
						// is why the result is clamped.
						ret = 1.0f - (float)AssetResource.loadRemainSize/(float)loadSize;
					}
					else {
						ret = 1f;
					}
					break;
				}
					
				case LoadStatus.LoadEnd:
					ret = 1f;
					break;
					
				default:
					Prirerex.Log.Error("不明な状態 loadStatus:{0}", assetLoadStatus);
					ret = 0f;
					break;
				}

				return Util.Clamp( ret, 0f, 1f );
			}
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AssetResourceSceneLoader()
		{
			assetHolder = AssetResource.MakeAssetHolder();
			assetLoadStatus = LoadStatus.None;
			sceneAssetPath = string.Empty;
		}
		
		/// <summary>
		/// アディティブシーンとしてロードする
		/// </summary>
		public void LoadAdditive( string assetpath, System.Action<GameObject> endaction )
		{
			Log.Assert(currentStageLoader==null, "別のActionPartSceneLoaderがロード中");
			Log.Assert (!nowLoading);
			
			assetLoadStatus = LoadStatus.Loading;
			endAction = endaction;
			currentStageLoader = this;
			
			assetHolder.AddLoadAsset( assetpath );
			// Sampled just before StartLoadAsset, so the difference taken afterwards counts only
			// what this load queued.
			int prevSize = AssetResource.loadRemainSize;
			
			sceneAssetPath = assetpath;
			assetHolder.StartLoadAsset(() => {
				// ロード完了
				assetLoadStatus = LoadStatus.LoadEnd;
				
				// Completion sets LoadEnd but does not call endAction, which waits for
				// InvokeStageSceneLoadEnd. In Simulation mode the scene is loaded additively by
				// its file name; in UnityFile mode nothing more is done here.
				if( AssetResource.setting.mappingType == MappingType.UnityFile ) {
					//カスタムアセットマッピング
					//失敗すると自動で表示されてるので何もしなくてOK
					
				} else if( AssetResource.setting.mappingType == MappingType.Simulation ) {
					//エディタでのアセットシュミレーション
					string fileName = PathUtil.GetFileName(assetpath);
					Application.LoadLevelAdditiveAsync(fileName);
					
				} else {
					Prirerex.Log.Error("AssetResourceSceneLoader 未対応");
				}
			} );
			
			loadSize = AssetResource.loadRemainSize-prevSize;
		}
		
		/// <summary>
		/// アセットのロード情報などをクリア
		/// </summary>
		public void Clear()
		{
			assetHolder.Clear();
			sceneAssetPath = string.Empty;
			
			// The static slot is emptied whichever loader holds it.
			currentStageLoader = null;
			assetLoadStatus = LoadStatus.None;
			endAction = null;
			loadSize = 0;
		}
		
		/// <summary>
		/// ステージシーンのロード完了処理
		/// </summary>
		private void StageSceneLoadEnd( GameObject root )
		{
			currentStageLoader = null;

			if( endAction != null ) {
				// endAction is cleared before it is called, so it runs at most once, even if the
				// callback starts a new load.
				var tmp = endAction;
				endAction = null;
				tmp( root );
			}
		}
		
		/// <summary>
		/// ロード完了処理を呼ぶ
		/// </summary>
		public static void InvokeStageSceneLoadEnd( GameObject root )
		{
			// When no loader is in progress, the call only logs a warning.
			if( currentStageLoader == null ) {
				Prirerex.Log.Warning("currentStageLoader is null");
				return;
			}
			
			currentStageLoader.StageSceneLoadEnd( root );
		}
		
		public static AssetResourceSceneLoader GetCurrent()
		{
			return currentStageLoader;
		}
	}
}
