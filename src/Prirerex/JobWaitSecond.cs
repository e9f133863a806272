/*
 * Job that hands second to waitTimer.Start and invokes the end callback when the timer calls back;
 * Skip clears the timer without invoking it.
 */
namespace Prirerex
{
  public class JobWaitSecond : Job
  {
    WaitTimerSecond waitTimer;

    public float second
    {
      get;
      set;
    }

    public JobWaitSecond():this(0f)
    {
    }
    public JobWaitSecond(float sec)
    {
      waitTimer = new WaitTimerSecond();
      second = sec;
    }
    public override void Start()
    {
      waitTimer.Start (second, OnWaitTimer);
    }
    public override void Skip()
    {
      waitTimer.Clear();
    }
    private void OnWaitTimer(int serial )
    {
      waitTimer.Clear ();
      InvokeEndCallback ();
    }

  }
}
