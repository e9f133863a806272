using System;
using System.Collections;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// Loads one URL at a time and hands the finished WWW (with its error, if any) to the end
	/// action. A new Load or Clear drops the pending one.
	/// </summary>
	public class WWWLoader
	{
		FrameCoroutine frameCoroutine;

		public WWWLoader()
		{
			this.frameCoroutine = new FrameCoroutine();
		}

		public void Load(string url, Action<WWW> end)
		{
			this.Clear();
			this.frameCoroutine.Start(this.LoadCoroutine(url, end));
		}

		public void Clear()
		{
			this.frameCoroutine.Clear();
		}

		IEnumerator LoadCoroutine(string url, Action<WWW> end)
		{
			WWW www = new WWW(url);
			while (!www.isDone)
			{
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				Log.Warning("WWW error url:{0} error:{1}", url, www.error);
			}
			if (end != null)
			{
				end(www);
			}
		}
	}
}
