/*
 * Wraps a frame timer and one pending Action. Each SetReserve clears and restarts the timer, so of
 * several reservations made within the wait only the last one runs.
 */
using UnityEngine;
using System;

namespace ValriNex{
// 次のフレームで予約した関数を呼ぶためのクラス
// ただし、同時に予約できるのは「1個だけ」
// SetReserve(null)すると予約はキャンセルされる
	public class FunctionCallReserve{

		Prirerex.WaitTimerFrame waitTimer;
		Action callAction;

		public FunctionCallReserve(){
			waitTimer  = new Prirerex.WaitTimerFrame();
			callAction = null;
		}

		public void Clear(){
			waitTimer.Clear();
			callAction = null;
		}

		public void SetReserve(Action action){
			if(action == null){
				waitTimer.Clear();
				callAction = null;
			}else{
				// callAction is replaced before the timer restarts, so a pending call always runs
				// the newest action.
				callAction = action;
				waitTimer.Clear();
				// Start前に呼ばれたときも1frameは待つことによって
				// Start→ReserveFunction→Start→ReserveFunctionのループになるのを防ぐ
				waitTimer.Start(1,OnCallAction);
			}
		}

		void OnCallAction(int serial){
			if(callAction != null){
				callAction();
			}
		}
	}
}
