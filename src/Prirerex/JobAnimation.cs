/*
 * Job that plays an AnimationPlayer once, non-looping, with a clip name pattern and direction, and
 * finishes when the player raises onFinished. After finishing or skipping, EndAnimation unhooks
 * the handler and resets the player reference, pattern and direction. animationPlayer and
 * clipNamePattern must therefore be set again before another Start.
 */
using UnityEngine;

namespace Prirerex
{
  public class JobAnimation : Job
  {
    public JobAnimation()
    {
      clipNamePattern = string.Empty;
      animationPlayer = null;
      pattern = Pattern.Forward;
    }
    public AnimationPlayer animationPlayer
    {
      get;
      set;
    }
    public string clipNamePattern
    {
      get;
      set;
    }
    public Pattern pattern
    {
      get;
      set;
    }
    public override void Start()
    {
      Log.Assert(animationPlayer!=null);
      Log.Assert(!nowBusy, "すでに動作中");
      // Stopping first ends any previous playback, and the handler is attached before Play so the
      // finish reaches this job.
      animationPlayer.Stop ();
      animationPlayer.playLoop = false;
      animationPlayer.onFinished += OnFinishedFromAnimationPlayer;
      animationPlayer.clipNamePattern = clipNamePattern;
      animationPlayer.playDirection = ToAnimationPlayerDirection(pattern);
      animationPlayer.Play();
      nowBusy = true;
    }
    AnimationPlayer.Direction ToAnimationPlayerDirection( Pattern dir )
    {
      switch(pattern)
      {
      case Pattern.Forward:
        return Prirerex.AnimationPlayer.Direction.Forward;
      case Pattern.Reverse:
        return Prirerex.AnimationPlayer.Direction.Reverse;
      // Any Pattern value other than Forward or Reverse logs an error and falls back to forward.
      default:
        Log.Error();
        return AnimationPlayer.Direction.Forward;
      }
    }
    public override void Skip()
    {
      // Skip ends the animation without invoking the end callback; the base class's SkipAndEnd
      // adds it.
      animationPlayer.Skip ();
      EndAnimation ();
    }
    public bool nowBusy
    {
      get;
      private set;
    }
    void OnFinishedFromAnimationPlayer(AnimationPlayer player)
    {
      EndAnimation ();
      InvokeEndCallback ();
    }
    void EndAnimation()
    {
      animationPlayer.onFinished -= OnFinishedFromAnimationPlayer;
      animationPlayer = null;
      clipNamePattern = string.Empty;
      animationPlayer = null;
      pattern = Pattern.Forward;
      nowBusy = false;
    }
    public enum Pattern
    {
      Forward = 1,
      Reverse = -1,
    }
  }
}
