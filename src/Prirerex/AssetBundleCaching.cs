/*
 * Builds a list of asset bundles from the table that the container loader has not loaded and
 * Unity's cache does not hold, then downloads them one at a time so that each lands in the cache.
 * CollectDownloadList runs a frame coroutine that fills downloadList and alreadyDownloadedList,
 * and clears collectDownloadListFlg when it ends. StartDownload must wait for that: it asserts the
 * flag is clear and that no download is running, then NextDownload chains each load's callback
 * into the next call. progress weighs finished entries, plus the part of the current load done, by
 * file size. Clear cancels any load in flight and resets the lists, flags and callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex.Asset;

namespace Prirerex
{
/// <summary>
/// 指定したアセットバンドルのキャッシュをすべて保存します。
/// 
/// 使い方
/// 1. CollectDownloadList() ... ダウンロードリストを作成
/// 2. StartDownload() ... ダウンロード開始
/// 3. progress ... ダウンロードの進捗
/// 4. 破棄時はClear()が必要
/// </summary>
public class AssetBundleCaching
{
	public enum DownloadStatus
	{
		Success,
		LoadFailure,
		CachingFailure,
	}
	AssetBundleTable assetBundleTable;
	ContainerLoader containerLoader;
	class Entry
	{
		public Prirerex.Asset.AssetBundleTable.FileData fileData;
		public string url;
	}
	/// <summary>
	/// Entries missing from the cache, in download order; downloadIndex points at the next one to
	/// fetch.
	/// </summary>
	List<Entry> downloadList;
	/// <summary>
	/// Entries known to be cached, including ones downloaded in this run;
	/// CheckAlreadyCachingAssetBundles checks them again to catch cache entries that have
	/// disappeared.
	/// </summary>
	List<Entry> alreadyDownloadedList;
	FrameCoroutine collectFrameCoroutine;
	System.Action<DownloadStatus> downloadEndAction;
	bool collectDownloadListFlg;
	bool downloadFlg;
	int downloadIndex;
	/// <summary>
	/// Failed attempts for the current entry only; it is reset after each success.
	/// </summary>
	int retryCount;
	AssetBundleLoader assetBundleLoader;

	public AssetBundleCaching(AssetBundleTable table, ContainerLoader loader)
	{
		collectFrameCoroutine = new FrameCoroutine();
		downloadList = new List<Entry>();
		alreadyDownloadedList = new List<Entry>();
		containerLoader = loader;
		assetBundleTable = table;
		assetBundleLoader = new AssetBundleLoader();
		// With this set, the loader reports a download that did not end up in the cache as a
		// failure, so every success below means the file is cached.
		assetBundleLoader.cachingCheckOnLoadFromCacheOrDownload = true;
		errorMessage = null;
		// A value of 2 allows up to three attempts per file: the first one plus two retries.
		downloadRetryMax = 2;
		retryCount = 0;
	}
	
	public void Clear()
	{
		errorMessage = null;
		collectFrameCoroutine.Clear();
		assetBundleLoader.LoadCancel();
		downloadIndex = 0;
		collectDownloadListFlg = false;
		downloadFlg = false;
		downloadList.Clear();
		alreadyDownloadedList.Clear();
		downloadEndAction = null;
		errorMessage = null;
		retryCount = 0;
	}

	public string errorMessage{get; private set;}
	public int downloadRetryMax{get; private set;}
	
	/// <summary>
	/// アセットバンドルのロードリストを作成
	/// </summary>
	public void CollectDownloadList(System.Action end)
	{
		Clear();
		collectDownloadListFlg = true;
		collectFrameCoroutine.Start(CollectNeedCachingAssetBundle(end));
	}
	
	/// <summary>
	/// ロードリスト生成後にダウンロード開始
	/// </summary>
	public void StartDownload(System.Action<DownloadStatus> end)
	{
		Log.Assert(!collectDownloadListFlg, "CollectDownloadList実行中");
		Log.Assert(!downloadFlg, "ダウンロード実行中");
		downloadFlg = true;
		downloadIndex = 0;
		retryCount = 0;
		downloadEndAction = end;
		errorMessage = null;
		NextDownload();
	}
	
	public int downloadListCount{
		get{
			return downloadList.Count;
		}
	}
	
	public long downloadListTotalSize{
		get{
			long size = 0;
			foreach(Entry ent in downloadList){
				size += ent.fileData.size;
			}
			return size;
		}
	}
	
	public float progress{
		get{
			long current_size = 0;
			// Example: sizes 100, 200 and 300, downloadIndex 1, loader progress 0.5 gives 100 +
			// 0.5*200 = 200 of 600, so 0.33.
			for(int i=0; i<downloadIndex && i<downloadList.Count; i++){
				current_size += downloadList[i].fileData.size;
			}
			if(assetBundleLoader.nowLoading){
				if(downloadIndex < downloadList.Count){
					current_size += (long)(assetBundleLoader.progress * downloadList[downloadIndex].fileData.size);
				}
			}
			float p = 0;
			// An empty list has a total of zero, so progress stays 0 and there is no division by
			// zero.
			if(downloadListTotalSize > 0){
				p = (float)current_size / downloadListTotalSize;
			}
			p = System.Math.Min(1f, p);
			return p;
		}
	}
	
	IEnumerator CollectNeedCachingAssetBundle(System.Action end)
	{
		downloadList.Clear();
		alreadyDownloadedList.Clear();
		
		while(!Caching.ready)
			yield return 0; // Wait until the cache is ready
		while(!assetBundleTable.isReady)
			yield return 0; // Wait until the table is ready

		int i=0;
		while(i<assetBundleTable.tableSize)
		{
			Entry ent = new Entry();
			ent.fileData = assetBundleTable.GetFileDataAt(i);
			ent.url = assetBundleTable.GetAssetBundleURL(assetBundleTable.GetFileDataAt(i).assetPath);
			// 既ロードのパスなら除外
			if(containerLoader.IsLoaded(ent.fileData.assetPath)){
				Log.Info("Already Loaded assetPath:{0}", ent.fileData.assetPath);
			}
			else {
				// キャッシュされているかどうかをチェック
				if(!Caching.MarkAsUsed(ent.url, ent.fileData.version)){
					downloadList.Add(ent);
				}
				else {
					alreadyDownloadedList.Add(ent);
				}
				
				// 10個毎に1フレーム開ける
				if(i%10 == 0){
					yield return 0;
				}
			}
			i++;
		}
		
		collectDownloadListFlg = false;
		if(end != null){
			end();
		}
	}
	
	void NextDownload()
	{
		// The cached list is checked again at the end of the list, when downloadIndex+1 is a
		// multiple of 20 (index 19, 39, ...) and before every retry; any missing entry ends the
		// run with CachingFailure.
		if(downloadIndex >= downloadList.Count || (downloadIndex+1)%20 == 0 || retryCount > 0){
			if(!CheckAlreadyCachingAssetBundles()){
				InvokeEndDownloadEnd(DownloadStatus.CachingFailure);
				return;
			}
		}
		
		if(downloadIndex >= downloadList.Count){
			InvokeEndDownloadEnd(DownloadStatus.Success);
			return;
		}
		
		Entry ent = downloadList[downloadIndex];
		assetBundleLoader.LoadFromCacheOrDownload(ent.url, ent.fileData.version, ent.fileData.crc, delegate(AssetBundle _assetbundle){
			bool flg = true;
			if(_assetbundle == null){
				// A null bundle retries the same entry without advancing downloadIndex; once the
				// retries run out, the loader's message is kept and the run ends with LoadFailure.
				if(retryCount < downloadRetryMax){
					retryCount++;
					Log.Info("retryCount:{0} url:{1}", retryCount, ent.url);
					NextDownload();
				}
				else {
					errorMessage = assetBundleLoader.errorMessage;
					InvokeEndDownloadEnd(DownloadStatus.LoadFailure);
				}
			}
			else {
				Log.Assert(Caching.MarkAsUsed(ent.url, ent.fileData.version) == flg, "url:{0} がキャッシュされていない", ent.url);
				alreadyDownloadedList.Add(ent);
				downloadIndex++;
				retryCount = 0;
				// Only the cached file is needed, so the bundle and its objects are released at
				// once.
				_assetbundle.Unload(true);
				NextDownload();
			}
		});
	}
	
	void InvokeEndDownloadEnd(DownloadStatus status)
	{
		downloadFlg = false;
		// The callback is cleared before it is invoked, so a StartDownload called from inside it
		// keeps its new callback.
		var act = downloadEndAction;
		downloadEndAction = null;
		if(act != null){
			act(status);
		}
	}
	
	bool CheckAlreadyCachingAssetBundles()
	{
		foreach(Entry ent in alreadyDownloadedList){
			if(!Caching.MarkAsUsed(ent.url, ent.fileData.version)){
				Log.Warning("キャッシュされていない assetPath:{0} size:{1}", ent.fileData.assetPath, ent.fileData.size);
				// Only the first missing entry is recorded, because the loop stops there.
				errorMessage = string.Format("キャッシュされていない assetPath:{0} size:{1}", ent.fileData.assetPath, ent.fileData.size);
				return false;
			}
		}
		return true;
	}
}

} // namespace Prirerex
