// Stand-in for NGUI (UITweener): a plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the tweens: moves a factor from 0 to 1 (or back) over duration seconds after delay,
/// samples the value each frame and calls onFinished when a one-way play ends.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		PingPong,
	}

	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mSign = 1f;
	bool mStarted = false;
	float mDelayLeft = 0f;

	/// <summary>Factor change per second: 1/duration, negative when playing in reverse.</summary>
	public float amountPerDelta
	{
		get
		{
			float amount = duration > 0f ? 1f / duration : 1000f;
			return mSign < 0f ? -amount : amount;
		}
	}

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public Direction direction
	{
		get { return mSign < 0f ? Direction.Reverse : Direction.Forward; }
	}

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			// The part of this frame left after the delay runs the tween.
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.PingPong)
		{
			// Bounces off either end and turns round.
			if (mFactor > 1f)
			{
				mFactor = Mathf.Clamp01(2f - mFactor);
				mSign = -mSign;
			}
			else if (mFactor < 0f)
			{
				mFactor = Mathf.Clamp01(-mFactor);
				mSign = -mSign;
			}
			Sample(mFactor, false);
			return;
		}

		bool done = mSign > 0f ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, done);
		if (!done) return;

		// Stopped before the handlers run, so a handler may start the tween again.
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	/// <summary>Applies the value at the given factor (0..1).</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Turns the direction round and runs on from where the tween is.</summary>
	public void Toggle()
	{
		mSign = -mSign;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction (0 forward, 1 reverse); the delay runs again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}
}
