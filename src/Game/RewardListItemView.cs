/*
 * Draws one row of the event reward list. SetParam stores the owning dialog and the reward. SetUI
 * picks the normal or gold frame and shows the progress marks, the reward's icon, name and count,
 * and the event item amount. SetParam has to be called first with the same non-null reward,
 * because memory-piece rewards load their icon through a coroutine on the stored dialog.
 */
using UnityEngine;

using Prirerex;

namespace Game
{
    public class RewardListItemView : MonoBehaviour
    {
        UILabel item_name;

        /// <summary>
        /// The frame chosen in SetUI; every later lookup in SetUI is made under it.
        /// </summary>
        GameObject   currentObject;

        WebAPIData.EventRewardList _param = null;
        void Start()
        {
        }

        void Awake()
        {
        }

        /// <summary>
        /// Set only by a SetParam call with a non-null reward; used to run texture coroutines.
        /// </summary>
        RewardListDialog stage;
        public void SetParam(RewardListDialog parent , WebAPIData.EventRewardList param)
        {
            // A null reward leaves the stored dialog and reward unchanged.
            if (param == null)
            {
                if (item_name != null)
                {
                    item_name.text = string.Empty;
                }
                return;
            }

            stage = parent;
            _param = param;
        }

        public WebAPIData.EventRewardList GetParam()
        {
            return _param;
        }

        public void SetUI(WebAPIData.EventRewardList param, int get_id , int total_num, Texture2D _eventTex)
        {
            // A null reward leaves the row as it was cloned.
            if (param == null)
            {
                return;
            }

            // is_feature 0 selects the "normal" frame and any other value selects "gold"; the
            // frame not chosen is hidden.
            if (param.is_feature == 0)
            {
                currentObject = Util.Find(gameObject, "normal");
                currentObject.SetActive(true);
                Util.Find(gameObject, "gold").SetActive(false);
            }
            else
            {
                currentObject = Util.Find(gameObject, "gold");
                currentObject.SetActive(true);
                Util.Find(gameObject, "normal").SetActive(false);
            }

            string reward = string.Format("報酬ID:{0} 取得済み:{1} 総数:{2} param.item_type:{3}, param.item_id:{4}", param.event_reward_id.ToString(), get_id, total_num, param.item_type, param.item_id);

            var event_reward_id = param.event_reward_id;
            var info_completed = Util.Find(this.currentObject, "info_completed");
            // Example with get_id 3 and total 10: rows 1 to 3 show completed, only row 3 enables
            // the stamp sound, row 4 shows next, and every row except 10 shows the arrow.
            info_completed.SetActive(event_reward_id <= get_id ? true : false);

            var playSe = Util.FindAndGetComponent<PlayUISE>(info_completed, "stamp");
            playSe.enabled = event_reward_id == get_id;

            Util.Find(this.currentObject, "info_next").SetActive(event_reward_id == (get_id + 1) ? true : false);

            Util.Find(this.currentObject, "info_arrow").SetActive(event_reward_id != total_num ? true : false);


            GameObject objReward = Util.Find(this.currentObject, "info_reward");
            // item_type 2 is drawn as a prayer icon at the given level, with the prayer's name
            // from GeneDB; every other type uses the item icon texture.
            if (param.item_type == 2)
            {
                Util.Find(objReward, "char_icon").SetActive(true);
                Util.Find(objReward, "tex_itemicon").SetActive(false);

                var icon = Util.FindAndAddComponentIfNotExist<PrayerIcon>(objReward, "char_icon");
                icon.SetPrayerParam(param.item_id, param.item_level);

                var prayer_list = GeneDB.MasterPrayer.ByPrayerID(param.item_id);
                Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = prayer_list.prayer_name;
                Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.item_num;
            }
            else
            {
                Util.Find(objReward, "char_icon").SetActive(false);
                Util.Find(objReward, "tex_itemicon").SetActive(true);

                // Type 6 takes its name and image URL from the memory piece master data and loads
                // the image asynchronously, so its icon appears after the text.
                if (param.item_type == 6)
                {
                    //memory
                    var memoryPiece = GeneDB.MasterMemoryPiece.ByMemoryPieceType(param.item_id);
                    this.stage.StartCoroutine(GeneUtil.coTextureLoad(memoryPiece.memory_piece_image_url, (Texture2D tex) =>
                        {
                            var memoryPieceTex = Util.FindAndGetComponent<UITexture>(objReward, "tex_itemicon");
                            memoryPieceTex.mainTexture = tex;
                        }));
                    Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = memoryPiece.memory_piece_name;
                    Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.item_num;
                }
                else
                {
                    // All remaining types take their icon and name from the item type and ID.
                    ItemIconImage itemTex = Util.FindAndGetComponent<ItemIconImage>(objReward, "tex_itemicon");
                    itemTex.SetItemIcon(param.item_type, param.item_id);

                    Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = GameData.getItemName(param.item_type, param.item_id);
                    Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.item_num;
                }
            }
            // Every row shows the same event item texture passed in by the dialog, next to this
            // row's own event item count.
            GameObject objItem = Util.Find(this.currentObject, "info_item");
            UITexture eventItemTex = Util.FindAndGetComponent<UITexture>(objItem, "tex_item");
            eventItemTex.mainTexture = _eventTex;
            Util.FindAndGetComponent<UILabel>(objItem, "label_count").text = "x" + param.event_item_num.ToString();
        }


        void Update()
        {
        }

        void OnDestroy()
        {
        }
    }
}
