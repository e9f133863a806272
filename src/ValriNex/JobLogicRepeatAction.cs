/*
 * Calls repeatAction on every tick of a logic-time repeat timer, as a job. The job ends when
 * EndRepeat is called or, if timeLimit is positive, when a wait timer of that length fires.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// Jobメソッドによる定期処理の実行用クラス。
    /// </summary>
    public class JobLogicRepeatAction : Prirerex.Job
    {
        public JobLogicRepeatAction(float sec, float timelimit = -1)
        {
            waitTimerSecond = new LogicWaitTimer();
            repeatTimerSecond = new LogicRepeatTimer();

            repeatSecond = sec;
            timeLimit = timelimit;
        }

        public float repeatSecond { get; set; }
        public float timeLimit { get; set; }
        /// <summary>
        /// The constructor does not set this and Clear nulls it, so it must be assigned before each
        /// Start.
        /// </summary>
        public System.Action repeatAction { get; set; }

        public void Clear()
        {
            nowBusy = false;

            repeatTimerSecond.Clear();
            waitTimerSecond.Clear();

            repeatAction = null;
        }

        public override void Start()
        {
            Prirerex.Log.Assert(nowBusy == false);

            nowBusy = true;

            repeatTimerSecond.Start(repeatSecond, OnRepeat);

            // A timeLimit of zero or less, including the default -1, runs until EndRepeat is
            // called.
            if(timeLimit > 0)
            {
                waitTimerSecond.Start(timeLimit, OnTimeLimit);
            }
        }

        void OnRepeat(int n)
        {
            if(repeatAction != null)
            {
                repeatAction();
            }
        }

        void OnTimeLimit(int n)
        {
            EndRepeat();
        }

        public void EndRepeat()
        {
            // A second end, for example EndRepeat after the time limit already fired, only logs a
            // warning and does not raise the end callback again.
            if(nowBusy == false)
            {
                Prirerex.Log.Warning("すでに終了済み");
                return;
            }

            Clear();

            //終了
            InvokeEndCallback();
        }

        public override void Skip()
        {
            Clear();
        }

        LogicRepeatTimer repeatTimerSecond;
        LogicWaitTimer waitTimerSecond;

        bool nowBusy;
    }
}
