using UnityEngine;

using System.Collections.Generic;
using System;

namespace Prirerex
{
	/// <summary>
	/// Timer that calls its action once after the given seconds (unscaled).
	/// </summary>
	public class WaitTimerSecond
	{
		private static WaitTimerSecondUpdateCheck waitCheck;
		private List<int> waitSerialList;

		public WaitTimerSecond ()
		{
			if (waitCheck == null) {
				// Seconds are counted with TimeRealTimeStartup in the Update event, and the
				// checker is shared by all instances.
				waitCheck = new WaitTimerSecondUpdateCheck(new TimeRealTimeStartup(), WaitTimerSecondUpdateCheck.UpdateEventType.Update);
			}

			waitSerialList = new List<int>();
		}

		public int Start(float second, Action<int> action)
		{
			int serial = waitCheck.StartTimer (second, n => {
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
			// A stopped timer no longer fires, so the serial must still be ours.
			Log.Assert(waitSerialList.Contains(serial), "管理していないシリアル値。serial:{0}", serial);

			// Removed before the action runs, so an action that calls Start again only adds a new
			// serial.
			waitSerialList.Remove(serial);

			if (action != null) {
				action(serial);
			}
		}
		#endregion
	}
}
