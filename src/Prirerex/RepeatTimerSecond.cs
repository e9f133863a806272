/*
 * Front end for repeating timers measured in seconds, one per owner. All instances share one
 * static RepeatTimerSecondUpdateCheck, built once with a TimeRealTimeStartup time source and the
 * Update event type. Each instance keeps the serials it started, so Stop and Clear affect only its
 * own timers.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

namespace Prirerex
{
	public class RepeatTimerSecond
	{
		private static RepeatTimerSecondUpdateCheck repeatCheck;
		private List<int> repeatSerialList;

		public RepeatTimerSecond ()
		{
			if (repeatCheck == null) {
				repeatCheck = new RepeatTimerSecondUpdateCheck(new TimeRealTimeStartup(), RepeatTimerSecondUpdateCheck.UpdateEventType.Update);
			}
			
			repeatSerialList = new List<int>();
		}
		
		public int Start(float second, Action<int> action)
		{
			int serial = repeatCheck.StartTimer (second, n => {
				OnCallback (n, action);
			});
			repeatSerialList.Add(serial);
			return serial;
		}

		/// <summary>
		/// An unknown serial only logs a warning; a known one is removed from this list before the
		/// shared checker stops it.
		/// </summary>
		public void Stop(int serial)
		{
			if(repeatSerialList.Contains(serial) == false){
				Log.Warning("管理していないシリアル値。serial:{0}", serial);
				return;
			}
			
			repeatSerialList.Remove(serial);
			repeatCheck.StopTimer(serial);
		}
		
		/// <summary>
		/// Stops every timer this instance started and forgets their serials; timers started by
		/// other instances keep running.
		/// </summary>
		public void Clear()
		{
			foreach(int serial in repeatSerialList){
				repeatCheck.StopTimer(serial);
			}
			repeatSerialList.Clear();
		}

		#region Methods
		/// <summary>
		/// Asserts that the firing serial is still listed here, then passes it to the caller's
		/// action when one was given.
		/// </summary>
		private void OnCallback(int serial, Action<int> action)
		{
			Log.Assert(repeatSerialList.Contains(serial), "管理していないシリアル値。serial:{0}", serial);
			
			if (action != null) {
				action(serial);
			}
		}
		#endregion
	}
}
