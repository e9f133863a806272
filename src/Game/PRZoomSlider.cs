/*
 * Wraps a UISlider whose 0–1 value maps linearly onto the zoom range nMin–nMax. The zoom buttons
 * step it by a fifth of that range. onZoom fires only from user changes, not from values set in
 * code.
 */
using Prirerex;
using System;

namespace Game
{
/// <summary>
/// 拡大ズームのスライダーウィジェットです
/// </summary>
public class PRZoomSlider : UnityEngine.MonoBehaviour {
	/// <summary>
	/// ズーム値変更のイベントです
	/// </summary>
	public Action onZoom;

	public UIButton zoomInButton;
	public UIButton zoomOutButton;

	UISlider uiSlider;
	float nMin = 0.1f;
	float nMax = 1.0f;
	bool ignoreChangeEvent = false;

	void Awake() {
		uiSlider = Util.GetComponent<UISlider>( gameObject, true );

		EventDelegate.Set( uiSlider.onChange, this.OnChange );
		if( zoomInButton != null ) {
			EventDelegate.Set( zoomInButton.onClick, this.OnZoomInButton );
		}
		if( zoomOutButton != null ) {
			EventDelegate.Set( zoomOutButton.onClick, this.OnZoomOutButton );
		}
	}

	/// <summary>
	/// 有効なズーム範囲を変更します
	/// </summary>
	public void SetMinMax(float min, float max) {
		// The current real zoom is read before the range changes and set again afterwards, clamped
		// into the new range.
		var zoomscale = GetZoomScale();

		nMin = min;
		nMax = max;
		SetZoomScale( zoomscale );
	}

	/// <summary>
	/// 現在のズーム値. 本当の値はnMinとnMax変数で調整されます.
	/// </summary>
	public float zoomScale {
		get {
			return GetZoomScale();
		}
		set {
			SetZoomScale( value );
		}
	}

	void OnChange() {
		if( ignoreChangeEvent ) {
			return;
		}

		if( onZoom != null ) {
			onZoom();
		}
	}

	void SetZoomScale( float v ) {
		// Any onChange that comes while the value is written is ignored, so setting the value in
		// code never raises onZoom.
		ignoreChangeEvent = true;

		v = Util.Clamp<float>( v, nMin, nMax );
		// With the default range 0.1–1.0, v = 0.55 gives a slider value of 0.5, and values outside
		// the range are clamped first.
		uiSlider.value = (v - nMin) / (nMax - nMin);

		ignoreChangeEvent = false;
	}

	float GetZoomScale() {
		return uiSlider.value * (nMax-nMin) + nMin;
	}

	void OnZoomInButton() {
		// With the default range, each step is 0.18, and the setter clamps the result at nMax.
		zoomScale = zoomScale + (nMax-nMin)/5;
		if( onZoom != null ) {
			onZoom();
		}
	}

	void OnZoomOutButton() {
		zoomScale = zoomScale - (nMax-nMin)/5;
		if( onZoom != null ) {
			onZoom();
		}
	}
}

} // Game
