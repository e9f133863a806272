/*
 * Lists every fighter figure ID from DefFighterFigure.masterTable in a single-column MenuList and
 * raises onSelect when a row is clicked. Awake creates and configures the menu, and AddAllFigure
 * adds one row per table entry while recording the same IDs in figureIDList. OnGUI copies position
 * and viewRect into the menu before drawing it. selectFighterFigureID turns the selected row back
 * into an ID by indexing the master table, so the menu rows must follow table order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logger = Prirerex.Log;

namespace Test.CV
{
    // テストメニュー
    [ExecuteInEditMode]
    public class SelectFighterMenu : MonoBehaviour
    {
        // 画面描画の座標. この指定は無視される, 必ずスクロールビューの中に配置される.
        public Rect position = Rect.zero;
        // スクロールビューの座標, 0,0 は position.x,.y と等しい.
        public Rect viewRect = Rect.zero;

        private MenuList menuList;

        public List<string> figureIDList
        {
            get;
            private set;
        }

        public event Action onSelect;

        void Awake()
        {
            menuList = new MenuList();
            menuList.titleCaption = "ファイター一覧";
            menuList.onSelectItem += OnSelectItem;
            menuList.positionIsRelative = true;
            this.menuList.SetUseSavedScrollPosition(true, "SelectFighterMenuEditorPrefsKey");

            figureIDList = new List<string>();
        }


        public void AddAllFigure()
        {
            this.figureIDList.Clear();
            foreach (var row in ValriNex.DefFighterFigure.masterTable)
            {
                menuList.AddItem(string.Format("{0}", row.figureID));
                figureIDList.Add(row.figureID);
            }
        }

        void OnGUI()
        {
            if (menuList == null)
                return;
            menuList.position = this.position;
            menuList.viewRect = this.viewRect;
            menuList.OnGUI();
        }

        private void OnSelectItem()
        {
            if (onSelect != null)
                onSelect();
        }

        public string selectFighterFigureID
        {
            get
            {
                // A negative selectRow means no selection, so an empty string is returned rather
                // than indexing the table.
                if (menuList.selectRow < 0)
                    return string.Empty;
                return ValriNex.DefFighterFigure.masterTable[menuList.selectRow].figureID;
            }
        }
    }
}
