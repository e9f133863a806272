/*
 * Loads one asset bundle through Unity's WWW, either as a fresh download or through Unity's cache
 * keyed by URL and version. A frame coroutine polls the request and updates progress. It fails the
 * load when progress stalls for timeoutMilliseconds, optionally checks the cache entry, and then
 * calls LoadEnd. LoadEnd disposes the WWW, sets errorMessage and hands the bundle, or null, to the
 * end action once. nowLoading is true while a WWW exists, and both LoadEnd and LoadCancel clear
 * it, so the loader can start another load.
 */
using System;
using UnityEngine;
using System.Collections;
using Prirerex;

namespace Prirerex
{
namespace Asset
{

/// <summary>
/// アセットバンドルを1つロードする
/// 
/// UnityのWWWを使用しています。
/// 
/// 使い方:
/// 1. LoadFromDownload() またはLoadFromCacheOrDownload() でロード開始
/// 2. ロード終了時に終了アクションが呼ばれる。失敗した場合はnullが渡され、errorMessageにエラーが入る
/// 3. ロードをキャンセルする場合はLoadCancel()を呼ぶ
/// 4. キャッシュはUnityのキャッシュ機能で行います
/// 
/// cachingCheckOnLoadFromCacheOrDownload
/// ダウンロード終了後にCachingチェックを行い、チェックが失敗した場合はロード失敗とする。
/// </summary>
public class AssetBundleLoader
{
    const int ProgressLogIntervalMilliseconds = 1000; // ProgressをLogに表示する間隔(ms)

	UnityEngine.WWW www;
	FrameCoroutine frameCoroutine;
	Action<AssetBundle> endAction;
	string assetBundleURL;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public AssetBundleLoader()
	{
		frameCoroutine = new FrameCoroutine();
		errorMessage = null;
		timeoutMilliseconds = 30000;
		assetBundleURL = string.Empty;
		progress = 0;
		cachingCheckOnLoadFromCacheOrDownload = false;
	}
	
	/// <summary>
	/// エラーメッセージです。
	/// ロードの開始時にnullが入り、ロード失敗した場合のみエラーが入ります。
	/// </summary>
	public string errorMessage{get; private set;}

	/// <summary>
	/// ロード中
	/// ロード開始からロード成功・失敗までがtrue
	/// </summary>
	public bool nowLoading{get{return www != null;}}
	
	/// <summary>
	/// ダウンロード中に無通信となった場合にタイムアウトエラーを返すミリセカンド
	/// デフォルトは30秒
	/// </summary>
	public int timeoutMilliseconds{get; set;}
	
	/// <summary>
	/// キャッシュのダウンロード終了確認有効
	/// ダウンロード終了後にCachingチェックを行い、チェックが失敗した場合はロード失敗とする。
	/// </summary>
	public bool cachingCheckOnLoadFromCacheOrDownload{
		get;
		set;
	}

    /// <summary>
	/// キャッシュを使わずにダウンロードして読み込みます。
	/// </summary>
	/// <param name="url">アセットバンドルパス</param>
	/// <param name="action">終了アクション</param>
	public void LoadFromDownload(string url, Action<AssetBundle> action)
	{
		Log.Assert(!nowLoading, "すでにロード中");
		
		errorMessage = null;
		endAction = action;
		// A random number from 0 to 10000 is added as a query string, so repeated requests usually
		// go to a different URL.
		assetBundleURL = string.Format("{0}?{1}", url, (int)(UnityEngine.Random.value * 10000));
		
		Log.Info("url:{0}", assetBundleURL);
		
		www = new UnityEngine.WWW(assetBundleURL);
		progress = 0;
		frameCoroutine.Start(LoadCoroutine(false, -1));
	}
	
	/// <summary>
	/// キャッシュがすでにあれば復元し、なければダウンロードしてから読み込みます。
	/// </summary>
	/// <param name="url">アセットバンドルパス</param>
	/// <param name="version">バージョン番号</param>
	/// <param name="crc">ファイルのCRC</param>
	/// <param name="action">終了アクション</param>
	public void LoadFromCacheOrDownload(string url, int version, uint crc, Action<AssetBundle> action)
	{
		Log.Assert(!nowLoading, "すでにロード中");
		
		errorMessage = null;
		endAction = action;
		// The version is added as the query string, and this same string is later passed to
		// MarkAsUsed, so the cache checks match what was stored.
		assetBundleURL = string.Format("{0}?{1}", url, version);

		Log.Info("url:{0}", assetBundleURL);
		
		progress = 0;
		www = UnityEngine.WWW.LoadFromCacheOrDownload(assetBundleURL, version, crc);
		frameCoroutine.Start(LoadCoroutine(true, version));
	}
	
