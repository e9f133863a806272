/*
 * Lists every enemy figure from DefEnemyFigure.masterTable as a two-column MenuList row: a narrow
 * "頭" cell followed by the figure ID. Clicks are reported through separate events by column. Awake
 * creates the menu, AddAllFigure fills it and figureIDList in table order, and OnGUI draws it with
 * guiSkin on each GUI pass. selectEnemyFigureID reads the master table by the selected row index,
 * which is valid only while the menu rows follow the table's order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logger = Prirerex.Log;

namespace Test.CV
{
    // テストメニュー
    [ExecuteInEditMode]
    public class SelectEnemyMenu : MonoBehaviour
    {
        // 画面描画の座標. この指定は無視される, 必ずスクロールビューの中に配置される.
        public Rect position = Rect.zero;
        // スクロールビューの座標, 0,0 は position.x,.y と等しい.
        public Rect viewRect = Rect.zero;

        public GUISkin guiSkin;

        private MenuList menuList;

        public List<string> figureIDList
        {
            get;
            private set;
        }

        public event Action onSelectFigure;

        public event Action onSelectHead;

        void Awake()
        {
            menuList = new MenuList();
            menuList.titleCaption = "敵一覧";
            menuList.onSelectItem += OnSelectItem;
            menuList.positionIsRelative = true;
            this.menuList.SetUseSavedScrollPosition(true, "SelectEnemyMenuPrefs");

            figureIDList = new List<string>();
        }


        public void AddAllFigure()
        {
            this.figureIDList.Clear();
            foreach (var row in ValriNex.DefEnemyFigure.masterTable)
            {
                var s = new List<MenuItem>();
                // Column 0 is capped at 30 pixels wide; clicking it reports selectCol 0, which
                // fires onSelectHead.
                s.Add(new MenuItem("頭", GUILayout.MaxWidth(30)));
                s.Add(new MenuItem(string.Format("{0}", row.figureID)));
                menuList.AddItem(s);
                figureIDList.Add(row.figureID);
            }
        }

        void OnGUI()
        {
            if (menuList == null)
                return;

            // Set on every GUI pass because GUI.skin is global state shared with other OnGUI code.
            GUI.skin = guiSkin;

            menuList.position = this.position;
            menuList.viewRect = this.viewRect;
            menuList.OnGUI();
        }

        private void OnSelectItem()
        {
            if (menuList.selectCol == 0)
            {
                if (onSelectHead != null)
                    onSelectHead();
            }
            else if (menuList.selectCol == 1)
            {
                if (onSelectFigure != null)
                    onSelectFigure();
            }
            else
            {
                // A column other than 0 or 1 fires no event and is only logged.
                Logger.Error();
            }
        }

        public string selectEnemyFigureID
        {
            get
            {
                if (menuList.selectRow < 0)
                    return string.Empty;
                return ValriNex.DefEnemyFigure.masterTable[menuList.selectRow].figureID;
            }
        }
    }
}
