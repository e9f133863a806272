/*
 * Wraps one shared WaitTimerSecondUpdateCheck, driven by ProgressTime on FixedUpdate, so waits
 * follow quest progress time. Each instance records the serials it started, so it can stop them
 * one by one with Stop or all at once with Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex
{
	// クエスト進行に同期した待ちタイマー
	public class ProgressWaitTimer
	{
		static Prirerex.WaitTimerSecondUpdateCheck waitUpdateCheck;

		public ProgressWaitTimer()
		{
			// Static and created lazily by the first instance, then shared by every later one.
			if( waitUpdateCheck == null ) waitUpdateCheck = new Prirerex.WaitTimerSecondUpdateCheck( new ProgressTime(), Prirerex.WaitTimerSecondUpdateCheck.UpdateEventType.FixedUpdate );
			waitSerialList = new List<int>();
		}
		
		public int Start( float second, System.Action<int> action )
		{
			int serial = waitUpdateCheck.StartTimer( second, (int n)=>{OnEndCallbackWaitTimerWatch(n,action);} );
			waitSerialList.Add( serial );
			return serial;
		}
		
		public void Stop( int serial )
		{
			// Only serials started by this instance may be stopped here.
			Prirerex.Log.Assert( waitSerialList.Contains( serial ), "管理していないシリアル値。serial:{0}", serial );
			waitSerialList.Remove( serial );
			waitUpdateCheck.StopTimer( serial );
		}
		
		public void Clear()
		{
			foreach( int serial in waitSerialList )
				waitUpdateCheck.StopTimer( serial );
			waitSerialList.Clear();
		}
		
		public int timerCount{get{return waitSerialList.Count;}} // タイマー数
		
		void OnEndCallbackWaitTimerWatch( int serial, System.Action<int> action )
		{
			Prirerex.Log.Assert( waitSerialList.Contains( serial ), "管理していないシリアル値。serial:{0}", serial );
			// The serial is dropped before the callback runs, so the callback can start new timers
			// on this instance without the finished serial still being listed.
			waitSerialList.Remove( serial );
			if( action != null ) action( serial );
		}

		List<int> waitSerialList;
	}
}
