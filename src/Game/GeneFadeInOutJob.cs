using Prirerex;

namespace Game
{
	/// <summary>
	/// A job that runs one fade of the shared GeneFadeInOutDrawer and ends when the fade ends.
	/// </summary>
	public class GeneFadeInOutJob : Job
	{
		static public float defaultFadeTime = 0.5f;

		/// <summary>
		/// Shared by every fade job; Initialize must be called before any Start.
		/// </summary>
		static public GeneFadeInOutDrawer fadeInOutDrawer { get; private set; }

		static public void Initialize(GeneFadeInOutDrawer drawer)
		{
			fadeInOutDrawer = drawer;
		}

		GeneFadeInOutDrawer.FadeType fadeType;

		public bool nowBusy { get; private set; }

		public float fadeTime { get; set; }

		/// <summary>
		/// A fadetime of 0 or below falls back to defaultFadeTime.
		/// </summary>
		public GeneFadeInOutJob(GeneFadeInOutDrawer.FadeType type, float fadetime = -1f)
		{
			this.nowBusy = false;
			this.fadeType = type;
			this.fadeTime = fadetime > 0f ? fadetime : defaultFadeTime;
		}

		public override void Start()
		{
			Log.Assert(this.nowBusy == false, "すでに動作中");
			Log.Assert(fadeInOutDrawer != null, "fadeInOutDrawerが指定されていない");
			fadeInOutDrawer.fadeTime = this.fadeTime;
			this.nowBusy = true;
			fadeInOutDrawer.onEndFade += this.OnEnd;
			if (this.fadeType == GeneFadeInOutDrawer.FadeType.FadeIn)
			{
				fadeInOutDrawer.SetFadeIn();
			}
			else
			{
				fadeInOutDrawer.SetFadeOut();
			}
		}

		public override void Skip()
		{
			if (this.nowBusy == false)
			{
				Log.Warning("動作してないときにSkipした");
				return;
			}
			// Unsubscribed before the drawer skips, so the end callback does not run.
			fadeInOutDrawer.onEndFade -= this.OnEnd;
			fadeInOutDrawer.Skip();
			this.nowBusy = false;
		}

		void OnEnd()
		{
			fadeInOutDrawer.onEndFade -= this.OnEnd;
			this.nowBusy = false;
			this.InvokeEndCallback();
		}
	}
}
