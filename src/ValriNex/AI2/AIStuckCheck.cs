/*
 * Measures how long a figure has gone without reaching a waypoint it has not recently visited.
 * Every 0.1 seconds the pin waypoint is touched in a list, and entries untouched for over 5
 * seconds are dropped. moveStuckProgressTime is the time since an unlisted waypoint was last
 * added, so pacing between the same few waypoints keeps it growing.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex.AI2
{
	public class AIStuckCheck
	{
		// 指定秒数更新されなければ除外する
		const float RemoveWayPointTime = 5.0f;

		class Entry
		{
			public WayPoint wayPoint;
			public float touchTime;
		}

		List<Entry>			entryList;
		AIWork				work;
		LogicRepeatTimer	repeatTimer;
		float				addNewWayPointTime;

		public AIStuckCheck(AIWork _work)
		{
			this.work = _work;
			this.entryList = new List<Entry>();
			this.repeatTimer = new LogicRepeatTimer();
		}

		public void Start()
		{
			Log.Assert(!this.isStarted);
			this.isStarted = true;
			this.addNewWayPointTime = Logic.logicTime.time;
			this.repeatTimer.Start(0.1f, this.OnRepeatTimer);
		}

		public void Clear()
		{
			if(!this.isStarted)
			{
				return ;
			}
			this.isStarted = false;
			this.repeatTimer.Clear();
		}

		public bool isStarted
		{
			get;
			private set;
		}

		public float moveStuckProgressTime
		{
			get
			{
				if(!this.isStarted)
				{
					return 0.0f;
				}
				return Logic.logicTime.time - this.addNewWayPointTime;
			}
		}

		void OnRepeatTimer(int n)
		{
			float now = Logic.logicTime.time;

			this.RegistWayPoint(this.work.wrkPinWayPoint);

			// Expiry runs after registering, so a non-null current pin is never removed on the
			// same tick. A waypoint revisited after more than 5 seconds away counts as new and
			// resets the time.
			this.entryList.RemoveAll(_ent=>now - _ent.touchTime > RemoveWayPointTime);
		}

		void RegistWayPoint(WayPoint w)
		{
			if(w == null)
			{
				return ;
			}
			var found = this.entryList.Find(_ent=>_ent.wayPoint == w);
			if(found == null)
			{
				var ent = new Entry();
				ent.wayPoint = w;
				ent.touchTime = Logic.logicTime.time;
				this.addNewWayPointTime = Logic.logicTime.time;
				this.entryList.Add(ent);
			}
			else
			{
				found.touchTime = Logic.logicTime.time;
			}
		}
	}
}
