/*
 * Abstract plug exposing a crash item, its data and a way point.
 */
using UnityEngine;

namespace ValriNex
{
	public abstract class CrashItemPlug : StageItemPlug
	{
		public abstract WayPoint wrkPinWayPoint { get; }

		public abstract CrashItem crashItem { get; }

		public abstract CrashItemInfo crashItemInfo { get; }
	}

}
