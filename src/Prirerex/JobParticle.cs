/*
 * Job that plays a ParticlePlayer and finishes when the player raises onFinished.
 */
using UnityEngine;

namespace Prirerex
{
  public class JobParticle : Job
  {
    public JobParticle()
    {
    }
    public ParticlePlayer particlePlayer
    {
      get;
      set;
    }
    public void Clear()
    {
      if (nowBusy)
      {
        Skip ();
      }
    }
    public override void Start()
    {
      Log.Assert(particlePlayer!=null);
      nowBusy = true;
      particlePlayer.onFinished += OnFinished;
      particlePlayer.Play ();
    }
    public override void Skip()
    {
      if(nowBusy==false)
      {
        return;
      }

      // Unhooking keeps the handler from being added again on each restart. Stop does not raise
      // onFinished, so no end callback follows Skip.
      particlePlayer.onFinished -= OnFinished;
      particlePlayer.Stop ();
      nowBusy = false;
    }
    public bool nowBusy
    {
      get;
      private set;
    }
    private void OnFinished(ParticlePlayer player)
    {
      particlePlayer.onFinished -= OnFinished;
      nowBusy = false;
      InvokeEndCallback ();
    }
  }
}
