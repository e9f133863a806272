/*
 * Tracks which completed prayer box lies nearest the stage's focus position. A repeating timer
 * with interval 0.1 rescans the current page, and SetFocusPrayerBoxPoint updates every box's
 * highlight and raises onFocusChanged only when the focus actually changes. PauseUpdate halts the
 * scan for a while so that an explicit focus can hold.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
/// <summary>
/// フォーカスしている祈りボックスポイントオブジェクトを更新するものです
/// </summary>
[RequireComponent(typeof(PRStage))]
public class PRUpdateFocusPrayerBoxPoint : MonoBehaviour {
	public event Action<PRPrayerBoxPoint> onFocusChanged;

	RepeatTimerSecond repeatTimer;
	WaitTimerSecond waitTimerSecond;
	PRStage prStage;

	void Awake() {
		repeatTimer = new RepeatTimerSecond();
		waitTimerSecond = new WaitTimerSecond();
		prStage = Prirerex.Util.GetComponent<PRStage>( gameObject, true );
		focusPrayerBoxPoint = null;
	}

	void Start() {
		waitTimerSecond.Clear();
		repeatTimer.Start( 0.1f, OnRepeatTimer );
	}

	void OnDestroy() {
		if( repeatTimer != null ) { repeatTimer.Clear(); }
		if( waitTimerSecond != null ) { waitTimerSecond.Clear(); }
	}

	public PRPrayerBoxPoint focusPrayerBoxPoint { get; private set; }

	public void SetFocusPrayerBoxPoint( PRPrayerBoxPoint p ) {
		// Equal focus returns early, so the repeated scans raise no event when the nearest box
		// stays the same.
		if( focusPrayerBoxPoint == p ) {
			return;
		}

		if( prStage.currentPageFG != null ) {
			foreach( var box in prStage.currentPageFG.prayerBoxPoints ) {
				// Exactly one box, the new focus, is highlighted, and a null focus un-highlights
				// them all.
				box.prayerBox.SetFocus( box == p );
			}
		}

		focusPrayerBoxPoint = p;
		InvokeOnFocusChanged();
	}

	public void InvokeOnFocusChanged() {
		if( onFocusChanged != null ) {
			onFocusChanged( focusPrayerBoxPoint );
		}
	}

	public void PauseUpdate( float sec ) {
		waitTimerSecond.Clear();
		repeatTimer.Clear();
		// Clearing both timers first means repeated calls restart the pause instead of stacking
		// scans.
		waitTimerSecond.Start( sec, _n=>{
			repeatTimer.Start( 0.1f, OnRepeatTimer );
		});
	}

	void OnRepeatTimer(int serial) {
		var focuspos = prStage.focusPosition;

		PRPrayerBoxPoint foucsobj = null;
		if( prStage.currentPageFG != null ) {
			foreach( var box in prStage.currentPageFG.prayerBoxPoints ) {
				if( box.isComplete == false ) {
					continue;
				}
				// Only complete boxes count, and a strict < keeps the earlier box on equal
				// distance. If no box is complete, the focus becomes null.
				if( foucsobj == null || ((Vector2)box.transform.localPosition - focuspos).magnitude < ((Vector2)foucsobj.transform.localPosition - focuspos).magnitude ) {
					foucsobj = box;
				}
			}
		}

		SetFocusPrayerBoxPoint( foucsobj );
	}
}

} // Game
