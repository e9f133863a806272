/*
 * Viewer state that shows only an enemy head for the chosen figure ID. Activation subscribes to
 * the enemy menu's head event and rebuilds any reserved ID. A selection clears the previous head,
 * makes a new one, places it at (0, 1, 0), starts it, adds it as a child of the viewer and saves
 * the choice. Deactivation unsubscribes and destroys the head.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test.CV
{
    /// <summary>
    /// 敵の動作を行う
    /// </summary>
    public class EnemyHeadState : StateNode
    {
        public string reserveEnemyFigureID;
        EnemyHead enemyHead;
        /// <summary>
        /// Null or empty whenever no head exists; it is used to skip reselecting the head that is
        /// already shown.
        /// </summary>
        string enemyFigureID;

        public override void OnActive(StateTransitionInfo info)
        {
            CVUtil.cv.selectEnemyMenu.onSelectHead += OnSelectEnemyHead;

            // 前回見ていたデータを再現
            if (!string.IsNullOrEmpty(reserveEnemyFigureID))
            {
                SelectEnemyHead(reserveEnemyFigureID);
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            CVUtil.cv.selectEnemyMenu.onSelectHead -= OnSelectEnemyHead;
            ClearEnemyHead();
        }

        void OnSelectEnemyHead()
        {
            SelectEnemyHead(CVUtil.cv.selectEnemyMenu.selectEnemyFigureID);
        }

        void SelectEnemyHead(string enemyfigureid)
        {
            if (!string.IsNullOrEmpty(enemyFigureID))
            {
                if (enemyFigureID == enemyfigureid)
                {
                    return;
                }
            }

            ClearEnemyHead();

            // A failed build leaves enemyFigureID empty, so choosing the same ID again retries the
            // build.
            enemyHead = CVUtil.cv.stageItemMaker.MakeEnemyHead(enemyfigureid);
            if (enemyHead == null)
            {
                Log.Warning("id:{0}の首を生成できません。", enemyfigureid);
                return;
            }

            enemyFigureID = enemyfigureid;

            enemyHead.bodyPosition = new UnityEngine.Vector3(0, 1, 0);
            enemyHead.MoveStart();

            CVUtil.cv.gameObject.AddChildKeepLocalParam(enemyHead.gameObject);
            
            new PlayerPrefsData()
            {
                figureID = enemyfigureid,
                selectType = SelectType.EnemyHead,
            }.Save();
        }

        void ClearEnemyHead()
        {
            // Returning early when there is no head also leaves enemyFigureID untouched. That is
            // consistent, because it is only ever set together with a head.
            if (enemyHead == null)
            {
                return;
            }

            enemyHead.MoveEnd();

            GameObject.Destroy(enemyHead.gameObject);
            enemyHead = null;
            enemyFigureID = string.Empty;
        }
    }
}
