using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// SetActive with a fade: true activates and then fades alpha to 1, false fades alpha to 0 and then deactivates.
	/// The alpha goes to the UIPanel or UIWidget (UIRect) of the same object.
	/// </summary>
	public class FadeSetActive : MonoBehaviour
	{
		/// <summary>
		/// Seconds a fade takes.
		/// </summary>
		public float duration = 0.25f;

		UIRect uiRect;
		float mAlpha;
		bool initialized;

		/// <summary>
		/// Gets the FadeSetActive of the object (added when missing).
		/// </summary>
		public static FadeSetActive Get(GameObject go)
		{
			FadeSetActive fade = Util.AddComponentIfNotExist<FadeSetActive>(go);
			fade.Initialize();
			return fade;
		}

		void Awake()
		{
			Initialize();
		}

		void Initialize()
		{
			if(initialized)
				return;

			initialized = true;
			uiRect = GetComponent<UIRect>();
			isActive = gameObject.activeSelf;
			mAlpha = uiRect != null ? uiRect.alpha : (isActive ? 1.0f : 0.0f);
		}

		/// <summary>
		/// State last given to SetActive.
		/// </summary>
		public bool isActive{
			get;
			private set;
		}

		/// <summary>
		/// Current alpha.
		/// </summary>
		public float alpha{
			get{
				return mAlpha;
			}
			set{
				mAlpha = Mathf.Clamp01(value);
				if(uiRect != null){
					uiRect.alpha = mAlpha;
				}
			}
		}

		public void SetActive(bool flg)
		{
			Initialize();
			isActive = flg;

			if(flg){
				gameObject.SetActive(true);
			}

			// Already there: nothing to fade.
			if(alpha == (flg ? 1.0f : 0.0f)){
				if(flg == false){
					gameObject.SetActive(false);
				}
				return;
			}

			if(flg == false && gameObject.activeInHierarchy == false){
				alpha = 0.0f;
				gameObject.SetActive(false);
			}
		}

		void Update()
		{
			float target = isActive ? 1.0f : 0.0f;

			if(alpha == target)
				return;

			// A duration of 0 or below ends the fade in this frame.
			float step = duration > 0.0f ? Time.unscaledDeltaTime / duration : 1.0f;
			alpha = Mathf.Abs(target - alpha) <= step ? target : alpha + (target > alpha ? step : -step);

			if(alpha == target && isActive == false){
				gameObject.SetActive(false);
			}
		}
	}
}