	/// <summary>
	/// ロード処理のキャンセル。
	/// 必ずDispose()を呼びます。
	/// </summary>
	public void LoadCancel()
	{
		if(!nowLoading) return;
		// A request that finished successfully may hold a bundle, which is unloaded before the
		// request is disposed.
		if(www.isDone && www.error == null){
			www.assetBundle.Unload(true);
		}
		www.Dispose();
		Log.Warning("Dispose");
		www = null;
		endAction = null;
		assetBundleURL = string.Empty;
		progress = 0;
		frameCoroutine.Clear();
	}
	
	#region ロード進捗取得
	/// <summary>
	/// 0～1.0のダウンロードの進捗。
	/// </summary>
	public float progress{get;private set;}
	#endregion
	
	#region コルーチン
	IEnumerator LoadCoroutine(bool usecaching, int version)
	{
		progress = 0;
		// update_time marks the last time progress rose, and log_time the last progress log line.
		DateTime update_time = DateTime.Now;
		DateTime log_time = DateTime.Now;
		
		// Cachingを使う場合は準備ができるまで待つ
		if(usecaching){
			while(!Caching.ready)
				yield return 0; // Wait until the cache is ready
		}
		
		// タイムアウトorロード完了まで待つ
		while(!www.isDone){
			// 進捗状況が進んだらタイムアウトの時間を伸ばす
			if(progress < www.progress){
				update_time = DateTime.Now;
				progress = www.progress;
			}
			// 進まなかったらタイムアウトでロード失敗
			if((MillisecondsFrom((update_time))) >= timeoutMilliseconds){
				string msg = string.Format("Progress Error {0} url:{1}", MillisecondsFrom(update_time), this.assetBundleURL);
				LoadEnd(msg);
				yield break;
			}
			// ログ表示
			if(MillisecondsFrom(log_time) >= ProgressLogIntervalMilliseconds){
				log_time = DateTime.Now;
				Log.Info("progress:{0} stoptime:{1}", www.progress, MillisecondsFrom(update_time));
			}
			yield return 0;
		}

		// Only a successful cached load is checked; with the check on, a URL and version pair
		// missing from the cache turns the load into a failure.
		if(www.isDone && www.error == null && usecaching){
			if(this.cachingCheckOnLoadFromCacheOrDownload){
				if(!Caching.MarkAsUsed(assetBundleURL, version)){
					string msg = string.Format("Caching Failure url:{0}", assetBundleURL);
					LoadEnd(msg);
					yield break;
				}
			}
			else {
				// isDoneの瞬間はディスクキャッシュ保存中の可能性があり、その間にDisposeされると、キャッシュが無効になってるので、キャッシュ済みにしておく
				Caching.MarkAsUsed(assetBundleURL, version);
			}
		}
		
		progress = 1f;
		
		// ロード処理終了
		if(www.isDone && www.error == null && www.assetBundle != null){
			LoadEnd(null);
		}
		else {
			string msg = string.Format("AssetBundle Load Failure assetBundleURL:{0}", assetBundleURL);
			LoadEnd(msg);
		}
		yield break;
	}
	
	void LoadEnd(string message)
	{
		AssetBundle assetbundle;
		if(message == null){
			// ロードに成功
			errorMessage = null;
			assetbundle = www.assetBundle;
		}
		else {
			// ロード失敗
			this.errorMessage = message;
			assetbundle = null;
			Log.Warning("LoadFailure assetBundleURL:{0} errorMessage:{1}", assetBundleURL, this.errorMessage);
			// アセットバンドルがロード出来てしまったものがあればアンロード
			if(www.isDone && www.error == null && www.assetBundle != null){
				www.assetBundle.Unload(true);
			}
		}
		www.Dispose();
		www = null;
		assetBundleURL = string.Empty;
		if(endAction != null){
			Action<AssetBundle> a = endAction;
			// The action is cleared before the call, so the callback can start a new load on this
			// loader.
			endAction = null;
			a(assetbundle);
		}
	}
	
	// 指定日時から現在日時でミリセカンドを取得
	int MillisecondsFrom(DateTime date)
	{
		return (int)(DateTime.Now - date).TotalMilliseconds;
	}
	#endregion
}
} // namespace Prirerex.Asset
} // namespace Prirerex
