/*
 * Adapts an IJobComponent to a Job. Start passes OnEndJobComponent as the completion callback, and
 * the component reference is dropped on completion or Skip, so it must be set again before a
 * restart.
 */
namespace Prirerex
{
  public class JobComponentWork : Job
  {
    public JobComponentWork()
    {
      jobComponent = null;
    }
    public JobComponentWork( IJobComponent cmp )
    {
      jobComponent = cmp;
    }
    public IJobComponent jobComponent
    {
      get;
      set;
    }
    public override void Start()
    {
      Log.Assert (jobComponent!=null, string.Empty);

      jobComponent.JobStart (OnEndJobComponent);
    }
    public override void Skip()
    {
      jobComponent.JobSkip ();
      jobComponent = null;
    }
    void OnEndJobComponent()
    {
      jobComponent = null;
      InvokeEndCallback ();
    }

  }
}
