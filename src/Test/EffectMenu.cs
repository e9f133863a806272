/*
 * Lists every row of DefEffect.masterTable as a "category:subCategory:effectID" label in a
 * MenuList and raises onSelect when one is clicked. Awake creates the menu, Initialize clears and
 * refills it in table order, and OnGUI copies position and viewRect into the menu before drawing.
 * selectRow returns the master table row at the selected index, so the labels must stay in table
 * order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Test
{
    [ExecuteInEditMode]
    public class EffectMenu : MonoBehaviour
    {
        // 画面描画の座標. この指定は無視される, 必ずスクロールビューの中に配置される.
        public Rect position = Rect.zero;
        // スクロールビューの座標, 0,0 は position.x,.y と等しい.
        public Rect viewRect = Rect.zero;

        private Animator animator;
        private MenuList menuList;

        List<ValriNex.DefEffect.Row> rowList;

        public ValriNex.DefEffect.Row selectRow
        {
            get
            {
                // Returns null when nothing is selected, so callers must check before reading
                // fields.
                if (menuList.selectRow < 0)
                    return null;
                return ValriNex.DefEffect.masterTable[menuList.selectRow];
            }
        }

        public event Action onSelect;

        void Awake()
        {
            this.rowList = new List<ValriNex.DefEffect.Row>();
            menuList = new MenuList();
            menuList.titleCaption = "エフェクト一覧";
            menuList.onSelectItem += OnSelectItem;
            this.menuList.SetUseSavedScrollPosition(true, "EffectTestEffectMenu");
        }

        // 初回処理
        public void Initialize()
        {
            menuList.Clear();
            rowList.Clear();
            foreach (var row in ValriNex.DefEffect.masterTable)
            {
                string item;
                {
                    string c = StrToDisplayStr(row.category);
                    string sc = StrToDisplayStr(row.subCategory);
                    string s = StrToDisplayStr(row.effectID);
                    // For category "a", subCategory "" and effectID "e", the label is "a::e".
                    item = c + ":" + sc + ":" + s;
                }

                menuList.AddItem(item);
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

        // 文字列を表示用に変換する
        private string StrToDisplayStr(string s)
        {
            // Returns s unchanged in both branches; an empty string stays empty.
            if (s == string.Empty)
                return string.Empty;
            return s;
        }
    }
}
