/*
 * Job that runs action on Start and stays busy until EndWait, which clears it and invokes the end
 * callback. Skip, or EndWait when the job is not busy, only clears it.
 */
using System;

namespace ValriNex
{
  using Prirerex;

  public class JobWaitAction : Job
  {
    public JobWaitAction ()
    { 
    }
    public JobWaitAction (Action _action)
    { 
      action = _action;
    }
    public void Clear ()
    {
      // action is dropped, so it must be set again before another Start.
      action = null;
      nowBusy = false;
    }
    bool nowBusy;
    public override void Start ()
    {
      Log.Assert (nowBusy == false);
      nowBusy = true;
      if (action != null) {
        action ();
      }
    }

    public Action action {
      get; 
      set; 
    }

    public void EndWait ()
    {
      if (nowBusy == false) {
        Clear ();
      } else {
        Clear ();
        InvokeEndCallback ();
      }
    }

    public override void Skip ()
    {
      Clear ();
    }
  }

}
