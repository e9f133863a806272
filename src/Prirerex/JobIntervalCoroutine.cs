/*
 * Job that advances an enumerator one step each time repeatTimerSecond calls back at the
 * repeatSecond interval, and finishes when MoveNext returns false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prirerex
{
  public class JobIntervalCoroutine : Job
  {
    RepeatTimerSecond repeatTimerSecond;
    public float repeatSecond
    {
      get;
      set;
    }
    public IEnumerator targetCoroutine
    {
      get;
      set;
    }
    System.Action skipAction;
    public JobIntervalCoroutine(float sec, IEnumerator enumerator, Action skip)
    {
      repeatTimerSecond = new RepeatTimerSecond();
      repeatSecond = sec;
      targetCoroutine = enumerator;
      skipAction = skip;
    }
    public void Clear()
    {
      nowBusy = false;
      targetCoroutine = null;
      skipAction = null;
      repeatTimerSecond.Clear();
    }
    bool nowBusy = false;
    public override void Start()
    {
      Log.Assert( !nowBusy);
      nowBusy = true;
      repeatTimerSecond.Start(repeatSecond,OnRepeat);
    }
    void OnRepeat(int serial)
    {
      if( targetCoroutine.MoveNext() == false )
      {
        // Clear runs first and resets nowBusy, so the end callback may Start again;
        // targetCoroutine is then null and must be set anew.
        Clear();
        InvokeEndCallback();
      }
    }

    public override void Skip()
    {
      // Skip runs the optional skipAction, then clears without invoking the end callback.
      if (skipAction != null)
      {
        skipAction();
      }
      Clear();
    }
  }
}
