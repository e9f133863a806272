/*
 * Loads one asset bundle for a path as a Container. It waits for the table, then downloads an
 * outer bundle whose "data" TextAsset holds encrypted bytes, using the cache or not. It decrypts
 * those bytes on a worker thread through AssetBundleDecryptAsync and builds the real bundle from
 * memory through the shared creation queue. Each stage hands control to the next through a
 * callback, and InvokeEndCallback reports the outcome to the endAction given to LoadStart at most
 * once. LoadCancel cancels every stage, Destruct unloads the finished bundle, and LoadObject,
 * GetString and GetBytes read from it.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Prirerex
{
namespace Asset
{
public class AssetBundleContainer : Container
{
	UnityEngine.AssetBundle assetBundle;
	AssetBundleLoader assetBundleLoader;
	AssetBundleContainerFactory containerFactory;
	AssetBundleTable assetBundleTable;
	AssetBundleCreateFromMemory assetBundleCreateFromMemory;
	AssetBundleDecryptAsync assetBundleDecryptAsync;
	string assetPath;
	Action<bool, string> endAction;
	/// <summary>
	/// Bundle size from the table; it is the scale used by GetLoadedSize.
	/// </summary>
	int containerSize;

	public AssetBundleContainer(AssetBundleContainerFactory factory)
	{
		containerFactory = factory;
		assetBundleTable = factory.assetBundleTable;
		assetBundleLoader = new AssetBundleLoader();
		assetBundleCreateFromMemory = new AssetBundleCreateFromMemory();
		assetBundleDecryptAsync = new AssetBundleDecryptAsync();
		assetBundle = null;
		assetPath = string.Empty;
		containerSize = 0;
	}
	
	public override void Destruct()
	{
		assetPath = string.Empty;
		if(assetBundle != null){
			// The factory setting decides whether objects already loaded from the bundle are
			// destroyed as well.
			assetBundle.Unload(containerFactory.unloadAllLoadedObjects);
			assetBundle = null;
		}
	}
	
	public override void LoadStart(string assetpath, Action<bool, string> endaction)
	{
		Log.Assert(assetBundle == null); // すでにロードしてある
		Log.Assert(!assetBundleLoader.nowLoading, "ロード中"); // ロード中のまた開始してはならない
		assetPath = assetpath;
		endAction = endaction;
		// The rest of the load continues in OnAssetBundleTableReady once the table is ready.
		assetBundleTable.WaitReady(OnAssetBundleTableReady);
	}
	
	public override void LoadCancel()
	{
		assetPath = string.Empty;
		endAction = null;
		assetBundleDecryptAsync.Cancel();
		assetBundleLoader.LoadCancel();
		assetBundleCreateFromMemory.LoadCancel();
		// Removing the ready action keeps a cancelled load from starting when the table becomes
		// ready later.
		assetBundleTable.RemoveReadyAction(OnAssetBundleTableReady);
		containerSize = 0;
	}
	
	public override int GetLoadedSize()
	{
		// Only the download stage feeds this value. Example: progress 0.4 of 5000 gives 2000. The
		// clamp keeps the result between 0 and containerSize.
		int size = (int)(assetBundleLoader.progress * containerSize);
		return Util.Clamp(size, 0, containerSize);
	}
	
	void OnAssetBundleTableReady()
	{
		// When no bundle exists for this exact path but the table contains an asset for it, the
		// load reports success without a bundle, and LoadObject then returns null.
		if(!assetBundleTable.ExistsAssetPath(assetPath)){
			if(assetBundleTable.ContainsAnyAsset(assetPath)) {
				InvokeEndCallback(true, null);
			}
			else {
				InvokeEndCallback(false, string.Format("\"{0}\"はロードできません。存在しないアセットバンドルを指定している", assetPath));
			}
			return;
		}
		containerSize = containerFactory.ContainerSize(assetPath);
		string url = assetBundleTable.GetAssetBundleURL(assetPath);
		// With caching on, the table's version and crc let Unity reuse a cached copy of the file.
		if(containerFactory.useCaching){
			AssetBundleTable.FileData fd = assetBundleTable.GetFileDataFromAssetPath(assetPath);
			assetBundleLoader.LoadFromCacheOrDownload(url, fd.version, fd.crc, OnAssetBundleLoadEnd);
		}
		else {
			assetBundleLoader.LoadFromDownload(url, OnAssetBundleLoadEnd);
		}
	}
	
	void OnAssetBundleLoadEnd(AssetBundle encrypt_assetbundle)
	{
		if(encrypt_assetbundle == null){
			InvokeEndCallback(false, assetBundleLoader.errorMessage);
			return;
		}
		// The outer bundle must contain a TextAsset named "data"; anything else fails the load.
		TextAsset text = (TextAsset)encrypt_assetbundle.Load("data", typeof(TextAsset));
		
		if(text == null){
			encrypt_assetbundle.Unload(true);
			InvokeEndCallback(false, string.Format("\"{0}\"の\"data\"ファイルをロードできません", assetPath));
			return;
		}
		
		// メモリリソースを解放
		byte[] bytes = text.bytes;
		// The outer bundle is unloaded as soon as its bytes are taken, before the decryption
		// starts.
		encrypt_assetbundle.Unload(true);
		encrypt_assetbundle = null;
		
		// 暗号解読
		assetBundleDecryptAsync.Decrypt(bytes, delegate(byte[] _decrypt_bytes) {
			assetBundleCreateFromMemory.Load(_decrypt_bytes, delegate(AssetBundle _decrypt_assetbundle) {
				assetBundle = _decrypt_assetbundle;
				if(assetBundle == null){
					InvokeEndCallback(false, string.Format("\"{0}\"の\"data\"ファイルをアセットバンドルとして作成できません。", assetPath));
					return;
				}
				// Success here passes an empty string as the message, while the table-only success
				// path passes null.
				InvokeEndCallback(true, string.Empty);
			});
			_decrypt_bytes = null;
		});
		
		// メモリリソースを解放
		bytes = null;
	}

	void InvokeEndCallback(bool success, string message)
	{
		if(endAction != null){
			// The action is cleared before the call, so each load reports once, and a cancel
			// beforehand drops the report.
			var action = endAction;
			endAction = null;
			action(success, message);
		}
	}
	
	public override UnityEngine.Object LoadObject(string name, Type type)
	{
		if(assetBundle == null){
			return null;
		}
		return assetBundle.Load(name, type);
	}
	
	public override string GetString(string name)
	{
		TextAsset ta = LoadObject(name, typeof(TextAsset)) as TextAsset;
		if(ta == null){
			return null;
		}
		return ta.ToString();
	}
	
	public override byte[] GetBytes(string name)
	{
		TextAsset ta = LoadObject(name, typeof(TextAsset)) as TextAsset;
		if(ta == null){
			return null;
		}
		return ta.bytes;
	}
}
} // namespace Prirerex.Asset
} // namespace Prirerex
