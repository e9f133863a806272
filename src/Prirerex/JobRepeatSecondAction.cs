/*
 * Job that calls repeatAction each time repeatTimerSecond calls back at the repeatSecond interval
 * and never finishes on its own. EndRepeat ends it with the end callback, and Skip ends it
 * without.
 */
using UnityEngine;
using System;

namespace Prirerex
{
  public class JobRepeatSecondAction : Job
  {
    RepeatTimerSecond repeatTimerSecond;
    public float repeatSecond
    {
      get;
      set;
    }
    public Action repeatAction
    {
      get;
      set;
    }
    public JobRepeatSecondAction()
    {
      repeatTimerSecond = new RepeatTimerSecond ();
      repeatSecond = 0f;
    }
    public JobRepeatSecondAction( float sec ):this()
    {
      repeatSecond = sec;
    }

    bool nowBusy;
    public void Clear()
    {
      nowBusy = false;
      repeatTimerSecond.Clear();
      // repeatAction is dropped too, so it must be set again before a restart.
      repeatAction = null;
    }
    public void EndRepeat()
    {
      if( nowBusy == false )
      {
        // Ending twice only logs a warning, and the end callback is not invoked again.
        Log.Warning("すでに終了済み");
        return;
      }
      Clear ();
      InvokeEndCallback ();
    }
    public override void Start()
    {
      Log.Assert( !nowBusy );     
      nowBusy = true;
      repeatTimerSecond.Start (repeatSecond,_n=>{
        if(repeatAction!=null)
        {
          repeatAction();
        }
      });
    }

    public override void Skip()
    {
      Clear ();
    }

  }
}
