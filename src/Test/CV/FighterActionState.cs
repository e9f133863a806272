/*
 * Viewer state for one fighter, mirroring the enemy state. Activation starts the animation
 * controller, subscribes to the fighter menu and rebuilds the reserved fighter. Each selection
 * clears the current figure, finds the fighter.csv row by figure ID, makes a FighterInfo for
 * FighterPlace.First, builds the figure, collects its animations, starts key control and saves the
 * choice. Deactivation unsubscribes, ends the animation controller and destroys the figure.
 */
using ValriNex;
using Prirerex;
using UnityEngine;

namespace Test.CV
{
    /// <summary>
    /// プレイヤーの動作を行う
    /// </summary>
    public class FighterActionState : FigureActionState
    {
        public string reserveFighterFigureID;
        FighterFigure fighterFigure;
        FighterInfo fighterInfo;
        AnimController animController;

        /// <summary>
        /// The base constructor runs first and needs CVUtil.cv, so this state may only be built
        /// after CharacterViewer has set CVUtil.
        /// </summary>
        public FighterActionState() : base()
        {
            animController = new AnimController();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            animController.Start();

            CVUtil.cv.selectFighterMenu.onSelect += OnFighterSelect;

            // 前回見ていたデータを再現
            if (!string.IsNullOrEmpty(reserveFighterFigureID))
            {
                SelectFighter(reserveFighterFigureID);
            }
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            CVUtil.cv.selectFighterMenu.onSelect -= OnFighterSelect;

            animController.End();
            ClearFigure();
        }

        void OnFighterSelect()
        {
            SelectFighter(CVUtil.cv.selectFighterMenu.selectFighterFigureID);
        }

        void SelectFighter(string fighterid)
        {
            if (fighterInfo != null)
            {
                if (fighterInfo.fighterID == fighterid)
                {
                    return;
                }
            }

            ClearFigure();

            var fi = MakeFighterInfo(fighterid);
            if (fi == null)
            {
                return;
            }

            fighterFigure = CVUtil.cv.stageItemMaker.MakeFighterFigure(fi);
            if (fighterFigure == null)
            {
                return;
            }

            // fighterInfo is set only once the figure exists, so a failed build leaves nothing
            // half set.
            fighterInfo = fi;

            // アニメの収集
            animController.CollectFigureAnim(fighterFigure);

            StartMove(fighterFigure, fi);

            // The saved figureID is what OnLoadEnd later puts back into reserveFighterFigureID.
            new PlayerPrefsData ()
            {
                figureID = fighterInfo.figureID,
                selectType = SelectType.Fighter,
            }.Save();
        }

        void ClearFigure()
        {
            EndMove();

            if (fighterFigure != null)
            {
                GameObject.Destroy(fighterFigure.gameObject);
                fighterFigure = null;
            }

            fighterInfo = null;

            // The animation menu is emptied together with the figure, so states of the old fighter
            // do not stay selectable.
            CVUtil.cv.selectAnimMenu.Clear();
        }

        FighterInfo MakeFighterInfo(string fighterid)
        {
            var rowFighter = GetDefFighterRow(fighterid);
            if (rowFighter == null)
            {
                return null;
            }
            // プレイヤー情報を生成
            var fi = gameData.MakeFighterInfo(rowFighter.fighterID , FighterPlace.First);
            return fi;
        }

        DefFighter.Row GetDefFighterRow(string fighterid)
        {
            // Rows are matched on figureID, while MakeFighterInfo receives the fighterID of the
            // matched row.
            var row = DefFighter.masterTable.Find(_row => { return _row.figureID == fighterid; });
            if (row == null)
            {
                Log.Warning("fighter.csvに、figureID:{0}の行がありません。", fighterid);
                return null;
            }
            return row;
        }
    }
}
