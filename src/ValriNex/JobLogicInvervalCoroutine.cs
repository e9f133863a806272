/*
 * Runs an IEnumerator as a job. It advances the enumerator one step per tick of a logic-time
 * repeat timer of repeatSecond seconds, and signals the job end once the enumerator is exhausted.
 */
using UnityEngine;
using System.Collections;

namespace ValriNex
{
    /// <summary>
    /// Jobメソッドによる定期処理の実行用クラス。
    /// </summary>
    public class JobLogicInvervalCoroutine : Prirerex.Job
    {
        public JobLogicInvervalCoroutine(float sec, IEnumerator enumerator, System.Action skip)
        {
            repeatTimerSecond = new LogicRepeatTimer();

            repeatSecond = sec;
            targetCoroutine = enumerator;
            skipAction = skip;
        }

        public float repeatSecond { get; set; }
        public IEnumerator targetCoroutine { get; set; }

        public void Clear()
        {
            nowBusy = false;
            targetCoroutine = null;
            skipAction = null;

            repeatTimerSecond.Clear();
        }

        public override void Start()
        {
            Prirerex.Log.Assert(nowBusy == false);

            nowBusy = true;

            repeatTimerSecond.Start(repeatSecond, OnRepeat);
        }

        void OnRepeat(int serial)
        {
            // Yielded values are ignored, so every step waits one interval. Clear runs before the
            // end callback, so the timer is already stopped and nowBusy is false when the callback
            // runs.
            if(targetCoroutine.MoveNext() == false)
            {
                Clear();

                //終了
                InvokeEndCallback();
            }
        }

        /// <summary>
        /// Runs the skip action, then stops without raising the end callback.
        /// </summary>
        public override void Skip()
        {
            if(skipAction != null)
            {
                skipAction();
            }

            Clear();
        }

        LogicRepeatTimer repeatTimerSecond;

        bool nowBusy;

        System.Action skipAction;
    }
}
