/*
 * Fills one row of the friend reward list. SetParam stores the entry and owning dialog; SetUI then
 * toggles the row's reached, next and arrow markers from the player's count and the list's next
 * and largest thresholds. It shows the reward with an icon, name and quantity, choosing the
 * display by item type: prayer, memory piece, or any other item.
 */
using Prirerex;
using UnityEngine;

namespace Game
{
    public class FriendRewardListItemView : MonoBehaviour
    {
        UILabel item_name = null;
        GameObject currentObject = null;

        WebAPIData.FriendRewardList _param = null;

        FriendRewardListDialog stage = null;

        private void Start()
        {
        }

        void Awake()
        {
        }

        public void SetParam(FriendRewardListDialog parent, WebAPIData.FriendRewardList param)
        {
            // A null entry blanks item_name if it is set and returns without storing the parent,
            // so stage stays unset.
            if (param == null)
            {
                if (this.item_name != null)
                {
                    this.item_name.text = string.Empty;
                }
                return;
            }
            this.stage = parent;
            this._param = param;
        }

        public WebAPIData.FriendRewardList GetParam()
        {
            return this._param;
        }

        public void SetUI(WebAPIData.FriendRewardList param, int friend_num, int friend_next, int friend_max,Texture2D _eventTex=null)
        {
            // A null entry leaves the row exactly as cloned.
            if (param == null) return;

            this.currentObject = Util.Find(gameObject, "normal");
            currentObject.SetActive(true);
            Util.Find(gameObject, "gold").SetActive(false);

            string logstr = string.Format("報酬ID:{0} 取得済み:{1} 総数:{2} param.item_type:{3}, param.item_id:{4}",
                param.master_friend_reward_id, friend_num, friend_max, param.reward1_item_type, param.reward1_item_id);

            var num = param.friend_num;

            // Example with count 5, friend_next 10 and friend_max 20: the row for 3 shows
            // completed without the stamp effect, and a row for 5 would show it with the stamp
            // enabled. The row for 10 shows the next marker, and the row for 20 hides its arrow
            // because it is the largest threshold.
            var completed = Util.Find(currentObject, "info_completed");
            completed.SetActive((num <= friend_num) ? true : false);
            Util.FindAndGetComponent<PlayUISE>(completed, "stamp").enabled = (num == friend_num);

            Util.Find(currentObject, "info_next").SetActive((num == friend_next) ? true : false);
            Util.Find(currentObject, "info_arrow").SetActive((num != friend_max) ? true : false);

            var objReward = Util.Find(currentObject, "info_reward");
            // Prayer rewards use the character icon and take their name from the prayer master
            // data.
            if (param.reward1_item_type == (int)GameManager.ItemType.Prayer)
            {
                Util.Find(objReward, "char_icon").SetActive(true);
                Util.Find(objReward, "tex_itemicon").SetActive(false);
                PrayerIcon comp = Util.FindAndAddComponentIfNotExist<PrayerIcon>(objReward, "char_icon");
                comp.SetPrayerParam(param.reward1_item_id, param.reward1_item_level);

                var prayerParam = GeneDB.MasterPrayer.ByPrayerID(param.reward1_item_id);
                Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = prayerParam.prayer_name;
                Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.reward1_item_num;
            }
            else if (param.reward1_item_type == (int)GameManager.ItemType.MemoryPiece)
            {
                Util.Find(objReward, "char_icon").SetActive(false);
                Util.Find(objReward, "tex_itemicon").SetActive(true);
                var mp = GeneDB.MasterMemoryPiece.ByMemoryPieceType(param.reward1_item_id);

                // The icon loads by URL on a coroutine run by the parent dialog, so this branch
                // needs SetParam to have stored a non-null stage; the texture arrives later.
                stage.StartCoroutine(GeneUtil.coTextureLoad(mp.memory_piece_image_url, (tex) => {
                    UITexture texObj = Prirerex.Util.FindAndGetComponent<UITexture>(objReward, "tex_itemicon");
                    texObj.mainTexture = tex;
                }));

                Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = mp.memory_piece_name;
                Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.reward1_item_num;
            }
            else
            {
                // Any other item type uses ItemIconImage and GameData.getItemName with the same
                // type and id.
                Util.Find(objReward, "char_icon").SetActive(false);
                Util.Find(objReward, "tex_itemicon").SetActive(true);
                ItemIconImage itemImageIcon = Util.FindAndGetComponent<ItemIconImage>(objReward, "tex_itemicon");
                itemImageIcon.SetItemIcon(param.reward1_item_type, param.reward1_item_id);

                Util.FindAndGetComponent<UILabel>(objReward, "label_name").text = GameData.getItemName(param.reward1_item_type, param.reward1_item_id);
                Util.FindAndGetComponent<UILabel>(objReward, "label_count").text = "x" + param.reward1_item_num;
            }
            // info_item shows the event texture passed in, which may be null, and the threshold as
            // a count such as x10.
            GameObject target = Util.Find(currentObject, "info_item");

            var targetIcon = Util.FindAndGetComponent<UITexture>(target, "tex_item");
            targetIcon.mainTexture = _eventTex;

            Util.FindAndGetComponent<UILabel>(target, "label_count").text = "x" + param.friend_num.ToString();
        }

        void Update()
        {
        }

        void OnDestroy()
        {
        }
    }
}
