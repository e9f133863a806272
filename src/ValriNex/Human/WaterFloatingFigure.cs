/*
 * Controls buoyancy by setting the rigidbody's gravity scale by mode. Pause holds zero gravity,
 * Skinking uses waterGravityScale2, and Floating switches between waterGravityScale1 and 2
 * depending on whether the head touches water. Start and End must be paired: Start asserts it is
 * not already running and sets water drag, while End restores ground drag and gravity 1 and does
 * nothing if not started. SetSinking and SetFloating assert that Start has run.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human {
	/// <summary>
	/// 水面に浮いてるみたいな機能(すごい雑)
	/// </summary>
	public class WaterFloatingFigure {
		//--------------------------------------------------
		public WaterFloatingFigure(ParamAccessor _a) {
			a = _a;
			moveType = MoveType.None;
			updateTimer = new LogicWaitTimer();
		}

		//--------------------------------------------------
		public void Start() {
			Log.Assert(!isStarted);
			isStarted = true;
			
			moveType = MoveType.None;
			a.figureRigidbody2D.drag = a.controller.actionParamInfo.waterDrag;
			// Start resets the mode to None first, so this call never takes SetPause's early
			// return.
			SetPause();
		}
		//--------------------------------------------------
		public void End() {
			if(!isStarted) {
				return;
			}
			isStarted = false;
			moveType = MoveType.None;
			a.figureRigidbody2D.drag = a.controller.actionParamInfo.groundDrag;
			a.figureRigidbody2D.gravityScale = 1f;
			
			updateTimer.Clear();
		}
		//--------------------------------------------------
		public void SetPause() {
			if(moveType == MoveType.Pause) {
				return;
			}
			moveType = MoveType.Pause;
			updateTimer.Clear();
			
			UpdateGravity();
		}
		//--------------------------------------------------
		public void SetSinking() {
			Log.Assert(isStarted);
			if(moveType == MoveType.Skinking) {
				return;
			}
			moveType = MoveType.Skinking;
			updateTimer.Clear();
			
			UpdateGravity();
		}
		//--------------------------------------------------
		public void SetFloating() {
			Log.Assert(isStarted);
			if(moveType == MoveType.Floating) {
				return;
			}
			moveType = MoveType.Floating;
			updateTimer.Clear();
			
			UpdateGravity();
			ReserveUpdateGravity();
		}
		//--------------------------------------------------
		/// <summary>
		/// 時々を上下に揺らす
		/// </summary>
		void ReserveUpdateGravity() {
			if(updateTimer.timerCount > 0) {
				return;
			}
			// The callback reschedules itself, so gravity is re-evaluated at random delays under
			// 0.2 s. This continues until a mode change or End clears the timer.
			updateTimer.Start(Random.value * 0.2f, (int _n)=>{
				UpdateGravity();
				ReserveUpdateGravity();
			});
		}
		//--------------------------------------------------
		void UpdateGravity() {
			if(moveType == MoveType.Floating) {
				if(FigureActionUtil.HeadTouchWater(a)) {
					// The head touching water selects scale1; otherwise scale2 applies. Both
					// values come from actionParamInfo.
					a.figureRigidbody2D.gravityScale = a.controller.actionParamInfo.waterGravityScale1;
				} else {
					a.figureRigidbody2D.gravityScale = a.controller.actionParamInfo.waterGravityScale2;
				}
			} else if(moveType == MoveType.Skinking) {
				a.figureRigidbody2D.gravityScale = a.controller.actionParamInfo.waterGravityScale2;
			} else if(moveType == MoveType.Pause) {
				a.figureRigidbody2D.gravityScale = 0f;
			} else {
				// None is set only by Start and End, and Start follows it at once with SetPause.
				// Reaching this branch therefore logs an error.
				Log.Error();
			}
		}

		//--------------------------------------------------
		enum MoveType {
			None,
			Pause,
			Floating,
			Skinking,
		}
		//--------------------------------------------------
		ParamAccessor a;
		LogicWaitTimer updateTimer;
		bool isStarted;
		MoveType moveType;
	}

}
