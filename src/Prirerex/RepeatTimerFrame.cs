/*
 * Gives each owner its own set of repeating frame timers on top of one RepeatTimerFrameUpdateCheck
 * shared statically by every instance. Each instance remembers the serials it started, so Stop and
 * Clear touch only those timers.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

namespace Prirerex
{
	public class RepeatTimerFrame
	{
		private static RepeatTimerFrameUpdateCheck repeatCheck;
		private List<int> repeatSerialList;

		public RepeatTimerFrame ()
		{
			if (repeatCheck == null) {
				repeatCheck = new RepeatTimerFrameUpdateCheck();
			}
			
			repeatSerialList = new List<int>();
		}
		
		public int Start(int frame, Action<int> action)
		{
			int serial = repeatCheck.StartTimer (frame, n => {
				OnCallback (n, action);
			});
			repeatSerialList.Add(serial);
			return serial;
		}

		/// <summary>
		/// A serial from another instance, or one already stopped, is refused with a warning
		/// instead of being passed on.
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
		
		public void Clear()
		{
			foreach(int serial in repeatSerialList){
				repeatCheck.StopTimer(serial);
			}
			repeatSerialList.Clear();
		}

		#region Methods
		/// <summary>
		/// Asserts that the firing timer still belongs to this instance, then calls the user action
		/// with the serial.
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
