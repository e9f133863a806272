/*
 * Turns press, drag-over and drag-out notifications from a group of colliders into touch, click
 * and long-touch events for whichever collider the finger is on. SetCurrentCollider keeps one
 * current collider and, on each change, runs TouchCheck, ClickCheck and LongTouchCheck with the
 * old and new collider. A click is a release and leave within 0.4 s of the press that entered the
 * collider. A long touch fires after 0.4 s of holding, and entering another collider within 0.2 s
 * after one ends resumes it at once.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex.Hud
{
	/// <summary>
	/// 祈りオブジェクト選択のためのタッチ管理
	/// </summary>
	public class PrayerColliderGroupTouch {
		/// <summary>
		/// Maximum number of seconds from the press that entered a collider to leaving it after
		/// release for that leave to count as a click.
		/// </summary>
		const float ClickTouchInterval = 0.4f;
		const float LongTouchTime = 0.4f;	// 長押し確定時間
		const float LongTouchReleaseInterval = 0.2f;			// ロングタッチ解除後、ロングタッチ再開までの時間(別コライダーに移動しても有効時間内ならlongTouchを継続する)

		Collider currentCollider = null;
		bool isPress = false;
		float clickPressTime = 0;

		WaitTimerSecond longTouchTimer;
		bool longTouchFlg;
		float lastUnLongTouchTime;

		public event Action<Collider,Collider> onTouch;
		public event Action<Collider> onLongTouch;
		public event Action<Collider> onClick; 

		public PrayerColliderGroupTouch() {
			longTouchTimer = new WaitTimerSecond ();
			longTouchFlg = false;
			lastUnLongTouchTime = 0;
		}

		public void OnDragOver(Collider c) {
			SetCurrentCollider(c, true); 
		}
	
		public void OnDragOut(Collider c) {
			SetCurrentCollider(c, false);
		}
	
		public void OnPress(Collider c, bool flg) {
			if(flg){
				isPress = true;
				SetCurrentCollider(c, flg);
			}else{
				isPress = false;
				SetCurrentCollider(c, flg);
			}
		}

		void SetCurrentCollider(Collider c, bool enter){
			// Entering the current collider again, or leaving a collider that is not current,
			// changes nothing, so stale drag-out notifications from an earlier collider are
			// ignored.
			if(c == currentCollider){
				if(!enter){ // アウト
					var old = currentCollider;
					currentCollider = null;
					TouchCheck(old, currentCollider);
					ClickCheck(old, currentCollider);
					LongTouchCheck(old, currentCollider);
				}
			}else{
				if(enter){ // イン
					Log.Assert(c != null);
					var old = currentCollider;
					currentCollider = c;
					LongTouchCheck(old, currentCollider);
					ClickCheck(old, currentCollider);
					TouchCheck(old, currentCollider);
				}
			}
		}

		void TouchCheck(Collider old, Collider current){
			if(onTouch != null){
				onTouch(old, current);
			}
		}	

		void ClickCheck(Collider old, Collider current){
			// For example, a press at t = 10.0 records the time, and a release and leave at t =
			// 10.3 gives 0.3 < 0.4, so onClick fires with the released collider; at t = 10.5
			// nothing fires.
			if(isPress && old == null && current != null){
				clickPressTime = Time.realtimeSinceStartup;
			}else if(!isPress && old != null && current == null &&
			         Time.realtimeSinceStartup - clickPressTime < ClickTouchInterval){
				if(onClick != null){
					onClick(old);
				}
			}
		}	
		/// <summary>
		/// 別コライダに移動してタッチが続いた時はonLongTouchは解除しない
		/// </summary>
		/// <param name="old">Old.</param>
		/// <param name="current">Current.</param>
		void LongTouchCheck(Collider old, Collider current){
			// While a long touch is active, UnLongTouchProgressTime returns 0, so entering a
			// collider keeps the long touch going; otherwise this branch applies only within 0.2 s
			// of the last end.
			if(current != null && UnLongTouchProgressTime() < LongTouchReleaseInterval){
				longTouchFlg = true;
				if(onLongTouch != null){
					onLongTouch (current);			
				}
			} else if (isPress && old == null && current != null) {
				longTouchTimer.Clear();
				// The lambda captures this call's current collider, and Clear on the next leave or
				// press cancels it, so the event names the collider that was pressed.
				longTouchTimer.Start (LongTouchTime, (int _n) => {
					longTouchFlg = true;
					if(onLongTouch != null){
			        	onLongTouch (current);			
					}
	    		});
			} else if(longTouchFlg && current == null) {
				longTouchTimer.Clear();
				// Recording the end time opens the 0.2 s window in which the next collider entered
				// resumes the long touch.
				lastUnLongTouchTime = Time.realtimeSinceStartup;
				longTouchFlg = false;
			}else if(current == null) {
				longTouchTimer.Clear();
				longTouchFlg = false;
			}			
		}

		float UnLongTouchProgressTime(){
			if(longTouchFlg){
				return 0;
			}
			return Time.realtimeSinceStartup - lastUnLongTouchTime;
		}
	}
}
