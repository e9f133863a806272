/*
 * Drives an eye animation and an optional eye button. Start opens the eye, and the public methods
 * switch between the open, close and time-extend animations. Hovering the button plays the forward
 * look and its end, and a click raises onTouchEye.
 */
using UnityEngine;
using Prirerex;
using System;

namespace ValriNex
{
/// <summary>
/// 目きょろきょろみたいなのが開いたり閉じたりウィンクしたりするやつ
/// </summary>
public class HudEye : MonoBehaviour
{
	public Hud.HudEyeAnim eyeAnim;
	public event System.Action onTouchEye;
	private UIButton uiEyeButton;

	void Awake()
	{
		uiEyeButton = Util.FindAndGetComponent<UIButton>(this.gameObject, "EyeButton", false);
		if(uiEyeButton != null)
		{
			uiEyeButton.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnEyeClick)));
			UIEventListener.Get(uiEyeButton.gameObject).onHover += OnEyeHover;
		}

		// The eyeAnim field is overwritten here with the 2DSprite child's component, whatever was
		// assigned to it before.
		eyeAnim = Util.FindAndGetComponent<Hud.HudEyeAnim>(this.gameObject, "2DSprite");
	}

	void Start()
	{
		eyeAnim.EyeOpen();
	}

	public void OpenAnim()
	{
		eyeAnim.EyeOpen();
	}

	public void TimeExtendAnim()
	{
		eyeAnim.EyeTimeExtend();
	}

	public void CloseAnim()
	{
		eyeAnim.EyeClose();
	}

	/// <summary>
	/// 目のUIボタン
	/// </summary>
	public bool buttonEnabled
	{
		get
		{
			// Without an EyeButton child, the property reads false and ignores writes.
			if(uiEyeButton == null)
			{
				return false;
			}
			return uiEyeButton.isEnabled;
		}
		set
		{
			if(uiEyeButton == null)
			{
				return;
			}
			uiEyeButton.isEnabled = value;
		}
	}

	private void OnEyeClick()
	{
		if(onTouchEye != null)
		{
			onTouchEye();
		}
	}

	private void OnEyeHover(GameObject go, bool flg)
	{
		if(flg)
		{
			eyeAnim.EyeForward();
		}
		else
		{
			eyeAnim.EyeForwardEnd();
		}
	}
}
}
