/*
 * Job that runs a fade in or out on one FadeInOutDrawer shared by all instances, which must be set
 * once with Initialize before any Start. Start pushes fadeTime and the direction to the drawer and
 * hooks onEndFade. OnEnd unhooks it and invokes the end callback.
 */
namespace Prirerex
{
  public class JobFadeInOut : Job
  {
    static public float defaultFadeTime = 0.5f;
    public JobFadeInOut()
    {
      nowBusy = false;
      fadeType = FadeInOutDrawer.FadeType.FadeIn;
      fadeTime = defaultFadeTime;
    }
    public JobFadeInOut(FadeInOutDrawer.FadeType type, float fadetime=-1f)
    {
      nowBusy = false;
      fadeType = type;
      // Any fadetime at or below zero, including the default -1, falls back to defaultFadeTime:
      // (FadeOut) gives 0.5 and (FadeOut, 2f) gives 2. Later changes to defaultFadeTime do not
      // affect jobs already built.
      if (fadetime > 0f)
      {
        fadeTime = fadetime;
      }
      else
      {
        fadeTime = defaultFadeTime;
      }
    }
    static public FadeInOutDrawer fadeInOutDrawer{ get; private set; }
    static public void Initialize(FadeInOutDrawer drawer)
    {
      fadeInOutDrawer = drawer;
    }
    public void SetFadeIn()
    {
      fadeType = FadeInOutDrawer.FadeType.FadeIn;
    }
    public void SetFadeOut()
    {
      fadeType = FadeInOutDrawer.FadeType.FadeOut;
    }
    FadeInOutDrawer.FadeType fadeType;
    public bool nowBusy
    {
      get;
      private set;
    }
    public float fadeTime
    {
      get;
      set;
    }

    public override void Start()
    {
      Log.Assert(nowBusy==false, "すでに動作中");
      Log.Assert(fadeInOutDrawer!=null, "fadeInOutDrawerが指定されていない");
      fadeInOutDrawer.fadeTime = fadeTime;
      if (fadeType == FadeInOutDrawer.FadeType.FadeIn )
      {
        fadeInOutDrawer.SetFadeIn ();
      }
      else
      {
        fadeInOutDrawer.SetFadeOut ();
      }
      fadeInOutDrawer.onEndFade += OnEnd;
      nowBusy = true;
    }
    public override void Skip()
    {
      if(nowBusy==false)
      {
        Log.Warning("動作してないときにSkipした");
        return;
      }
      // Unhooking before fadeInOutDrawer.Skip means Skip never invokes this job's end callback.
      fadeInOutDrawer.onEndFade -= OnEnd;
      fadeInOutDrawer.Skip ();
      nowBusy = false;
    }
    void OnEnd()
    {
      fadeInOutDrawer.onEndFade -= OnEnd;
      nowBusy = false;
      InvokeEndCallback ();
    }
  }
}
