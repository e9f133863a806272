/*
 * Scrolls the prayer grid for its reveal by driving the UIScrollView drag amount from a
 * TweenValue, with the tween value as x and 0 as y. ReadyScrollAnimation snaps the view to the
 * tween's start value. StartAnimation replays the tween from the start and stores a callback that
 * runs once when the tween finishes. The references are wired in Start, so neither method may be
 * called before Start.
 */
namespace ValriNex
{
	using UnityEngine;
	using Prirerex;
	using System;

	[RequireComponent(typeof(GRScrollView))]
	[RequireComponent(typeof(TweenValue))]
	public class GRScrollAnimation : MonoBehaviour 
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
				// The callback is cleared before it runs, so a StartAnimation called from inside
				// it keeps its own new callback.
				Action tmp			= endAction;
				endAction = null;
				tmp();
			}

			// Scrollbars are refreshed after the callback, so they match any position the callback
			// set.
			uiScrollView.UpdateScrollbars();

		}
	}
}
