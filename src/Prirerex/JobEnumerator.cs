/*
 * Holds an IEnumerator in enumerator; Start registers OnUpdate with
 * UpdateEventComponent.AddUpdate, and Clear drops the enumerator.
 */
using System.Collections;
using System.Collections.Generic;

namespace Prirerex
{
  public class JobEnumerator : Job
  {
    public IEnumerator enumerator
    {
      get;
      set;
    }
    public JobEnumerator()
    {
    }
    public void Clear()
    {
      enumerator = null;
    }
    public override void Start ()
    {
      UpdateEventComponent.AddUpdate (OnUpdate);
    }
    public override void Skip ()
    {
    }
    void OnUpdate()
    {
    }

  }
}
