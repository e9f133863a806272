using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Slides the dialog in from slideOffset while fading in, and back out the same way while fading out.
	/// </summary>
	public class DialogSlideAnim : UIShowHideAnim
	{
		public Vector3 slideOffset = new Vector3(0f, -50f, 0f);
		public float duration = 0.2f;

		float progressTime;

		public override void OnShowStart()
		{
			progressTime = 0f;
			// The place is saved after this hook, so the dialog is moved only from the first progress on.
			alpha = 0f;
		}

		public override void OnShowProgress()
		{
			progressTime += Time.unscaledDeltaTime;
			float t = duration > 0f ? Mathf.Clamp01(progressTime / duration) : 1f;
			Apply(t);

			if(t >= 1f){
				EndAnimation();
			}
		}

		public override void OnHideStart()
		{
			progressTime = 0f;
			Apply(1f);
		}

		public override void OnHideProgress()
		{
			progressTime += Time.unscaledDeltaTime;
			float t = duration > 0f ? Mathf.Clamp01(progressTime / duration) : 1f;
			Apply(1f - t);

			if(t >= 1f){
				EndAnimation();
			}
		}

		/// <summary>
		/// At t=0 moved by slideOffset and transparent, at t=1 in place and opaque.
		/// </summary>
		void Apply(float t)
		{
			alpha = t;
			transform.localPosition = originalLocalPosition + slideOffset * (1f - t);
		}
	}
}
