/*
 * Connects the stage's way graph when the session is readied and clears it when the session ends.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// WayGraph のコンポーネント
	/// </summary>
	public class WayGraphCtl : Ctl
	{
		public WayGraphCtl()
		{
		}


		public override void Ready()
		{
			Context.segment.stageWayGraph.Connect();
		}
		
		public override void Start()
		{
		}
		
		public override void End()
		{
			Context.segment.stageWayGraph.Clear();
		}

	} // WayGraphCtl
} // ValriNex
