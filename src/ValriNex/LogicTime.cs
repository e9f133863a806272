using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// Holds a single lazily created MeasureTime. LogicRepeatTimer and LogicWaitTimer both pass it
    /// to their shared checkers, so all logic timers run on the same measured time.
    /// </summary>
    public static class LogicTime
    {
        /// <summary>
        /// Timeの変化量が停止直前と同じになるときの調整機能。
        /// </summary>
        public static Prirerex.MeasureTime measureTime
        {
            get
            {
                if(mLogicTime == null)
                {
                    mLogicTime = new Prirerex.MeasureTime();
                }
                
                return mLogicTime;
            }
        }

        static Prirerex.MeasureTime mLogicTime = null;
    }
}
