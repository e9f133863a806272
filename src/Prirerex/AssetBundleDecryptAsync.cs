/*
 * Decrypts one byte array at a time on a thread-pool thread and hands the result back through a
 * frame coroutine that polls each frame. Decrypt cancels any earlier job first. The worker
 * publishes its result only if its DecryptData is still currentData, so the result of a replaced
 * or cancelled job is dropped. A decryption that throws is logged and delivered as null.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Threading;
using Prirerex.Asset;

namespace Prirerex
{
/// <summary>
/// アセットバンドルの暗号解除
/// スレッドで解読する
/// </summary>
public class AssetBundleDecryptAsync
{
	volatile DecryptData currentData;
	volatile DecryptData resultData;
	Action<byte[]> resultAction;
	FrameCoroutine frameCoroutine;
	
	class DecryptData
	{
		public byte[] encryptBytes;
		public byte[] decryptBytes;
	}
	
	public AssetBundleDecryptAsync()
	{
		frameCoroutine = new FrameCoroutine();
	}
	
	public void Decrypt(byte[] bytes, Action<byte[]> result)
	{
		Cancel();
		frameCoroutine.Clear();
		frameCoroutine.Start(WaitCoroutine());
		resultAction = result;
		currentData = new DecryptData();
		currentData.encryptBytes = bytes;
		ThreadPool.QueueUserWorkItem(DecryptThread, currentData);
	}
	
	public void Cancel()
	{
		currentData = null;
		resultData = null;
		resultAction = null;
		frameCoroutine.Clear();
	}
	
	IEnumerator WaitCoroutine()
	{
		while(!isDone){
			yield return 0;
		}
		Action<byte[]> t = resultAction;
		byte[] bytes = decryptBytes;
		// State is reset before the callback runs, so the callback may start another Decrypt.
		Cancel();
		if(t != null){
			t(bytes);
		}
	}

	bool isDone{
		get{
			// The check compares references: only the data object given to the current job, once
			// published by its thread, counts as done.
			return currentData != null && currentData == resultData;
		}
	}

	byte[] decryptBytes{
		get{
			if(!isDone || resultData == null){
				return null;
			}
			return resultData.decryptBytes;
		}
	}
	
	void DecryptThread(object obj)
	{
		DecryptData data = (DecryptData)obj;
		byte[] out_bytes = null;
		try{
			out_bytes = AssetBundleEncrypt.Decrypt(data.encryptBytes);
		}catch(Exception e){
			Debug.LogException(e, null);
			out_bytes = null;
		}
		lock(this){
			// A job replaced by a later Decrypt or Cancel no longer matches currentData, and its
			// result is discarded.
			if(currentData == data){
				data.encryptBytes = null;
				data.decryptBytes = out_bytes;
				resultData = data;
			}
		}
	}
}

} // namespace Prirerex
