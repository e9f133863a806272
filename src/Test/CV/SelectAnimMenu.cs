/*
 * Shows a MenuList of animation state names inside a scroll view and raises onSelect when a row is
 * picked. Awake builds and wires the menu, and OnGUI pushes this component's rects into it on each
 * GUI pass. selectFighterAnimState maps the selected row back to a name through animList, so
 * animList must hold one entry per menu row in the same order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logger = Prirerex.Log;

namespace Test.CV
{
    // テストメニュー
    [ExecuteInEditMode]
    public class SelectAnimMenu : MonoBehaviour
    {
        // 画面描画の座標. この指定は無視される, 必ずスクロールビューの中に配置される.
        public Rect position = Rect.zero;
        // スクロールビューの座標, 0,0 は position.x,.y と等しい.
        public Rect viewRect = Rect.zero;

        private Animator animator;
        private string[] stateName;
        private MenuList menuList;

        private List<string> animList;

        public event Action onSelect;

        void Awake()
        {
            // Clear and selectFighterAnimState use menuList without a null check, so they rely on
            // Awake having run first.
            menuList = new MenuList();
            menuList.titleCaption = "ファイターアニメ";
            menuList.onSelectItem += OnSelectItem;
            menuList.onGUIScrollView += OnGUIScrollView;
            menuList.SetUseSavedScrollPosition(true, "SelectAnimMenuPrefsKey");
            menuList.positionIsRelative = true;
            animList = new List<string>();
        }

        public void Clear()
        {
            // Both lists are cleared together so that menu row indices stay aligned with animList.
            menuList.Clear();
            animList.Clear();
        }

        public void CollectFigureAnim(ValriNex.Figure figure)
        {
        }

        void OnGUI()
        {
            if (menuList == null) return;
            // Copied on every GUI pass, so changes to the public rects take effect on the next
            // draw.
            menuList.position = this.position;
            menuList.viewRect = this.viewRect;
            menuList.OnGUI();
        }

        private void OnGUIScrollView()
        {
            GUILayout.BeginVertical();
            GUILayout.EndVertical();
        }

        public string selectFighterAnimState
        {
            get
            {
                // A negative selectRow means nothing is selected, so an empty string is returned
                // instead of indexing the list.
                if (menuList.selectRow < 0)
                    return string.Empty;
                return animList[menuList.selectRow];
            }
        }

        private void OnSelectItem()
        {
            if (onSelect != null)
                onSelect();
        }
    }
}
