/*
 * Wraps one static RepeatTimerSecondUpdateCheck, created by the first instance and driven by
 * LogicTime.measureTime on FixedUpdate, so all instances share one clock. Each instance records
 * the serials it starts, so Stop and Clear affect only its own timers. Callbacks pass through
 * OnCallback before reaching the caller's action.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValriNex
{
    /// <summary>
    /// SecondTimerのLogic用
    /// </summary>
    public class LogicRepeatTimer
    {
        public LogicRepeatTimer()
        {
            if(repeatCheck == null)
            {
                repeatCheck = new Prirerex.RepeatTimerSecondUpdateCheck(LogicTime.measureTime, Prirerex.RepeatTimerSecondUpdateCheck.UpdateEventType.FixedUpdate);
            }

            repeatSerialList = new List<int>();
        }

        /// <summary>
        /// タイマーの開始。
        /// </summary>
        /// <returns>タイマーのシリアル。終了するときに使います。</returns>
        public int Start(float second, System.Action<int> action)
        {
            int serial = repeatCheck.StartTimer(second, (n) => { OnCallback(n, action); });

            // Repeat serials stay listed after firing; only Stop or Clear removes them.
            repeatSerialList.Add(serial);

            return serial;
        }

        public void Stop(int serial)
        {
            // An unknown serial is logged and ignored without touching the shared checker.
            if(repeatSerialList.Contains(serial) == false)
            {
                Prirerex.Log.Warning("管理していないシリアル値。serial:{0}", serial);
                return;
            }

            repeatSerialList.Remove(serial);

            repeatCheck.StopTimer(serial);
        }

        public void Clear()
        {
            foreach(int serial in repeatSerialList)
            {
                repeatCheck.StopTimer(serial);
            }

            repeatSerialList.Clear();
        }

        public int Count
        {
            get
            {
                return repeatSerialList.Count;
            }
        }

        void OnCallback(int serial, System.Action<int> action)
        {
            // Checks that the firing serial belongs to this instance before running the action.
            Prirerex.Log.Assert(repeatSerialList.Contains(serial), "管理していないシリアル値。serial:{0}", serial);

            if(action != null)
            {
                action(serial);
            }
        }

        /// <summary>
        /// 管理自体は静的メソッドからできる。
        /// </summary>
        static Prirerex.RepeatTimerSecondUpdateCheck repeatCheck;

        List<int> repeatSerialList;
    }
}
