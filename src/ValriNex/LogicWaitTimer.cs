/*
 * One-shot counterpart of LogicRepeatTimer. A static WaitTimerSecondUpdateCheck, created by the
 * first instance on LogicTime.measureTime with FixedUpdate, serves all instances, while each
 * instance lists its own serials. A serial leaves the list when it fires, is stopped or is
 * cleared, so timerCount is the number of this instance's waits still pending.
 */
using System;
using System.Collections.Generic;

namespace ValriNex
{
    /// <summary>
    /// WaitTimerSecondのLogic用
    /// </summary>
    public class LogicWaitTimer
    {
        public LogicWaitTimer()
        {
            if(waitUpdateCheck == null)
            {
                waitUpdateCheck = new Prirerex.WaitTimerSecondUpdateCheck(LogicTime.measureTime, Prirerex.WaitTimerSecondUpdateCheck.UpdateEventType.FixedUpdate);
            }

            waitSerialList = new List<int>();
        }

        /// <summary>
        /// タイマーの開始。UnityのUpdateタイミングで経過時間を加算してゼロ以下になったらActionを呼ぶ。
        /// </summary>
        /// <returns>タイマーのシリアル。終了するときに使います。</returns>
        public int Start(float second, System.Action<int> action)
        {
            int serial = waitUpdateCheck.StartTimer(second, (n) => { OnEndCallbackWaitTimerWatch(n, action); });

            waitSerialList.Add(serial);

            return serial;
        }

        public void Stop(int serial)
        {
            // Unlike LogicRepeatTimer.Stop, an unknown serial here is only logged; the removal and
            // StopTimer still run.
            if(waitSerialList.Contains(serial) == false)
            {
                Prirerex.Log.Warning("管理していないシリアル値。serial:{0}", serial);
            }

            waitSerialList.Remove(serial);

            waitUpdateCheck.StopTimer(serial);
        }

        public void Clear()
        {
            foreach(int serial in waitSerialList)
            {
                waitUpdateCheck.StopTimer(serial);
            }

            waitSerialList.Clear();
        }

        public int timerCount
        {
            get
            {
                return waitSerialList.Count;
            }
        }

        void OnEndCallbackWaitTimerWatch(int serial, System.Action<int> action)
        {
            // A serial not listed here is logged and its action is skipped.
            if(waitSerialList.Contains(serial) == false)
            {
                Prirerex.Log.Warning("管理していないシリアル値。serial:{0}", serial);
                return;
            }

            // The serial is removed before the action runs, so timerCount already excludes the
            // finished wait and the action may start a new timer on this instance.
            waitSerialList.Remove(serial);
            
            if(action != null)
            {
                action(serial);
            }
        }

        /// <summary>
        /// 管理自体は静的メソッドからできる。
        /// </summary>
        static Prirerex.WaitTimerSecondUpdateCheck waitUpdateCheck;

        List<int> waitSerialList;
    }
}
