/*
 * Runs repeating timers counted in update ticks, keyed by serial numbers from a static counter.
 * OnUpdate is hooked into UpdateEventComponent only while at least one timer exists. A Dictionary
 * cannot be changed while it is being enumerated, so starts and stops requested from inside a
 * callback are queued and applied right after the loop, removals first.
 */
using System;
using System.Collections.Generic;

namespace Prirerex
{
	public class RepeatTimerFrameUpdateCheck
	{
		private class WaitEntry
		{
			public int			serial;
			public bool			enabled;
			public int			frameCount;
			public int			remainFrame;
			public Action<int>	endCallback;
		}

		/// <summary>
		/// Static, so serials handed out by different instances do not collide.
		/// </summary>
		static private int			nextSerial = 0;
		
		private Dictionary<int, WaitEntry>			waitDictionary;
		private List<int>							stopList;
		private List<WaitEntry>						startReserveList;
		private bool								nowUpdate;
		private bool								registUpdateEventFlg;

		public RepeatTimerFrameUpdateCheck()
		{
			registUpdateEventFlg = false;
			
			waitDictionary = new Dictionary<int, WaitEntry>();
			startReserveList = new List<WaitEntry>();
			stopList = new List<int>();
		}
		
		/// <summary>
		/// Outside an update, everything is dropped, including queued work, and the update hook is
		/// removed. During an update, each timer is only marked for stopping, and starts already
		/// queued in that update still take effect.
		/// </summary>
		public void Clear()
		{
			if (!nowUpdate) {
				waitDictionary.Clear();
				stopList.Clear();
				startReserveList.Clear();
				RegistUpdateEvent();
			}
			else {
				foreach(var kv in waitDictionary) {
					StopTimer(kv.Key);
				}
			}
		}
		
		public int StartTimer(int frame, Action<int> action)
		{
			int tmpSerial = nextSerial++;
			
			WaitEntry wait = new WaitEntry();
			wait.enabled = true;
			wait.frameCount = frame;
			wait.remainFrame = frame;
			wait.endCallback = action;
			wait.serial = tmpSerial;
			
			if (!nowUpdate) {
				waitDictionary[tmpSerial] = wait;
				RegistUpdateEvent();
			}
			else {
				startReserveList.Add(wait);
			}
			
			return tmpSerial;
		}
		
		/// <summary>
		/// During an update, a running timer is disabled at once so later passes of the same loop
		/// skip it, and its removal is queued. Stopping a timer started in that same update simply
		/// drops it from the start queue.
		/// </summary>
		public void StopTimer(int serial)
		{
			if (!nowUpdate) {
				if (waitDictionary.ContainsKey(serial)) {
					waitDictionary.Remove(serial);
					RegistUpdateEvent();
				}
				else {
					Log.Warning("serial:{0} 管理されていないシリアル値", serial);
				}
			}
			
			else {
				if (waitDictionary.ContainsKey(serial)) {
					waitDictionary[serial].enabled = false;
					if (!stopList.Contains(serial)) {
						stopList.Add(serial);
					}
					else {
						Log.Warning("serial:{0} すでに停止予約済みシリアル値", serial);
					}
				}
				else {
					int findIndex = startReserveList.FindIndex(_ent => _ent.serial == serial);
					if (findIndex >= 0) {
						startReserveList.RemoveAt(findIndex);
					}
					else {
						Log.Warning("serial:{0} 管理されていないシリアル値", serial);
					}
				}
			}
		}

		#region Methods
		
		private void OnUpdate()
		{
			nowUpdate = true;
			
			foreach(var kv in waitDictionary) {
				if (!kv.Value.enabled) continue;
				
				// Example with frame 3: the count goes 2, 1, 0, fires on the third tick and
				// reloads to 3, so it fires every third update; a frame value of 0 or 1 fires on
				// every update.
				--kv.Value.remainFrame;
				
				if (kv.Value.remainFrame <= 0) {
					kv.Value.remainFrame = kv.Value.frameCount;
					if (kv.Value.endCallback != null) {
						kv.Value.endCallback(kv.Key);
					}
				}
			}
			
			// Cleared before the queues are applied, so the dictionary edits below take the direct
			// path.
			nowUpdate = false;
			
			if (stopList.Count > 0) {
				foreach(var serial in stopList) {
					waitDictionary.Remove(serial);
				}
				stopList.Clear();
				RegistUpdateEvent();
			}
			if (startReserveList.Count > 0) {
				foreach(var wait in startReserveList) {
					waitDictionary[wait.serial] = wait;
				}
				startReserveList.Clear();
				RegistUpdateEvent();
			}
		}
		
		
		/// <summary>
		/// Subscribes when the first timer appears and unsubscribes when the last one is removed;
		/// the flag keeps OnUpdate from being added twice.
		/// </summary>
		private void RegistUpdateEvent()
		{
			if (waitDictionary.Count > 0) {
				if (registUpdateEventFlg == false) {
					registUpdateEventFlg = true;
					UpdateEventComponent.AddUpdate(OnUpdate);
				}
			}
			else {
				if (registUpdateEventFlg) {
					registUpdateEventFlg = false;
					UpdateEventComponent.RemoveUpdate(OnUpdate);
				}
			}
		}

		#endregion
	}
}
