/*
 * A job that ends after waiting second seconds of logic time, driven by a LogicWaitTimer.
 */
namespace ValriNex
{
    /// <summary>
    /// Jobメソッドによる遅延処理用クラス
    /// </summary>
    public class JobLogicWaitSecond : Prirerex.Job
    {
        /// <summary>
        /// Defaults to a 0-second wait; set second before Start.
        /// </summary>
        public JobLogicWaitSecond()
            : this(0)
        {

        }

        public JobLogicWaitSecond(float sec)
        {
            waitTimer = new LogicWaitTimer();

            second = sec;
        }

        public float second { get; set; }

        public override void Start()
        {
            waitTimer.Start(second, OnWaitTimer);
        }

        /// <summary>
        /// Stops the wait without raising the end callback.
        /// </summary>
        public override void Skip()
        {
            waitTimer.Clear();
        }

        void OnWaitTimer(int serial)
        {
            waitTimer.Clear();

            InvokeEndCallback();
        }

        LogicWaitTimer waitTimer;
    }
}
