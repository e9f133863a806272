/*
 * Shows a value as the fill of a Filled UISprite, either set at once or animated by the TweenGauge
 * on the same object. Values are divided by maxValue, which is 100 after Initialize, so 50 fills
 * half. While the tween runs, nowValue is read back from the sprite's fill; otherwise it is the
 * last target, mTo.
 */
namespace ValriNex {
using UnityEngine;
using System;
using Prirerex;

[RequireComponent(typeof(TweenGauge))]
[RequireComponent(typeof(UISprite))]
public class SpriteGauge : MonoBehaviour
{
	private bool isInitialized;
	private UISprite filledSprite;

	// 現在アニメーション中の値（表示には使わないでください）.
	private float mTo;

	void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		// The guard lets other code call Initialize before Awake without it running twice.
		if (isInitialized)
		{
			return;
		}
		isInitialized = true;

		tweenGauge = Prirerex.Util.GetComponent<TweenGauge>(gameObject, true);
		filledSprite = Prirerex.Util.GetComponent<UISprite>(gameObject, true);
		Prirerex.Log.Assert(filledSprite.type == UIBasicSprite.Type.Filled, "{0}のUISpriteのタイプがFilledではありません", Prirerex.Util.GetHierarchyPath(gameObject));

		maxValue = 100;
	}

	public float nowValue { get { return tweenGauge.enabled ? filledSprite.fillAmount * maxValue : mTo; } }

	public TweenGauge tweenGauge
	{
		get;
		private set;
	}

	public float maxValue
	{
		get;
		set;
	}

	public void StartAnimation(float v1, float v2)
	{
		StopAnimation();

		mTo = v2;

		// The tween keeps whatever duration is already set on the TweenGauge.
		tweenGauge.TweenStart(v1 / maxValue, v2 / maxValue, tweenGauge.duration);
	}

	public void SetValue(float v)
	{
		StopAnimation();

		mTo = v;

		tweenGauge.enabled = false;
		filledSprite.fillAmount = v / maxValue;
	}

	public void StopAnimation()
	{
		tweenGauge.enabled = false;
	}
}
}
