/*
 * Abstract base for a unit of work with Start and Skip, whose subclasses report completion through
 * endCallback.
 */
using System;

namespace Prirerex
{
  public abstract class Job
  {
    public abstract void Start();
    public abstract void Skip();
    protected Job()
    {
    }
    public Action endCallback
    {
      get;
      set;
    }
    public void InvokeEndCallback()
    {
      if (endCallback != null)
      {
        // The callback is cleared before it runs, so it fires at most once per assignment and may
        // assign a new one.
        var callback = endCallback;
        endCallback = null;
        callback ();
      }
    }
    public void SkipAndEnd()
    {
      Skip ();
      InvokeEndCallback ();
    }
  }
}
