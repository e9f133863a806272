using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Full-screen fade: holds the fade color and moves alpha to 1 (FadeOut, screen hidden) or
	/// 0 (FadeIn, screen shown) over fadeTime, then calls onEndFade.
	/// </summary>
	public class FadeInOutDrawer : MonoBehaviour
	{
		public enum FadeType
		{
			FadeIn,
			FadeOut,
		}

		public event Action onEndFade;

		public float fadeTime = 0.5f;

		public float alpha { get; private set; }

		public FadeType fadeType { get; private set; }

		public bool nowFading { get; private set; }

		float red;
		float green;
		float blue;

		void Awake()
		{
			this.fadeType = FadeType.FadeIn;
			this.alpha = 0f;
		}

		public void SetColor(float r, float g, float b)
		{
			this.red = r;
			this.green = g;
			this.blue = b;
		}

		public void SetFadeIn()
		{
			this.StartFade(FadeType.FadeIn);
		}

		public void SetFadeOut()
		{
			this.StartFade(FadeType.FadeOut);
		}

		/// <summary>
		/// Ends the running fade at once and calls onEndFade.
		/// </summary>
		public void Skip()
		{
			this.alpha = this.TargetAlpha();
			this.EndFade();
		}

		void StartFade(FadeType type)
		{
			this.fadeType = type;
			this.nowFading = true;
		}

		float TargetAlpha()
		{
			return this.fadeType == FadeType.FadeOut ? 1f : 0f;
		}

		void EndFade()
		{
			this.nowFading = false;
			if (this.onEndFade != null)
			{
				this.onEndFade();
			}
		}

		void Update()
		{
			if (!this.nowFading)
			{
				return;
			}
			float target = this.TargetAlpha();
			// A fade time of 0 or below ends the fade in this frame.
			float step = this.fadeTime > 0f ? Time.unscaledDeltaTime / this.fadeTime : 1f;
			if (System.Math.Abs(target - this.alpha) <= step)
			{
				this.alpha = target;
			}
			else
			{
				this.alpha += target > this.alpha ? step : -step;
			}
			if (this.alpha == target)
			{
				this.EndFade();
			}
		}
	}
}
