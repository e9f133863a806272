/*
 * Builds and drives the friend-achievement screens: a scrollable list of achievements, plus
 * dialogs that claim one achievement or one invite reward. The static FriendAchievement helpers
 * fill shared widgets: category badges, countdown labels, reward icons and the two reward slots.
 * FriendAchievementList filters the cached WebAPI achievement list into tabs and clones one row
 * per entry. The two claim dialogs send a get request, then mark the matching cached entry with
 * status 3 and only then show themselves. A finished "sumi" rotation tween starts a 0.25 s timer
 * that opens a prayer conversation. Prefab-loaded dialogs need their static asset holder assigned
 * before LoadAndShow is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Stateless helpers that fill the reward and category widgets shared by the list rows and the
    /// claim dialogs.
    /// </summary>
    public class FriendAchievement
    {

        static List<FriendAchievement.OrdealTitle> title_list = null;

        /// <summary>
        /// Shows exactly one of eight child badges, chosen by the tens digit of category. For
        /// example, 35 gives 3, so only Category30Childbearing stays active. Values below 10, 90
        /// and above, or negative values (-15 / 10 is -1) hide all eight.
        /// </summary>
        public static void SetCategory(GameObject obj, int category)
        {
            GameObject category_10 = Prirerex.Util.Find(obj, "Category10Sacrifice", true);
            GameObject category_20 = Prirerex.Util.Find(obj, "Category20Sharebed", true);
            GameObject category_30 = Prirerex.Util.Find(obj, "Category30Childbearing", true);
            GameObject category_40 = Prirerex.Util.Find(obj, "Category40Pyramid", true);
            GameObject category_50 = Prirerex.Util.Find(obj, "Category50Prayer", true);
            GameObject category_60 = Prirerex.Util.Find(obj, "Category60Party", true);
            GameObject category_70 = Prirerex.Util.Find(obj, "Category70Quest", true);
            GameObject category_80 = Prirerex.Util.Find(obj, "Category80Item", true);

            // Integer division drops the units digit, so 30 and 39 both pick the same badge.
            int tensPlace=category/10;
            category_10.SetActive(tensPlace == 1);
            category_20.SetActive(tensPlace==2);
            category_30.SetActive(tensPlace == 3);
            category_40.SetActive(tensPlace == 4);
            category_50.SetActive(tensPlace == 5);
            category_60.SetActive(tensPlace == 6);
            category_70.SetActive(tensPlace == 7);
            category_80.SetActive(tensPlace == 8);


        }

        /// <summary>
        /// Attaches an EndTimer to the label if none is there, then repaints the label from the
        /// remaining seconds each time the timer calls back. end_action runs once, when the
        /// remaining time reaches zero or less.
        /// </summary>
        public static void SetTerm(UILabel label, string term, System.Action end_action = null)
        {
            EndTimer timer = Prirerex.Util.AddComponentIfNotExist<EndTimer>(label.gameObject);
            timer.SetTerm(term, (int sec) =>
            {
                if (sec > 0)
                {
                    // Worked example: sec = 90061 gives min = 1501 and hour = 25. That takes the
                    // day branch with 1 day, 1 hour and 1 minute (1501 % 60). sec = 3700 gives 61
                    // minutes, shown as 1 hour 1 minute.
                    int min = sec / 60;
                    int hour = min / 60;
                    if (hour >= 24)
                    {
                        label.text = string.Format("{0}日{1}時間{2}分", hour / 24, hour % 24, min % 60);
                    }
                    else
                    {
                        // Under 24 hours, min / 60 equals hour, so the label shows hours and the
                        // remaining minutes without a day part.
                        label.text = string.Format("{0}時間{1}分", min / 60, min % 60);
                    }
                }
                else
                {
                    // Once time has run out, the label keeps the expired text and the timer is
                    // disabled so the callback is not repeated.
                    label.text = string.Format("期限切れ");
                    timer.enabled = false;
                    if (end_action != null)
                    {
                        end_action();
                    }
                }
            }, 60);
        }

        /// <summary>
        /// Chooses the icon source from item_type. Warriors look up their warrior_type by id,
        /// prayers and warriors pass item_level through, and uru and dokuro-gold icons load from
        /// Resources. An item_type that matches no case leaves the texture as it was.
        /// </summary>
        public static void SetRewardIcon(UITexture uiTex, int item_type, int item_id, int item_level)
        {
            switch (item_type)
            {
                case (int)GameManager.ItemType.Warrior:
                    // Warrior icons are keyed by the master warrior's type, not by item_id
                    // directly.
                    var warrior = GeneDB.MasterWarrior.ByWarriorID(item_id);
                    GeneAsset.GetWarriorIcon(uiTex, warrior.warrior_type, item_level);
                    break;

                case (int)GameManager.ItemType.Prayer:
                    GeneAsset.GetPrayerIcon(uiTex, item_id, item_level);
                    break;

                case (int)GameManager.ItemType.WarriorUru:
                    {
                        // The id is zero-padded to two digits in the resource path, so id 7
                        // becomes icon_uru_07.
                        var tex = Prirerex.Util.ResourceLoad<Texture>(string.Format("ItemIcon/icon_uru_{0:D02}", item_id));
                        uiTex.mainTexture = tex;
                        break;
                    }

                case 5:
                    {
                        var tex = GameData.getItemIcon(5, item_id);
                        uiTex.mainTexture = tex;
                        break;
                    }

                case (int)GameManager.ItemType.MemoryPiece:
                    // The old texture is cleared first, because the memory-piece image arrives
                    // asynchronously from a URL. The coroutine runs on Root so it does not depend
                    // on this widget's own MonoBehaviour.
                    uiTex.mainTexture = null;
                    var item_param = GeneDB.MasterMemoryPiece.ByMemoryPieceType(item_id);
                    Root.Get().StartCoroutine(GeneUtil.coTextureLoad(item_param.memory_piece_image_url, (Texture2D tex) =>
                    {
                        uiTex.mainTexture = tex;
                    }));

                    break;

                case (int)GameManager.ItemType.DokuroGold:
                    {
                        var tex = Prirerex.Util.ResourceLoad<Texture>(string.Format("ItemIcon/icon_dokuro_gold"));
                        uiTex.mainTexture = tex;
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills one reward slot (an "Icon" texture and a "RewardNum" label) and hides the slot
        /// when item_type is zero or negative. A hidden slot keeps whatever icon and count it had
        /// before.
        /// </summary>
        public static void SetRewardItem(GameObject Reward, int item_type, int item_id, int item_level, int item_num)
        {
            var icon = Prirerex.Util.FindAndGetComponent<UITexture>(Reward, "Icon", true);
            var num = Prirerex.Util.FindAndGetComponent<UILabel>(Reward, "RewardNum", true);

            if (item_type > 0)
            {
                SetRewardIcon(icon, item_type, item_id, item_level);
                // The count is prefixed with "x", so 3 items show as x3.
                num.text = string.Format("x{0}", item_num);
            }
            Reward.SetActive(item_type > 0);
        }

        /// <summary>
        /// Fills both reward slots from an achievement entry; a slot whose item type is 0 is
        /// hidden.
        /// </summary>
        public static void SetAchievement(GameObject obj, WebAPIData.FriendAchievementList achievement)
        {
            var Reward1 = Prirerex.Util.Find(obj, "Reward1", true);
            var Reward2 = Prirerex.Util.Find(obj, "Reward2", true);

            SetRewardItem(Reward1, achievement.reward1_item_type, achievement.reward1_item_id, achievement.reward1_item_level, achievement.reward1_item_num);
            SetRewardItem(Reward2, achievement.reward2_item_type, achievement.reward2_item_id, achievement.reward2_item_level, achievement.reward2_item_num);
        }

        /// <summary>
        /// Same two-slot fill as SetAchievement, but reading the invite-reward list entry.
        /// </summary>
        public static void SetReward(GameObject obj, WebAPIData.FriendRewardList achievement)
        {
            var Reward1 = Prirerex.Util.Find(obj, "Reward1", true);
            var Reward2 = Prirerex.Util.Find(obj, "Reward2", true);

            SetRewardItem(Reward1, achievement.reward1_item_type, achievement.reward1_item_id, achievement.reward1_item_level, achievement.reward1_item_num);
            SetRewardItem(Reward2, achievement.reward2_item_type, achievement.reward2_item_id, achievement.reward2_item_level, achievement.reward2_item_num);
        }

        /// <summary>
        /// A friend-code reward carries a single item, so the second slot is given type 0 and is
        /// always hidden.
        /// </summary>
        public static void SetFriendReward(GameObject obj, FriendcodeReward.Reward reward)
        {
            var Reward1 = Prirerex.Util.Find(obj, "Reward1", true);
            var Reward2 = Prirerex.Util.Find(obj, "Reward2", true);

            SetRewardItem(Reward1, reward.item_type, reward.item_id, reward.item_level, reward.item_num);
            SetRewardItem(Reward2, 0, 0, 0, 0);
        }

        class OrdealTitle
        {
            public int ordeal_category;
            public string ordeal_title;
        }
    }






    

    /// <summary>
    /// Awake fetches the Prirerex.Dialog on this object, and this attribute makes sure one is
    /// present.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class FriendAchievementDialog : MonoBehaviour
    {
        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;
        /// <summary>
        /// Entry being claimed. It is set by SetParam and read by Show, so SetParam must run first.
        /// </summary>
        WebAPIData.FriendAchievementList _achieve;

        /// <summary>
        /// Invoked by the OK button just before the dialog destroys itself.
        /// </summary>
        public System.Action onReturn;


        /// <summary>
        /// Delays the prayer conversation after the "sumi" tween ends. OnDestroy clears it.
        /// </summary>
        Prirerex.WaitTimerSecond timer;


        //-------------
        void Awake()
        {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
            this.timer = new Prirerex.WaitTimerSecond();
        }

        /// <summary>
        /// Writes the message and reward slots for one achievement and wires the OK button. It also
        /// chains the tween end to a 0.25 s timer that starts PrayerComment. LoadAndShow's loadend
        /// callback, which runs before Show, is the place to call this.
        /// </summary>
        public void SetParam(WebAPIData.FriendAchievementList achieve)
        {
            _achieve = achieve;
            var content = Prirerex.Util.Find(gameObject, "FG", true);
            var tassei = Prirerex.Util.Find(content, "tassei", true);

            var Message = Prirerex.Util.Find(content, "message", true);
            var Message_Type = Prirerex.Util.FindAndGetComponent<UILabel>(Message, "Message_Type", true);
            var Message_TargetTitle = Prirerex.Util.FindAndGetComponent<UILabel>(Message, "Message_TargetTitle", true);

            string type_str = "戦友が実績";
            Message_Type.text = string.Format("[FF8800]{0}[FFFFFF]を達成しました", type_str);
            // The outline text from the server entry is shown as the target title under the fixed
            // message.
            Message_TargetTitle.text = achieve.friend_achievement_outline;


            var RewardItem = Prirerex.Util.Find(content, "RewardItem", true);
            FriendAchievement.SetAchievement(RewardItem, achieve);

            var OKBtn = Prirerex.Util.FindAndGetComponent<UIButton>(content, "OKButton", true);
            GeneUtil._EventDelegate.Set(OKBtn.onClick, () =>
            {
                this.OnBtnReturn();
            });

            // Tween finish on "sumi" under "tassei" starts the conversation, so the prayer speaks
            // only after the achievement animation.
            var roll = Prirerex.Util.FindAndGetComponent<TweenRotation>(tassei, "sumi", true);
            GeneUtil._EventDelegate.Set(roll.onFinished, () =>
            {
                this.timer.Start( 0.25f, (serial) => {
                    PrayerComment();
                });
            });
        }


        /// <summary>
        /// Calls the caller's return hook, then hides and destroys this dialog.
        /// </summary>
        void OnBtnReturn()
        {
            if (this.onReturn != null) { this.onReturn(); }
            this.selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Claims the entry on the server and shows the dialog only after the request completes. In
        /// the meantime the object's layer is already set to match the parent.
        /// </summary>
        public void Show(Prirerex.DialogParent dialogparent)
        {
            WebAPI api = new WebAPI();
            api.FriendAchievementGet(_achieve.user_friend_achievements_id);

            api.RequestAllEnd(() => {

                // The home screen's present count is refreshed from the claim response, since the
                // reward was delivered there.
                WebAPI._HomeInfoData.present_num = WebAPI._FriendAchievementGetData.present_num;

                // Marks the matching cached entry as status 3, so a list rebuilt from the same
                // cache shows it as received without reloading.
                WebAPI._FriendAchievementListData.friend_achievement_list.ForEach((achieve) => {
                    if (achieve.user_friend_achievements_id == _achieve.user_friend_achievements_id)
                    {
                        achieve.status = 3;
                    }
                });
                this.selfDialog.Show(dialogparent);
            });
            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

        }

        void OnDialogShowAnimationEnd()
        {
        }


        /// <summary>
        /// Reuses a child named "conversation" if there is one, otherwise creates it. With no first
        /// prayer, nothing is spoken. Each of Speak's two callbacks stops all voices and cancels
        /// the conversation; the second first loads and plays a first-prayer voice and waits for it
        /// to end.
        /// </summary>
        void PrayerComment()
        {
            Conversation conversation= Prirerex.Util.FindAndGetComponent<Conversation>(gameObject, "conversation", false);
            if (conversation == null) {
                conversation = Conversation.create();
                conversation.name = "conversation"; // 見つけやすくするためにname変更

                // 照射の深さをわけ右子セリフが見えるようにする.書くものより大きい数字を指定する事で手前に表示する
                conversation.SetParent(gameObject);

                UIPanel panel_parent = gameObject.GetComponent<UIPanel>();
                UIPanel panel = conversation.GetComponent<UIPanel>();
                int depth = panel_parent.depth;
                Prirerex.PanelUtil.GetMaxPanelDepth(panel_parent.gameObject, out depth);
                // One above the deepest panel under this dialog, so the conversation draws in
                // front of every panel in it.
                panel.depth = depth + 1;
            }
            GameData.PrayerParam prayer_param = GameData.GetFirstPrayerParam();
            if (prayer_param != null)
            {
                conversation.Speak(false, false, prayer_param.param.user_prayers_id, () =>
                {
                    Prirerex.SoundUtil.StopVoiceAll();

                    if (conversation != null)
                    {
                        conversation.Cancel(() =>
                        {

                        });
                    }
                }, () =>
                {
                    Prirerex.SoundUtil.StopVoiceAll();

                    GeneAsset.FirstPrayerVoiceLoad(() =>
                    {
                        // The serial returned by the play call is what WaitSound uses to know when
                        // this voice ends.
                        int voice_serial = GeneAsset.FirstPrayerVoicePlay(1150);
                        GeneUtil.WaitSound(voice_serial, () =>
                        {
                            // Null check before Cancel, for the case where the conversation has
                            // been destroyed by the time the voice ends.
                            if (conversation != null)
                            {
                                conversation.Cancel(() =>
                                {

                                });
                            }
                        });
                    });
                }, false);
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            // Stops the pending 0.25 s wait so PrayerComment does not fire for a dialog that no
            // longer exists.
            if (this.timer != null) { this.timer.Clear(); }
        }



        //-------------

        /// <summary>
        /// インスタンス生成
        /// </summary>
        public static AchievementDialog create()
        {
            var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationDialog");
            var dialog = Prirerex.Util.AddComponentIfNotExist<AchievementDialog>(prefab.gameObject);
            return dialog;
        }

        // Assetデータのホルダのオブジェクト
		public static Prirerex.AssetHolder asset;
        /// <summary>
        /// Asset からロードして表示
        /// </summary>
        public static void LoadAndShow(Prirerex.DialogParent dialogparent, System.Action<FriendAchievementDialog> loadend=null)
        {
                // この名前でアセットバンドルを取得
                string assetBundleName = "/Archive/Data/Friend/";
                // アセットバンドルの中のプレハブ名
                string loadAssetName = "FriendAchievementDialog";

                // プレハブをインスタンス化
                var prefab = asset.Instantiate<GameObject>(assetBundleName + loadAssetName);
                // Adds the component if the prefab lacks it, so any prefab at this path can serve.
                // loadend runs before Show, which lets the caller call SetParam first.
                var dialog = Prirerex.Util.AddComponentIfNotExist<FriendAchievementDialog>(prefab.gameObject);
                if (loadend != null)
                    loadend.Invoke(dialog);
                dialog.Show(dialogparent);
        }


    }




















    /// <summary>
    /// Awake fetches the Prirerex.Dialog on this object, and this attribute makes sure one is
    /// present.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class FriendAchievementList : MonoBehaviour
    {
        Prirerex.Dialog selfDialog;
        /// <summary>
        /// Assigned in Show. The sub-dialog buttons pass it on, so they only work after Show.
        /// </summary>
        Prirerex.DialogParent dialogParent;

        /// <summary>
        /// Handed on to the Revelation and Achievement lists when switching, so their return leads
        /// to the same place.
        /// </summary>
        public System.Action onReturn;
        /// <summary>
        /// Receives the user achievement id from OnBtnList.
        /// </summary>
        public System.Action<string> onSelectAchievement;
        Prirerex.GridScrollView _scrollView;

        /// <summary>
        /// Tab currently shown: 1 open, 2 achieved, 3 all, 4 achieved pyramid episodes.
        /// </summary>
        int _type;

		/// <summary>
		/// Must be assigned before LoadAndShow, and it is copied to the friend-code and reward-list
		/// dialogs before they load.
		/// </summary>
		public static Prirerex.AssetHolder asset;
        //-------------
        void Awake()
        {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
        }

        /// <summary>
        /// Wires the four tab buttons and the title buttons, caches the scroll view and builds the
        /// first list. It opens on tab 4 when GameData.param holds "god_mess", otherwise on tab 1.
        /// The key itself is removed later, in OnDialogShowAnimationEnd.
        /// </summary>
        public void SetParam()
        {
            var content = Prirerex.Util.Find(gameObject, "FG", true);

            var List = Prirerex.Util.Find(content, "List", true);

            var Tab1Btn = Prirerex.Util.FindAndGetComponent<UIButton>(List, "Tab1", true);
            var Tab2Btn = Prirerex.Util.FindAndGetComponent<UIButton>(List, "Tab2", true);
            var Tab3Btn = Prirerex.Util.FindAndGetComponent<UIButton>(List, "Tab3", true);
            var Tab4Btn = Prirerex.Util.FindAndGetComponent<UIButton>(List, "Tab4", true);
            GeneUtil._EventDelegate.Set(Tab1Btn.onClick, () =>
            {
                this.OnBtnTab(1);
            });
            GeneUtil._EventDelegate.Set(Tab2Btn.onClick, () =>
            {
                this.OnBtnTab(2);
            });
            GeneUtil._EventDelegate.Set(Tab3Btn.onClick, () =>
            {
                this.OnBtnTab(3);
            });
            GeneUtil._EventDelegate.Set(Tab4Btn.onClick, () =>
            {
                this.OnBtnTab(4);
            });

            var HomeBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_home", true);
            var CancelBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_return", true);

            var deco = Prirerex.Util.Find(gameObject, "title/deco", true);

            // Each title button gets the shared press scaling and a sound effect, the return
            // button using the cancel sound.
            GeneUtil.SetButtonScale(HomeBtn);
            GeneUtil.SetButtonScale(CancelBtn);
            GeneUtil.SetButtonSe(HomeBtn,GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(CancelBtn, GeneSound.SE.CANCEL);
            GeneUtil._EventDelegate.Set(HomeBtn.onClick, () =>
            {
                this.OnBtnHome();
            });
            GeneUtil._EventDelegate.Set(CancelBtn.onClick, () =>
            {
                this.OnBtnReturn();
            });



            var RevelationBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_revelation", true);
            GeneUtil.SetButtonScale(RevelationBtn);
            GeneUtil.SetButtonSe(RevelationBtn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(RevelationBtn.onClick, () =>
            {
                this.OnBtnRevelation();
            });

            var AchievementBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_achievement", true);
            GeneUtil.SetButtonScale(AchievementBtn);
            GeneUtil.SetButtonSe(AchievementBtn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(AchievementBtn.onClick, () =>
            {
                this.OnBtnAchievement();
            });

            var FriendCodeBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_friend_code", true);
            GeneUtil.SetButtonScale(FriendCodeBtn);
            GeneUtil.SetButtonSe(FriendCodeBtn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(FriendCodeBtn.onClick, () =>
            {
                this.OnBtnFriendCode();
            });

            var FriendRewardBtn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_friend_achieve", true);
            GeneUtil.SetButtonScale(FriendRewardBtn);
            GeneUtil.SetButtonSe(FriendRewardBtn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(FriendRewardBtn.onClick, () =>
            {
                this.OnBtnFriendAchievement();
            });

            // Scroll view is cached here, and every later ChangeList rebuilds into it.
            _scrollView = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.GridScrollView>(List, "ScrollAchievement");
            
            if(GameData.param.ContainsKey("god_mess"))
            {
                ChangeList(4);
            }
            else
            {
                ChangeList(1);
            }
        }

        /// <summary>
        /// Filters the cached server list into the tab's subset and rebuilds the rows. For statuses
        /// [1, 2, 3], tab 1 shows 1 entry, tab 2 shows 2 and tab 3 shows 3. Any other type,
        /// including the default 0, gives an empty list.
        /// </summary>
        private void ChangeList(int type = 0)
        {
            _type = type;

            var achievement_list = WebAPI._FriendAchievementListData.friend_achievement_list;
            var new_list = new List<WebAPIData.FriendAchievementList>();

            foreach (var achievemnt in achievement_list)
            {
                if(type == 3)
                {
                    new_list.Add(achievemnt);
                }
                else if (type == 1 && achievemnt.status == 1)
                {
                    new_list.Add(achievemnt);
                }
                else if(type == 2 && achievemnt.status > 1)
                {
                    new_list.Add(achievemnt);
                }
                else if (type == 4 && achievemnt.status > 1 && achievemnt.is_pyramid_episode == 1)
                {
                    new_list.Add(achievemnt);
                }
            }

            InitItemList(_scrollView, new_list);
        }
        
        /// <summary>
        /// Clears the scroll view, then clones the source row once per entry and places the clones
        /// top to bottom before Reposition.
        /// </summary>
        private void InitItemList(Prirerex.GridScrollView sv, List<WebAPIData.FriendAchievementList> achievement_list)
        {
			sv.Clear();
			
            UIGrid grid = sv.uiGrid;
            int count = 0;

            foreach (var achieve in achievement_list)
            {
                var clone = sv.CloneSourceItem();
                InitItem(clone, achieve);
                sv.AddItem(clone);
            
                // Position uses count before the increment and the name uses it after. The third
                // row therefore sits at -2 × cellHeight and is named Item_0003.
                clone.transform.localPosition = new Vector3(0, -1 * grid.cellHeight * count);
                clone.name = string.Format("Item_{0:D04}", ++count);
            }

            sv.Reposition();
        }
        /// <summary>
        /// Fills one row: reward slots, name, outline and a 0/1 or 1/1 counter. Status 2 or more
        /// shows the "Complete" mark, status 3 also shows its "bg". Achieved pyramid episodes get a
        /// play button.
        /// </summary>
        private void InitItem(GameObject obj, WebAPIData.FriendAchievementList achieve)
        {
            var RewardItem = Prirerex.Util.Find(obj, "RewardItem", true);
            FriendAchievement.SetAchievement(RewardItem, achieve);

            var title = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "AchievementMiniTitle", true);
            var desc = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "AchievementTitle", true);

            var count = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "achievement", true);

            title.text = achieve.friend_achievement_name;
            desc.text = achieve.friend_achievement_outline;
            count.text = string.Format("{0}/{1}\n達成", achieve.status >= 2 ? 1 : 0, 1);

            var StatusEndImage = Prirerex.Util.Find(obj, "Complete", true);
            var StatusComplete = Prirerex.Util.Find(StatusEndImage, "bg", true);
            StatusEndImage.SetActive(achieve.status >= 2);
            StatusComplete.SetActive(achieve.status == 3 );

            var Status = Prirerex.Util.Find(obj, "achievement", true);
            // The counter label lives on this same "achievement" object, so it is only visible
            // while status is below 2.
            Status.SetActive(!(achieve.status >= 2));

            if (achieve.status > 1 && achieve.is_pyramid_episode == 1)
            {
                var CompAndBtn = Prirerex.Util.Find(obj, "CompAndBtn", true);
                CompAndBtn.SetActive(true);

                var Comp = Prirerex.Util.Find(obj, "Comp", true);
                Comp.SetActive(false);

                var play_btn = Prirerex.Util.FindAndGetComponent<UIButton>(CompAndBtn, "btn_play", true);
                // Play asks the server for the episode, then builds a skit dialog from the
                // returned script and shows it.
                GeneUtil._EventDelegate.Set(play_btn.onClick, () =>
                {
                    WebAPI api = new WebAPI();
                    api.PyramidEpisode(1, achieve.master_friend_achievement_id);

                    api.RequestAllEnd(() =>
                    {
                        Prirerex.DialogParent dialogParent = null;
                        if (dialogParent == null)
                        {
                            // Finds "DialogParent" under UI Effect/UIEffectObject, or creates it
                            // there with unit scale, and gives it a DialogParent component for the
                            // skit to attach to.
                            GameObject ui_effect = Prirerex.Util.FindActive("UI Effect");
                            var UIEffectObject = Prirerex.Util.Find(ui_effect, "UIEffectObject", true);
                            var preDialogParent = Prirerex.Util.Find(UIEffectObject, "DialogParent", false);
                            if (preDialogParent == null)
                            {
                                preDialogParent = new GameObject("DialogParent");
                                preDialogParent.transform.parent = UIEffectObject.transform;
                                preDialogParent.transform.localScale = Vector3.one;
                            }
                            dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(preDialogParent);
                        }

                        var dialog = SkitDialog.MakeSkitDialogFromScript(WebAPI._PyramidEpisodeData.episode_text);
                        dialog.Show(dialogParent, WebAPI._PyramidEpisodeData.episode_text, GeneDB.MasterPrayer.ByPrayerID, () =>
                        {

                        });

                    });
                });
            }

            // Row press handler that fires only on a release with no drag since the press.
            var press = Prirerex.Util.FindAndAddComponentIfNotExist<_PressCheck>(obj, "bg");
            press.action = () =>
            {
            };
        }


        /// <summary>
        /// Only entries with status 2 are handed to onSelectAchievement, and the list then closes.
        /// Other statuses do nothing.
        /// </summary>
        void OnBtnList(WebAPIData.FriendAchievementList achieve)
        {
            // クリアできるなら一度サーバーに送って確認してから成功にする
            if(achieve.status == 2)
            {
                var id = achieve.user_friend_achievements_id;
                if (this.onSelectAchievement != null) { this.onSelectAchievement(id); }
                this.selfDialog.HideAndDestroy();
            }
        }


        /// <summary>
        /// Switches to the home task through the fade task instead of closing this dialog.
        /// </summary>
        void OnBtnHome()
        {
            Prirerex.TaskRootNode root = Root.Get().taskRootNode;
            root.GetChild<FadeTask>(true).SetCurrentTo(root.GetChild<HomeTask>(true), null);
        }


        void OnBtnReturn()
        {
            if (this.onReturn != null) { this.onReturn(); }
            this.selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Closes this list and opens the revelation list in the same parent, passing the same
        /// return hook.
        /// </summary>
        void OnBtnRevelation()
        {
            this.selfDialog.HideAndDestroy();
            var obj = RevelationList.create();
            obj.SetParam();
            obj.onReturn = onReturn;
            obj.Show(dialogParent);
        }

        void OnBtnAchievement()
        {
            this.selfDialog.HideAndDestroy();
            var obj = AchievementList.create();
            obj.SetParam();
            obj.onReturn = onReturn;
            obj.Show(dialogParent);
        }

        /// <summary>
        /// The asset holder is copied first, because FriendcodeDialog.LoadAndShow instantiates from
        /// its own static holder.
        /// </summary>
        void OnBtnFriendCode()
        {
            FriendcodeDialog.asset = asset;
            FriendcodeDialog.LoadAndShow(this.dialogParent, (list) =>
            {
                list.SetParam(() => { });
            });
        }

        void OnBtnFriendAchievement()
        {
            FriendRewardListDialog.asset = asset;
            FriendRewardListDialog.LoadAndShow(this.dialogParent, (list) =>
            {
                list.onReturn = () => { };
            });
        }

        void OnBtnTab(int no)
        {
            ChangeList(no);
        }

        /// <summary>
        /// Shows the list, then consumes one-shot requests in GameData.param. Each key is removed
        /// before its dialog opens, so the request fires only once.
        /// </summary>
        public void Show(Prirerex.DialogParent dialogparent)
        {
            this.dialogParent = dialogparent;
            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            this.selfDialog.Show(dialogparent);

            if(GameData.param.ContainsKey("friend_reward"))
            {
                GameData.param.Remove("friend_reward");
                OnBtnFriendAchievement();
            }

            if (GameData.param.ContainsKey("friend_code"))
            {
                GameData.param.Remove("friend_code");
                OnBtnFriendCode();
            }

        }

        /// <summary>
        /// After the show animation, turns on the Tab4 toggle so the highlighted tab matches the
        /// list SetParam built, and removes the "god_mess" key.
        /// </summary>
        void OnDialogShowAnimationEnd()
        {
            if (GameData.param.ContainsKey("god_mess"))
            {
                GameData.param.Remove("god_mess");

                var content = Prirerex.Util.Find(gameObject, "FG", true);

                var List = Prirerex.Util.Find(content, "List", true);

                var Tab4Btn = Prirerex.Util.FindAndGetComponent<UIToggle>(List, "Tab4", true);
                Tab4Btn.value = true;
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        

        //-------------

        /// <summary>
        /// インスタンス生成
        /// </summary>
        public static AchievementList create()
        {
            var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Achievement/AchievementList");
            var dialog = Prirerex.Util.AddComponentIfNotExist<AchievementList>(prefab.gameObject);
            return dialog;
        }

        /// <summary>
        /// Asset からロードして表示
        /// </summary>
        public static void LoadAndShow(Prirerex.DialogParent dialogparent, System.Action<FriendAchievementList> loadend=null)
        {
            // この名前でアセットバンドルを取得
            string assetBundleName = "/Archive/Data/Friend/";
            // アセットバンドルの中のプレハブ名
            string loadAssetName = "FriendAchievementList";

            // プレハブをインスタンス化
            var prefab = asset.Instantiate<GameObject>(assetBundleName + loadAssetName);
            // loadend runs before Show, so the caller can call SetParam. Show can open a
            // friend-code or reward dialog straight away.
            var dialog = Prirerex.Util.AddComponentIfNotExist<FriendAchievementList>(prefab.gameObject);
            if (loadend != null)
                loadend.Invoke(dialog);
            dialog.Show(dialogparent);
        }


        /// <summary>
        /// Turns a press on a row into a tap: the action runs on release unless a drag happened
        /// since the press.
        /// </summary>
        public class _PressCheck : MonoBehaviour
        {
            public System.Action action;
            
            bool _drag = false;
            /// <summary>
            /// Static, so it is shared by every row and holds the last press or release seen on any
            /// of them.
            /// </summary>
            public static bool _pressed = false;
            
            void OnPress(bool pressed)
            {
                if (pressed)
                {
                    // Each new press resets the drag flag, so an earlier drag does not block this
                    // tap.
                    _drag = false;
                }
                else
                {
                    if (!_drag && action != null)
                    {
                        action();
                    }
                }

                _pressed = pressed;
            }

            void OnDrag(Vector2 delta)
            {
                _drag = true;
            }
        }
    }
    


    /// <summary>
    /// Awake fetches the Prirerex.Dialog on this object, and this attribute makes sure one is
    /// present.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class FriendRewardDialog : MonoBehaviour
    {
        Prirerex.Dialog selfDialog;
        Prirerex.DialogParent dialogParent;
        /// <summary>
        /// Invite-reward entry being claimed. It is set by SetParam and read by Show, so SetParam
        /// must run first.
        /// </summary>
        WebAPIData.FriendRewardList _achieve;

        public System.Action onReturn;


        Prirerex.WaitTimerSecond timer;


        //-------------
        void Awake()
        {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
            this.timer = new Prirerex.WaitTimerSecond();
        }

        /// <summary>
        /// Same layout as the achievement claim dialog. It fills the message and reward slots from
        /// an invite-reward entry and wires the OK button and the tween-to-conversation chain.
        /// </summary>
        public void SetParam(WebAPIData.FriendRewardList achieve)
        {
            _achieve = achieve;
            var content = Prirerex.Util.Find(gameObject, "FG", true);
            var tassei = Prirerex.Util.Find(content, "tassei", true);

            var Message = Prirerex.Util.Find(content, "message", true);
            var Message_Type = Prirerex.Util.FindAndGetComponent<UILabel>(Message, "Message_Type", true);
            var Message_TargetTitle = Prirerex.Util.FindAndGetComponent<UILabel>(Message, "Message_TargetTitle", true);

            string type_str = "戦友招待報酬";
            Message_Type.text = string.Format("[FF8800]{0}[FFFFFF]を達成しました", type_str);
            Message_TargetTitle.text = achieve.friend_reward_outline;


            var RewardItem = Prirerex.Util.Find(content, "RewardItem", true);
            FriendAchievement.SetReward(RewardItem, achieve);

            var OKBtn = Prirerex.Util.FindAndGetComponent<UIButton>(content, "OKButton", true);
            GeneUtil._EventDelegate.Set(OKBtn.onClick, () =>
            {
                this.OnBtnReturn();
            });

            var roll = Prirerex.Util.FindAndGetComponent<TweenRotation>(tassei, "sumi", true);
            GeneUtil._EventDelegate.Set(roll.onFinished, () =>
            {
                this.timer.Start( 0.25f, (serial) => {
                    PrayerComment();
                });
            });
        }


        void OnBtnReturn()
        {
            if (this.onReturn != null) { this.onReturn(); }
            this.selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Claims the invite reward and shows the dialog only after the request completes. It
        /// updates the present count and marks the cached reward entry with status 3.
        /// </summary>
        public void Show(Prirerex.DialogParent dialogparent)
        {
            WebAPI api = new WebAPI();
            api.FriendRewardGet(_achieve.user_friend_reward_id);

            api.RequestAllEnd(() => {

                WebAPI._HomeInfoData.present_num = WebAPI._FriendRewardGetData.present_num;

                WebAPI._FriendRewardListData.friend_reward_list.ForEach((achieve) => {
                    if (achieve.user_friend_reward_id == _achieve.user_friend_reward_id)
                    {
                        // Status 3 on the cached entry makes a reward list rebuilt from this cache
                        // show it as received.
                        achieve.status = 3;
                    }
                });
                this.selfDialog.Show(dialogparent);
            });
            Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

        }

        void OnDialogShowAnimationEnd()
        {
        }


        /// <summary>
        /// Same conversation flow as in the achievement dialog: reuse or create a conversation
        /// panel drawn in front, then speak the first prayer if one exists.
        /// </summary>
        void PrayerComment()
        {
            Conversation conversation= Prirerex.Util.FindAndGetComponent<Conversation>(gameObject, "conversation", false);
            if (conversation == null) {
                conversation = Conversation.create();
                conversation.name = "conversation"; // 見つけやすくするためにname変更

                // 照射の深さをわけ右子セリフが見えるようにする.書くものより大きい数字を指定する事で手前に表示する
                conversation.SetParent(gameObject);

                UIPanel panel_parent = gameObject.GetComponent<UIPanel>();
                UIPanel panel = conversation.GetComponent<UIPanel>();
                int depth = panel_parent.depth;
                Prirerex.PanelUtil.GetMaxPanelDepth(panel_parent.gameObject, out depth);
                // One above the deepest panel under this dialog, so the conversation draws in
                // front.
                panel.depth = depth + 1;
            }
            GameData.PrayerParam prayer_param = GameData.GetFirstPrayerParam();
            if (prayer_param != null)
            {
                conversation.Speak(false, false, prayer_param.param.user_prayers_id, () =>
                {
                    Prirerex.SoundUtil.StopVoiceAll();

                    if (conversation != null)
                    {
                        conversation.Cancel(() =>
                        {

                        });
                    }
                }, () =>
                {
                    Prirerex.SoundUtil.StopVoiceAll();

                    GeneAsset.FirstPrayerVoiceLoad(() =>
                    {
                        int voice_serial = GeneAsset.FirstPrayerVoicePlay(1150);
                        GeneUtil.WaitSound(voice_serial, () =>
                        {
                            if (conversation != null)
                            {
                                conversation.Cancel(() =>
                                {

                                });
                            }
                        });
                    });
                }, false);
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            // Stops the pending 0.25 s wait so PrayerComment does not fire for a destroyed dialog.
            if (this.timer != null) { this.timer.Clear(); }
        }



        //-------------


        /// <summary>
        /// インスタンス生成
        /// </summary>
        public static AchievementDialog create()
        {
            var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationDialog");
            var dialog = Prirerex.Util.AddComponentIfNotExist<AchievementDialog>(prefab.gameObject);
            return dialog;
        }

        // Assetデータのホルダのオブジェクト
		public static Prirerex.AssetHolder asset;
        /// <summary>
        /// Asset からロードして表示
        /// </summary>
        public static void LoadAndShow(Prirerex.DialogParent dialogparent, System.Action<FriendRewardDialog> loadend=null)
        {
            // この名前でアセットバンドルを取得
            string assetBundleName = "/Archive/Data/Friend/";
            // アセットバンドルの中のプレハブ名
            string loadAssetName = "FriendAchievementDialog";

            // プレハブをインスタンス化
            var prefab = asset.Instantiate<GameObject>(assetBundleName + loadAssetName);
            // loadend runs before Show, so the caller can call SetParam, which Show needs for the
            // reward id.
            var dialog = Prirerex.Util.AddComponentIfNotExist<FriendRewardDialog>(prefab.gameObject);
            if (loadend != null)
                loadend.Invoke(dialog);
            dialog.Show(dialogparent);
        }


    }
}
