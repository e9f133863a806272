using System;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// Runs timers on an ITime clock that call their action when the given seconds have passed:
	/// once (WaitTimerSecondUpdateCheck) or every given number of seconds (RepeatTimerSecondUpdateCheck).
	/// </summary>
	public abstract class SecondTimerUpdateCheck
	{
		/// <summary>
		/// When the clock is checked.
		/// </summary>
		public enum UpdateEventType
		{
			Update,
			FixedUpdate,
		}

		private class WaitEntry
		{
			public int			serial;
			public bool			enabled;
			public float		second;
			public float		nextTime;
			public Action<int>	endCallback;
		}

		/// <summary>
		/// Static, so serials are unique across all checker instances.
		/// </summary>
		static private int			nextSerial = 0;

		private ITime								iTime;
		private UpdateEventType						updateEventType;
		private Dictionary<int, WaitEntry>			waitDictionary;
		private List<int>							stopList;
		private List<WaitEntry>						startReserveList;
		private bool								nowUpdate;
		private bool								registUpdateEventFlg;
		private bool								repeat;

		protected SecondTimerUpdateCheck(ITime time, UpdateEventType type, bool repeat)
		{
			this.repeat = repeat;
			iTime = time;
			updateEventType = type;
			registUpdateEventFlg = false;

			waitDictionary = new Dictionary<int, WaitEntry>();
			startReserveList = new List<WaitEntry>();
			stopList = new List<int>();
		}

		public int StartTimer(float second, Action<int> action)
		{
			int tmpSerial = nextSerial++;

			WaitEntry wait = new WaitEntry();
			wait.enabled = true;
			wait.second = second;
			wait.nextTime = iTime.time + second;
			wait.endCallback = action;
			wait.serial = tmpSerial;

			// Timers started inside a callback wait in startReserveList until the update ends.
			if (!nowUpdate) {
				waitDictionary[tmpSerial] = wait;
				RegistUpdateEvent();
			}
			else {
				startReserveList.Add(wait);
			}

			return tmpSerial;
		}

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
			// A paused clock holds every timer where it is.
			if (iTime.isPause) {
				return;
			}

			nowUpdate = true;

			float now = iTime.time;
			foreach(var kv in waitDictionary) {
				if (!kv.Value.enabled) continue;

				if (now >= kv.Value.nextTime) {
					if (repeat) {
						// The next time is counted from the due time, so the period does not drift.
						kv.Value.nextTime += kv.Value.second;
						if (kv.Value.nextTime <= now) {
							kv.Value.nextTime = now + kv.Value.second;
						}
					}
					else {
						// A wait timer fires once and is then removed after the update.
						kv.Value.enabled = false;
						stopList.Add(kv.Key);
					}
					if (kv.Value.endCallback != null) {
						kv.Value.endCallback(kv.Key);
					}
				}
			}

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
		/// The update event stays registered only while timers exist.
		/// </summary>
		private void RegistUpdateEvent()
		{
			if (waitDictionary.Count > 0) {
				UpdateEventComponent.Ensure();
				if (registUpdateEventFlg == false) {
					registUpdateEventFlg = true;
					if (updateEventType == UpdateEventType.FixedUpdate) {
						UpdateEventComponent.AddFixedUpdate(OnUpdate);
					}
					else {
						UpdateEventComponent.AddUpdate(OnUpdate);
					}
				}
			}
			else {
				if (registUpdateEventFlg) {
					registUpdateEventFlg = false;
					if (updateEventType == UpdateEventType.FixedUpdate) {
						UpdateEventComponent.RemoveFixedUpdate(OnUpdate);
					}
					else {
						UpdateEventComponent.RemoveUpdate(OnUpdate);
					}
				}
			}
		}

		#endregion
	}
}
