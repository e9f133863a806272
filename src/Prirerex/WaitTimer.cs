using System.Collections.Generic;
using System;

namespace Prirerex
{
	/// <summary>
	/// Timer that calls its action once; keeps the serials this instance started
	/// (WaitTimerFrame counts frames, WaitTimerSecond seconds).
	/// </summary>
	public abstract class WaitTimer
	{
		private List<int> waitSerialList = new List<int>();

		/// <summary>
		/// Stops the serial in the shared checker.
		/// </summary>
		protected abstract void StopTimer(int serial);

		/// <summary>
		/// Called when a timer fires, before its action.
		/// </summary>
		protected virtual void OnFire(int serial)
		{
		}

		public void Stop(int serial)
		{
			if(waitSerialList.Contains(serial) == false){
				Log.Warning("管理していないシリアル値。serial:{0}", serial);
				return;
			}

			waitSerialList.Remove(serial);
			StopTimer(serial);
		}

		public void Clear()
		{
			foreach(int serial in waitSerialList){
				StopTimer(serial);
			}
			waitSerialList.Clear();
		}

		#region Methods
		/// <summary>
		/// Keeps a serial just started in the checker.
		/// </summary>
		protected int Add(int serial)
		{
			waitSerialList.Add(serial);
			return serial;
		}

		/// <summary>
		/// The callback to give the checker for action.
		/// </summary>
		protected Action<int> Callback(Action<int> action)
		{
			return n => OnCallback(n, action);
		}

		private void OnCallback(int serial, Action<int> action)
		{
			// A stopped timer no longer fires, so the serial must still be ours.
			Log.Assert(waitSerialList.Contains(serial), "管理していないシリアル値。serial:{0}", serial);

			// Removed before the action runs, so an action that calls Start again only adds a new
			// serial.
			waitSerialList.Remove(serial);
			OnFire(serial);

			if (action != null) {
				action(serial);
			}
		}
		#endregion
	}
}
