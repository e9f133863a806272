/*
 * A UITweener that only exposes its progress: each step stores the raw factor in nowValue and
 * raises onChangeValue, and the finish event raises onChangeFinished. It is disabled on Awake, so
 * it stays idle until something enables it.
 */
using UnityEngine;
using Prirerex;

/// <summary>
/// 割合計算用Tween.
/// </summary>
public class TweenValue : UITweener
{
	float mNowValue;

	void Awake()
	{
		// 普通にTweenしないようにしたいので.
		enabled = false;
		
		mNowValue = 0;
		onFinished.Add(new EventDelegate(OnTweenFinished));
	}
	
	public float nowValue
	{
		get { return mNowValue; }
		set
		{
			mNowValue = value;
		}
	}
	
	protected override void OnUpdate(float factor, bool isFinished) 
	{
		nowValue = factor;
		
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
