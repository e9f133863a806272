/*
 * Turns byte arrays into asset bundles one at a time through a static queue shared by all callers.
 * Each AssetBundleCreateFromMemory tracks the serial of its single pending request, so a new Load
 * or LoadCancel drops the earlier one. The queue coroutine runs while entries remain and creates
 * the bundle for the front entry. It passes the bundle to that entry's callback only if the entry
 * was not cancelled in the meantime; otherwise the bundle is unloaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex.Asset;

namespace Prirerex
{
/// <summary>
/// AssetBundleをメモリから作成する
/// 一つのパスに対応
/// </summary>
public class AssetBundleCreateFromMemory
{
	int loadSerial;
	
	public AssetBundleCreateFromMemory()
	{
		// -1 means nothing is pending; serials begin at 1, so a cancel with -1 finds no entry.
		loadSerial = -1;
	}

	public void Load(byte[] bytes, Action<AssetBundle> action)
	{
		LoadCancel();
		loadSerial = AssetBundleCreateFromMemoryQueue.Load(bytes, action);
	}
	
	public void LoadCancel()
	{
		AssetBundleCreateFromMemoryQueue.LoadCancel(loadSerial);
		loadSerial = -1;
	}
}

/// <summary>
/// キュー形式でAssetBundleをメモリから作成する
/// </summary>
public static class AssetBundleCreateFromMemoryQueue
{
	class Entry
	{
		public byte[] bytes;
		public Action<AssetBundle> action;
		public int serial;
		public void Clear()
		{
			bytes = null;
			action = null;
			serial = 0;
		}
	}
	
	static int nextSerial;
	static List<Entry> entryList;
	static FrameCoroutine frameCoroutine;
	
	static AssetBundleCreateFromMemoryQueue()
	{
		entryList = new List<Entry>();
		nextSerial = 0;
		frameCoroutine = new FrameCoroutine();
	}

	public static int Load(byte[] bytes, Action<AssetBundle> action)
	{
		nextSerial++;
		Entry ent = new Entry();
		ent.bytes = bytes;
		ent.action = action;
		ent.serial = nextSerial;
		entryList.Add(ent);
		// A running coroutine loops until the list is empty and picks up new entries, so it is
		// started only when idle.
		if(!frameCoroutine.isWork){
			frameCoroutine.Start(LoadCoroutine());
		}
		return ent.serial;
	}
	
	public static void LoadCancel(int serial)
	{
		Entry ent = entryList.Find(_ent=>_ent.serial == serial);
		if(ent == null){
			return;
		}
		// Clearing drops the bytes and callback even if this entry is being created right now; the
		// coroutine then finds it gone and unloads the result.
		ent.Clear();
		entryList.Remove(ent);
	}
	
	static IEnumerator LoadCoroutine()
	{
		while(entryList.Count > 0){
			Entry now_ent = entryList[0];
			AssetBundleCreateRequest request = AssetBundle.CreateFromMemory(now_ent.bytes);
			while(!request.isDone){
				yield return 0;
			}
			AssetBundle assetbundle = request.assetBundle;
			// The entry is matched by reference, so a cancel during the wait sends the finished
			// bundle to the unload branch.
			if(entryList.Exists(_ent=>_ent == now_ent)){
				// ロード結果はACtionが呼ばれる前にキャンセルされている可能性がある為、現在リスト（entryList）にあるか調べる
				entryList.Remove(now_ent);
				if(now_ent.action != null){
					now_ent.action(assetbundle);
				}
				else {
					// An entry with no callback has no owner for the bundle, so the bundle is
					// unloaded.
					if(assetbundle != null){
						assetbundle.Unload(true);
					}
				}
			}
			else {
				if(assetbundle != null){
					assetbundle.Unload(true);
				}
			}
			now_ent.Clear();
		}
	}
}
} // namespace Prirerex
