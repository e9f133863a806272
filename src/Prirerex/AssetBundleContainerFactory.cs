/*
 * Configures and creates AssetBundleContainer objects and owns the AssetBundleTable they share.
 * Initialize copies the bundle directory URL from the settings. Ready loads the table, waits for
 * Unity's cache and runs the one-time cache wipe. When the table loaded, it also applies the
 * table's disk limit, and then it reports the table result. Containers read useCaching,
 * unloadAllLoadedObjects and ContainerSize from this object.
 */
using UnityEngine;
using System.Collections;

namespace Prirerex
{
namespace Asset
{
/// <summary>
/// AssetBundleContainerの設定と生成
/// </summary>
public class AssetBundleContainerFactory : IIndividualContainerFactory
{
	FrameCoroutine frameCoroutine;
	public AssetBundleContainerFactory(ContainerFactory f)
	{
		frameCoroutine = new FrameCoroutine();
		assetBundleTable = new AssetBundleTable(this);
		assetBundleDirectoryURL = string.Empty;
		useCaching = true;
		unloadAllLoadedObjects = false;
	}
	
	// 初期化
	public void Initialize()
	{
		assetBundleDirectoryURL = AssetResource.setting.assetBundleDirectoryURL;
	}

	// テーブルが読み込めたらActionしてロードできる状態にする
	public void Ready(System.Action<bool> action)
	{
		assetBundleTable.Load(delegate(bool _flg) {
			// Stops any cache wait left from an earlier Ready call before a new one starts.
			frameCoroutine.Clear();
			frameCoroutine.Start(CachingReadyWait(delegate(){
				// The cache-clear check runs whether or not the table loaded.
				ClearOldCaching();
				if(_flg){
					// キャッシュ容量の更新
					if(assetBundleTable.maximumAvailableDiskSpace >= 0){
						Caching.maximumAvailableDiskSpace = assetBundleTable.maximumAvailableDiskSpace;
						Log.Info("Update Caching.maximumAvailableDiskSpace:{0}", Caching.maximumAvailableDiskSpace);
					}
					else {
						Log.Info("NotUpdate Caching.maximumAvailableDiskSpace:{0}", Caching.maximumAvailableDiskSpace);
					}
				}
				if(action != null){
					action(_flg);
				}
			}));
		});
	}

	/// 終了処理
	public void Clear()
	{
		assetBundleTable.Clear();
		assetBundleDirectoryURL = string.Empty;
		frameCoroutine.Clear();
	}
	

	public Container MakeContainer(string path)
	{
		return new AssetBundleContainer(this);
	}
	
	public int ContainerSize(string path)
	{
		if(assetBundleTable.isReady){
			AssetBundleTable.FileData fd = assetBundleTable.GetFileDataFromAssetPath(path);
			if(fd != null){
				return (int)fd.size;
			}
		}
		// Returns 0 when the table is not ready or does not know the path, and the container then
		// reports no progress.
		return 0;
	}
	
	public string PathConvert(string path)
	{
		// Example: "ui/@icons/a/b" finds "/@" at 2, which moves to 3, so "ui/" is kept and
		// "@icons/a/b" becomes "@icons+a+b". Paths without "/@" come back unchanged.
		int r1_idx = path.IndexOf("/@");
		if(r1_idx < 0){
			return path;
		}
		r1_idx++;
		string path1 = path.Substring(0, r1_idx);
		string path2 = path.Substring(r1_idx).Replace('/', '+');
		return path1 + path2;
	}
	
	public string assetBundleDirectoryURL{get; set;}
	public bool useCaching{get; set;}
	public bool unloadAllLoadedObjects{get; set;}
	public AssetBundleTable assetBundleTable{get; private set;}
	
	// アセットバンドルのUnityバーション違いでのキャッシュクリア
	// 
	// Unityはバージョンが違うファイルが存在してもディスクの書き込み容量を空ける事をしない。
	// 古いバージョンを削除したい場合は次のような形でスクリプトから削除する
	// （この操作は、まだ一度も起動していないクライアントが起動し、初期ロードを行っている時点で行う）
	void ClearOldCaching()
	{
		// Any stored value other than 1, including none, wipes the cache once; the key is then set
		// to 1 and saved at once, so later starts skip this.
		if(PlayerPrefs.GetInt("AssetBundleCacheVersion", 0) != 1){
			// 古いキャッシュクリア
			Log.Warning("CachingClearCheck");
			Caching.CleanCache();
			PlayerPrefs.SetInt("AssetBundleCacheVersion", 1);
			PlayerPrefs.Save();
		}
	}
	
	IEnumerator CachingReadyWait(System.Action end)
	{
		while(!Caching.ready){
			yield return 0; // Wait until the cache is ready
		}
		if(end != null){
			end();
		}
	}
}
} // namespace Prirerex.Asset
}// namespace Prirerex
