/*
 * Builds one scrollable list of stage items from four master tables and raises onSelect when a row
 * is clicked. AddAllItems appends bullets, then magic, then crash items, then skulls. Each menu
 * row is added together with an Entry in stageItemEntryList, so a menu row index is also an index
 * into that list. selectItemID and selectStageItemType read the selected Entry, so callers learn
 * both the ID and the kind of item it names.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logger = Prirerex.Log;

namespace Test.CV
{
    // ステージアイテムの一覧
    // ボタンが押されたらイベント発行
    [ExecuteInEditMode]
    public class StageItemMenu : MonoBehaviour
    {
        // 画面描画の座標. この指定は無視される, 必ずスクロールビューの中に配置される.
        public Rect position = Rect.zero;
        // スクロールビューの座標, 0,0 は position.x,.y と等しい.
        public Rect viewRect = Rect.zero;

        private MenuList menuList;

        /// <summary>
        /// Pairs an ID with its type, since the string alone does not say which of the four tables
        /// it came from.
        /// </summary>
        private class Entry
        {
            public string stageItemID;
            public ValriNex.StageItemType stageItemType;
        }
        private List<Entry> stageItemEntryList;

        public event Action onSelect;

        void Awake()
        {
            menuList = new MenuList();
            menuList.titleCaption = "アイテムリスト";
            menuList.onSelectItem += OnSelectItem;
            menuList.positionIsRelative = true;
            stageItemEntryList = new List<Entry>();
            // The menu's scroll offset is saved and restored under this key.
            this.menuList.SetUseSavedScrollPosition(true, "TestCVSelectBulletMenu");
        }


        public void AddAllItems()
        {
            stageItemEntryList.Clear();
            // The order of the four loops matters: with 3 bullet rows and 2 magic rows, menu row 4
            // is the second magic entry and row 5 is the first crash item.
            foreach (var row in ValriNex.DefBullet.masterTable)
            {
                menuList.AddItem(string.Format("弾丸 {0}", row.bulletID));
                stageItemEntryList.Add(new Entry {
                    stageItemID = row.bulletID,
                    stageItemType = ValriNex.StageItemType.Bullet
                });
            }

            foreach (var row in ValriNex.DefMagic.masterTable)
            {
                menuList.AddItem(string.Format("魔法 {0}", row.magicID));
                stageItemEntryList.Add(new Entry
                {
                    stageItemID = row.magicID,
                    stageItemType = ValriNex.StageItemType.Magic
                });
            }

            foreach (var row in ValriNex.DefCrashItem.masterTable)
            {
                menuList.AddItem(string.Format("破壊オブジェクト {0}", row.crashItemID));
                // Every crash item is tagged SkullTower, whatever its row in DefCrashItem
                // describes.
                stageItemEntryList.Add(new Entry
                {
                    stageItemID = row.crashItemID,
                    stageItemType = ValriNex.StageItemType.SkullTower
                });
            }

            foreach (var row in ValriNex.DefSkull.masterTable)
            {
                menuList.AddItem(string.Format("スカル {0}", row.skullID));
                stageItemEntryList.Add(new Entry
                {
                    stageItemID = row.skullID,
                    stageItemType = ValriNex.StageItemType.Skull
                });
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

        // 選択中のアイテムID
        public string selectItemID
        {
            get
            {
                // Both properties return a neutral value when nothing is selected: an empty string
                // here and StageItemType.None below.
                if (menuList.selectRow < 0)
                    return string.Empty;
                return stageItemEntryList[menuList.selectRow].stageItemID;
            }
        }

        // 選択中のステージアイテムの種類
        public ValriNex.StageItemType selectStageItemType
        {
            get
            {
                if (menuList.selectRow < 0)
                    return ValriNex.StageItemType.None;
                return stageItemEntryList[menuList.selectRow].stageItemType;
            }
        }
    }
}
