/*
 * Viewer state that shows one enemy figure and lets it be moved with keys. On activation it
 * subscribes to the enemy menu and rebuilds the reserved enemy. Each selection clears the old
 * figure, finds the enemy.csv row by figure ID, builds an EnemyInfo and a figure, collects its
 * animations, starts movement and saves the choice to PlayerPrefs. Deactivation unsubscribes, ends
 * the animation controller and destroys the figure.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test.CV
{
    /// <summary>
    /// 敵の動作を行う
    /// </summary>
    public class EnemyActionState : FigureActionState
    {
        /// <summary>
        /// Set by CharacterViewer before SetCurrent and read only in OnActive.
        /// </summary>
        public string reserveEnemyFigureID;
        EnemyFigure enemyFigure;
        EnemyInfo enemyInfo;
        AnimController animController;

        public EnemyActionState()
        {
            animController = new AnimController();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            animController.Start();

            CVUtil.cv.selectEnemyMenu.onSelectFigure += OnSelectEnemyFigure;

            // 前回見ていたデータを再現
            if (!string.IsNullOrEmpty(reserveEnemyFigureID))
            {
                SelectEnemy(reserveEnemyFigureID);
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            CVUtil.cv.selectEnemyMenu.onSelectFigure -= OnSelectEnemyFigure;

            animController.End();
            ClearFigure();
        }

        void OnSelectEnemyFigure()
        {
            SelectEnemy(CVUtil.cv.selectEnemyMenu.selectEnemyFigureID);
        }

        void SelectEnemy(string enemyfigureid)
        {
            // Picking the enemy that is already shown does nothing, so repeated menu events do not
            // rebuild it. An unknown ID still clears the current figure before failing.
            if (enemyInfo != null)
            {
                if (enemyInfo.figureID == enemyfigureid)
                {
                    return;
                }
            }

            ClearFigure();

            var ei = MakeEnemyInfo(enemyfigureid);
            if (ei == null)
            {
                return;
            }

            enemyFigure = CVUtil.cv.stageItemMaker.MakeEnemyFigure(ei);
            if (enemyFigure == null)
            {
                return;
            }

            // enemyInfo is set only after the figure exists, so a failed build leaves it null and
            // the next selection of the same ID tries again.
            enemyInfo = ei;

            // アニメの収集
            animController.CollectFigureAnim(enemyFigure);

            StartMove(enemyFigure, ei);
            
            // Saving only at this point means only enemies that were fully built get restored next
            // time.
            new PlayerPrefsData()
            {
                figureID = enemyInfo.figureID,
                selectType = SelectType.Enemy,
            }.Save();
        }

        void ClearFigure()
        {
            EndMove();

            if (enemyFigure != null)
            {
                GameObject.Destroy(enemyFigure.gameObject);
                enemyFigure = null;
            }

            enemyInfo = null;

            CVUtil.cv.selectAnimMenu.Clear();
        }

        EnemyInfo MakeEnemyInfo(string enemyfigureid)
        {
            // Turns a figure ID into the table row's enemyID, which is the value MakeEnemyInfo is
            // called with.
            if (GetDefEnemyRow(enemyfigureid) == null)
            {
                return null;
            }

            // 敵情報を生成
            var ei = gameData.MakeEnemyInfo(GetDefEnemyRow(enemyfigureid).enemyID);
            return ei;
        }

        DefEnemy.Row GetDefEnemyRow(string enemyfigureid)
        {
            var row = DefEnemy.masterTable.Find(_row => { return _row.figureID == enemyfigureid; });
            if (row == null)
            {
                Log.Warning("enemy.csvに、figureID:{0}の行がありません。", enemyfigureid);
                return null;
            }

            return row;
        }
    }
}
