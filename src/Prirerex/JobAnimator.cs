/*
 * Job that plays one Animator state through an AnimatorPlayer and finishes when the player raises
 * onFinished. Start copies the state name, speed and start time to the player. EndAnimation
 * unhooks the handler and clears the player, state name and start time, while speed and
 * stopInsteadOfSkip are kept for the next use.
 */
using UnityEngine;

namespace Prirerex
{
  public class JobAnimator : Job
  {
    public JobAnimator()
    {
      mSpeed = 1f;
      animatorPlayer = null;
      playStateName = string.Empty;
      playStartNormalizedTime = 0f;
      stopInsteadOfSkip = false;
    }
    public AnimatorPlayer animatorPlayer
    {
      get;
      set;
    }
    public string playStateName
    {
      get;
      set;
    }
    public float playStartNormalizedTime
    {
      get;
      set;
    }
    public float speed
    {
      get
      {
        return mSpeed;
      }
      set
      {
        mSpeed = value;
        // While busy, a new speed goes straight to the player; otherwise it is applied at the next
        // Start.
        if(nowBusy)
        {
          animatorPlayer.speed = mSpeed;
        }
      }
    }
    float mSpeed;
    public bool nowBusy
    {
      get;
      private set;
    }
    public bool stopInsteadOfSkip
    {
      get;
      set;
    }
    public override void Start()
    {
      Log.Assert(animatorPlayer!=null);
      Log.Assert(!nowBusy, "すでに動作中");
      nowBusy = true;
      animatorPlayer.Stop ();
      animatorPlayer.onFinished += OnFinished;

      animatorPlayer.playStateName = playStateName;
      animatorPlayer.speed = speed;
      animatorPlayer.playStartNormalizedTime = playStartNormalizedTime;
      animatorPlayer.Play ();
    }
    public override void Skip()
    {
      // stopInsteadOfSkip halts the player where it is instead of advancing a non-looping state to
      // its end. In both cases no end callback is invoked.
      if (stopInsteadOfSkip)
      {
        animatorPlayer.Stop ();
      }
      else
      {
        animatorPlayer.Skip ();
      }
      EndAnimation ();
    }
    void OnFinished(AnimatorPlayer player)
    {
      EndAnimation ();
      InvokeEndCallback ();
    }
    void EndAnimation()
    {
      animatorPlayer.onFinished -= OnFinished;
      animatorPlayer = null;
      nowBusy = false;
      playStateName = string.Empty;
      playStartNormalizedTime = 0f;
    }

  }
}
