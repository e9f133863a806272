using UnityEngine;

using System.Collections.Generic;
using System;

namespace Prirerex
{
	/// <summary>
	/// Timer that calls its action once after the given number of frames.
	/// </summary>
	public class WaitTimerFrame
	{
		/// <summary>
		/// Shared with nobody else; a timer is stopped as soon as it fires once.
		/// </summary>
		private static RepeatTimerFrameUpdateCheck waitCheck;
		private List<int> waitSerialList;

		public WaitTimerFrame ()
		{
			if (waitCheck == null) {
				waitCheck = new RepeatTimerFrameUpdateCheck();
			}

			waitSerialList = new List<int>();
		}

		public int Start(int frame, Action<int> action)
		{
			int serial = waitCheck.StartTimer (frame, n => {
				OnCallback (n, action);
			});
			waitSerialList.Add(serial);
			return serial;
		}

		public void Stop(int serial)
		{
			if(waitSerialList.Contains(serial) == false){
				Log.Warning("管理していないシリアル値。serial:{0}", serial);
				return;
			}

			waitSerialList.Remove(serial);
			waitCheck.StopTimer(serial);
		}

		public void Clear()
		{
			foreach(int serial in waitSerialList){
				waitCheck.StopTimer(serial);
			}
			waitSerialList.Clear();
		}

		#region Methods
		private void OnCallback(int serial, Action<int> action)
		{
			Log.Assert(waitSerialList.Contains(serial), "管理していないシリアル値。serial:{0}", serial);

			waitSerialList.Remove(serial);
			waitCheck.StopTimer(serial);

			if (action != null) {
				action(serial);
			}
		}
		#endregion
	}
}
