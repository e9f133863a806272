/*
 * Drives the stage item preview as a state: while active it listens to the stage item menu and
 * spawns the chosen item under the CV object, replacing any previous one. OnActive subscribes to
 * selectBulletMenu.onSelect and, if a reserved ID and type were set beforehand, spawns that item
 * once and then resets the reservation. OnDeactive unsubscribes and destroys the current item.
 * Each spawn also saves the choice into PlayerPrefsData.
 */
using Prirerex;
using ValriNex;
using UnityEngine;

namespace Test.CV
{
    public class StageItemState : StateNode
    {
        /// <summary>
        /// The one item currently spawned; ClearStageItem destroys it before another is made.
        /// </summary>
        private ValriNex.StageItem stageItem;

        public StageItemState()
        {
        }
        public string reserveStageItemID
        {
            get;
            set;
        }

        public ValriNex.StageItemType reserveStageItemType
        {
            get;
            set;
        }

        public override void OnActive(StateTransitionInfo info)
        {
            CVUtil.cv.selectBulletMenu.onSelect += OnSelect;

            // Needs both a non-empty ID and a type other than None; the reservation is reset
            // afterwards either way, so it is used at most once.
            if (!string.IsNullOrEmpty(this.reserveStageItemID) && this.reserveStageItemType != ValriNex.StageItemType.None)
                SelectBullet(this.reserveStageItemID, this.reserveStageItemType);
            this.reserveStageItemID = string.Empty;
            this.reserveStageItemType = ValriNex.StageItemType.None;
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            CVUtil.cv.selectBulletMenu.onSelect -= OnSelect;
            ClearStageItem();
        }

        private void OnSelect()
        {
            SelectBullet(CVUtil.cv.selectBulletMenu.selectItemID, CVUtil.cv.selectBulletMenu.selectStageItemType);
        }

        // ステージアイテムを選択した時に呼ばれる
        public void SelectBullet(string stageitemid, ValriNex.StageItemType itemtype)
        {
            ClearStageItem();
            switch (itemtype)
            {
                case ValriNex.StageItemType.Bullet:
                    stageItem = CVUtil.cv.stageItemMaker.MakeBullet(stageitemid);
                    break;
                case ValriNex.StageItemType.Magic:
                    stageItem = CVUtil.cv.stageItemMaker.MakeMagic(stageitemid);
                    break;
                case ValriNex.StageItemType.SkullTower:
                // Rock shares the crash item factory with SkullTower.
                case ValriNex.StageItemType.Rock:
                    stageItem = CVUtil.cv.stageItemMaker.MakeCrashItem(stageitemid);
                    break;
                case ValriNex.StageItemType.Skull:
                    var skull = CVUtil.cv.stageItemMaker.MakeSkull(stageitemid);
                    // Skulls are set moving before being stored as the current item.
                    skull.MoveStart();
                    stageItem = skull;
                    break;
                default:
                    Prirerex.Log.Warning("unknown:{0}", itemtype);
                    break;
            }
            // Positioned at (0, 1, 0) and then parented to the CV object by a helper that keeps
            // local parameters.
            stageItem.transform.position = new Vector3(0, 1, 0);
            Prirerex.Util.AddChildKeepLocalParam(CVUtil.cv.gameObject, stageItem.gameObject);

            new PlayerPrefsData
            {
                bulletID = stageitemid,
                selectType = SelectType.StageItem,
                stageItemType = itemtype
            }.Save();
        }

        // ステージアイテムをクリアする
        public void ClearStageItem()
        {
            if (stageItem == null)
                return;
            GameObject.Destroy(stageItem.gameObject);
            stageItem = null;
        }
    }
}
