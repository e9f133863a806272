/*
 * Receives Animation Events from the fleet clips and re-raises them through public delegates that
 * other code assigns. Each handler checks its delegate for null, so an event with no listener is
 * ignored. SetShip is the only handler that parses its string, and it expects a call named set
 * with exactly two arguments: a ship number and an ID.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;
	using Prirerex;
	using System;

	public class FleetAnimEvent : MonoBehaviour 
	{

		public System.Action<string>				onSetCondorAnimation;
		public System.Action						onCameraShake;
		public System.Action						onIntroEnd;						//カメラ膨張演出とか終わり。
		public System.Action<int, string>			onSetShip;						//番号, 祈り人ID
		public System.Action						onShuffleEnd;

		//==================================================
		//Animation Event.
		//==================================================

		/// <summary>コンドルのアニメーション変更</summary>
		public void SetCondorAnimation(string str)
		{
			if(onSetCondorAnimation != null) {
				onSetCondorAnimation(str);
			}
		}

		/// <summary>船出現</summary>
		public void SetShip(string str)
		{
			string tmpStr;
			List<string> args;
			// Strings that ParseFunc rejects are dropped silently; only parsed strings with
			// another name or argument count reach the warning below.
			if(ActionAnimatorEvent.ParseFunc(str, out tmpStr, out args) == false) {
				return;
			}

			if(tmpStr.ToLower() == "set" && args.Count == 2) {
				if(onSetShip != null) {
					// The first argument goes through Util.StringToInt, and the second is passed
					// on unchanged as the ID string.
					onSetShip(Util.StringToInt(args[0]), args[1]);
				}
			}
			else {
				Log.Warning("不明なイベント str:{0}", str);
			}
		}

		/// <summary>カメラシェイク処理(多分upで起きるやつだけど)</summary>
		public void CameraShake()
		{
			if(onCameraShake != null) {
				onCameraShake();
			}
		}

		/// <summary>イントロアニメーション終了時</summary>
		public void IntroEnd()
		{
			if(onIntroEnd != null) {
				onIntroEnd();
			}
		}

		/// <summary>シャッフル終了</summary>
		public void ShuffleEnd()
		{
			if(onShuffleEnd != null) {
				onShuffleEnd();
			}
		}
	}
}
