/*
 * Caches references to the field enemies, field fighters and event notifier for one quest. Ready
 * must run after Logic.status.Ready, and Clear drops the references. IsGameStatus confirms the
 * logic is in the Game state, logging a warning otherwise.
 */
#region

using UnityEngine;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     内部リクエスト
    /// </summary>
    public class LogicInternalRequest
    {
        private FieldEnemies fieldEnemies;
        private FieldFighters fieldPlayers;
        private LogicEvent logicEvent;
        private ActionData gameData;

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public LogicInternalRequest()
        {
        }

        /// <summary>
        ///     初期化
        /// </summary>
        public void Ready()
        {
            fieldEnemies = Logic.status.enemies;
            fieldPlayers = Logic.status.fighters;
            logicEvent = Logic.logicEvent;
            // A new ActionData is created on each Ready, so nothing carries over between quests.
            gameData = new ActionData();
        }

        /// <summary>
        ///     クリア
        /// </summary>
        public void Clear()
        {
            // After Clear, every field is null until Ready runs again.
            fieldEnemies = null;
            fieldPlayers = null;
            logicEvent = null;
            gameData = null;
        }

        /// <summary>
        ///     ゲーム状態かどうか判定
        /// </summary>
        private bool IsGameStatus()
        {
            if (Logic.status.gameStatus == GameStatus.Game)
            {
                return true;
            }

            Prirerex.Log.Warning("Game状態ではない。{0}", Logic.status.gameStatus);
            return false;
        }
    }
}
