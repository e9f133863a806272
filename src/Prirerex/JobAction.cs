/*
 * Runs an action on Start and finishes immediately. If Skip is called while the action runs, the
 * end callback is suppressed.
 */
using System;

namespace Prirerex
{
  public class JobAction : Job
  {
    bool skipFlg;
    public JobAction()
    {
      skipFlg = false;
    }
    public JobAction( Action actionv )
    {
      action = actionv;
    }
    public Action action
    {
      get;
      set;
    }
    public override void Start()
    {
      skipFlg = false;
      if (action != null)
      {
        action ();
      }
      if (skipFlg == false)
      {
        InvokeEndCallback ();
      }
    }
    public override void Skip()
    {
      skipFlg = true;
    }

  }
}
