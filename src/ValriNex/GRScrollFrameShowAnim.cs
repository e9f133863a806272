/*
 * Drives the UIScrollView's drag amount from a TweenValue, with the tween value as x and 0 as y,
 * to animate how the scroll frame is shown. ReadyScrollAnimation resets the tween and snaps the
 * view to its first value. StartAnimation replays the tween from the beginning and keeps a
 * callback that fires once on finish. Fields are assigned in Start, which must therefore run
 * before either public method is used.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;
	using System;

	[RequireComponent(typeof(GRScrollView))]
	[RequireComponent(typeof(TweenValue))]
	public class GRScrollFrameShowAnim : MonoBehaviour 
	{
		private GRScrollView		grScrollView;
		private UIScrollView		uiScrollView;
		private TweenValue			tweenValue;
		private Action				endAction;

		void Start()
		{
			grScrollView			= Util.GetComponent<GRScrollView>(gameObject);
			uiScrollView			= grScrollView.gridScrollView.uiScrollView;

			tweenValue				= Util.GetComponent<TweenValue>(gameObject);
			tweenValue.onChangeValue += OnChangeValue;
			tweenValue.onChangeFinished += OnFinishedValue;
		}

		public void ReadyScrollAnimation()
		{
			tweenValue.ResetToBeginning();
			uiScrollView.SetDragAmount(tweenValue.nowValue, 0f, false);
		}

		public void StartAnimation(Action endaction)
		{
			endAction				= endaction;
			nowAnimation			= true;
			tweenValue.ResetToBeginning();
			tweenValue.PlayForward();
		}

		//=============================================================
		//property
		//=============================================================

		public bool nowAnimation { get; private set; }

		//=============================================================
		//private method
		//=============================================================

		private void OnChangeValue()
		{
			uiScrollView.SetDragAmount(tweenValue.nowValue, 0f, false);
		}

		private void OnFinishedValue()
		{
			nowAnimation			= false;
			if(endAction != null) {
				// The stored callback is nulled before invoking it, so a new StartAnimation made
				// inside the callback keeps its own callback.
				Action tmp			= endAction;
				endAction = null;
				tmp();
			}

			// Updated after the callback so the scrollbars show the final position, including any
			// change the callback made.
			uiScrollView.UpdateScrollbars();

		}
	}
}
