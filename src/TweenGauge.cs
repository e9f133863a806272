/*
 * Animates a UISprite's fillAmount between two values. It is disabled on Awake and stays idle
 * until TweenStart sets the range and duration. Each step writes the lerped value through nowValue
 * and raises onChangeValue, and the tweener's finish event raises onChangeFinished.
 */
using UnityEngine;
using Prirerex;

public class TweenGauge : UITweener
{
	float fromValue;
	float toValue;
	float mNowValue;

	public UISprite filledSprite
	{
		get;
		private set;
	}
	
	public float nowValue
	{
		get { return mNowValue; }
		set
		{
			mNowValue = value;
			filledSprite.fillAmount = mNowValue;
		}
	}

	
	void Awake()
	{
		// 普通にTweenしないようにしたいので.
		enabled = false;
		
		mNowValue = 0;
		filledSprite = Prirerex.Util.GetComponent<UISprite>(gameObject, true);

		onFinished.Add(new EventDelegate(OnTweenFinished));
	}
	
	public void TweenStart(float from, float to, float duration_t)
	{
		fromValue = from;
		toValue = to;

		enabled = true;
		duration = duration_t;
		
		ResetToBeginning();
	}
	
	protected override void OnUpdate(float factor, bool isFinished) 
	{
		// With from 0.2, to 0.8 and factor 0.5 the fill becomes 0.5.
		nowValue = Mathf.Lerp(fromValue, toValue, factor);
		
		if(onChangeValue != null)
		{
			onChangeValue();
		}
	}

	// アニメーション終了.
	private void OnTweenFinished()
	{
		if(onChangeFinished != null)
		{
			onChangeFinished();
		}
	}

	public event System.Action onChangeValue;
	public event System.Action onChangeFinished;
}
