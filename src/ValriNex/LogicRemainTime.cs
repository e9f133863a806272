/*
 * Exposes the remaining time, stage time limit and pause state through ILogicRemainTime. Each
 * access reads Logic's shared status and timer, so the class holds no state of its own.
 */
#region

using UnityEngine;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     クエスト残り時間
    /// </summary>
    public class LogicRemainTime : ILogicRemainTime
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public LogicRemainTime()
        {
        }

        /// <summary>
        ///     残り時間を取得
        /// </summary>
        public float remainTime
        {
            // This is the raw float from status; GameResult truncates it to int.
            get { return Logic.status.remainTime; }
        }

        /// <summary>
        ///     制限時間を取得
        /// </summary>
        public int limitTime
        {
            get { return Logic.status.stageInfo.limitTime; }
        }

        public bool isPause
        {
            get { return Logic.logicTime.isPause; }
        }
    }
}
