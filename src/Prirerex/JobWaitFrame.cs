/*
 * Job that hands waitFrame to waitTimer.Start and invokes the end callback when the timer calls
 * back; Skip clears the timer without invoking it.
 */
namespace Prirerex
{
  public class JobWaitFrame : Job
  {
    WaitTimerFrame waitTimer;
    public int waitFrame
    {
      get;
      set;
    }

    public JobWaitFrame():this(0)
    {
    }
    public JobWaitFrame(int frame)
    {
      waitTimer = new WaitTimerFrame();
      waitFrame = frame;
    }
    public override void Start()
    {
      waitTimer.Start( waitFrame, OnWaitTimer );
    }
    public override void Skip()
    {
      waitTimer.Clear();
    }
    private void OnWaitTimer(int serial)
    {
      waitTimer.Clear ();
      InvokeEndCallback ();
    }


  }
}
