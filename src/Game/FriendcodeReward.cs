/*
 * Shows a friend achievement dialog with a headline, target title and reward, and after its stamp
 * animation has a prayer character speak. SetParam fills the texts and reward and hooks the sumi
 * rotation tween, whose end starts a 0.25 s timer that calls PrayerComment. OK runs onReturn and
 * closes. PrayerComment creates a conversation child above this dialog's panels and plays the
 * first prayer's line and voice, and OnDestroy clears the timer.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class FriendcodeReward : MonoBehaviour
    {
        /// <summary>自身のダイアログスクリプト</summary>
        Dialog selfDialog;
        DialogParent dialogParent;

        /// 画面初期化時にParamで情報を受け取って格納
        WebAPIData.FriendRewardList _achieve;

        // 閉じる時のコールバック
        public System.Action onReturn = null;

        // タイマー
        WaitTimerSecond timer;

        /// <summary>
        /// 当ダイアログ用アセットホルダ
        /// </summary>
        public static AssetHolder asset;

        void Awake()
        {
            selfDialog = Util.GetComponent<Dialog>(this.gameObject);
            timer = new WaitTimerSecond();
        }


        /// <summary>
        /// Plain serializable reward record handed to FriendAchievement.SetFriendReward.
        /// </summary>
        [System.Serializable]
        public class Reward
        {
            public int item_type;
            public int item_id;
            public int item_level;
            public int item_num;
        }


        public void SetParam(string _mtype, string _text, Reward reward)
        {
            GameObject FG = Util.Find(gameObject, "FG");

            GameObject tassei = Util.Find(FG, "tassei");
            GameObject message = Util.Find(FG, "message");

            UILabel Message_Type = Util.FindAndGetComponent<UILabel>(message, "Message_Type");
            UILabel Message_TargetTitle = Util.FindAndGetComponent<UILabel>(message, "Message_TargetTitle");

            // The bracketed hex codes are NGUI color tags: the achievement type shows in orange,
            // the rest in white.
            Message_Type.text = string.Format("[FF8800]{0}[FFFFFF]を達成しました", _mtype);
            Message_TargetTitle.text = _text;

            GameObject RewardItem = Util.Find(FG, "RewardItem");
            FriendAchievement.SetFriendReward(RewardItem, reward);

            UIButton OKButton = Util.FindAndGetComponent<UIButton>(FG, "OKButton");
            GeneUtil._EventDelegate.Set(OKButton.onClick, () => { OnBtnReturn(); });

            TweenRotation sumiTween = Util.FindAndGetComponent<TweenRotation>(tassei, "sumi");
            // The 0.25 s wait starts only when the sumi tween finishes, so the comment follows the
            // stamp animation.
            GeneUtil._EventDelegate.Set(sumiTween.onFinished, () => {
                timer.Start(0.25f, (serial) => {
                    PrayerComment();
                });
            });
        }

        // ダイアログを閉じる
        void OnBtnReturn()
        {
            // onReturn runs before the hide starts.
            if (this.onReturn != null) this.onReturn();

            // Dialog.MainStateがAnimationStateに変わる。 
            selfDialog.HideAndDestroy();
        }

        public void Show(DialogParent dialogparent)
        {
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

            // ダイアログの表示を開始。ダイアログは非表示時にgameObjectが非アクティブにされ、表示開始時にアクティブにされる。その関係でShow関数は独自に定義する必要がある。
            selfDialog.Show(dialogparent);
        }

        void OnDialogShowAnimationEnd()
        {
            // ダイアログの表示アニメーションが再生し終わった時に何かさせたいときはここに処理を書く。
        }

        void PrayerComment()
        {
            // Reuses an existing conversation child, so repeated calls do not create a second one.
            Conversation conversation = Util.FindAndGetComponent<Conversation>(this.gameObject, "conversation", false);
            if (conversation == null)
            {
                conversation = Conversation.create();
                conversation.name = "conversation";
                conversation.SetParent(this.gameObject);
                var panel = this.gameObject.GetComponent<UIPanel>();
                var comp = conversation.GetComponent<UIPanel>();
                int dep = panel.depth;
                // GetMaxPanelDepth overwrites dep through its out parameter, and the conversation
                // gets one more so it draws above the highest depth found.
                PanelUtil.GetMaxPanelDepth(panel.gameObject, out dep);
                comp.depth = dep + 1;
            }

            var param = GameData.GetFirstPrayerParam();
            // With no first prayer, nothing is spoken.
            if (param != null)
            {
                conversation.Speak(false, false, param.param.user_prayers_id, () =>
                {
                    SoundUtil.StopVoiceAll();
                    // conversation is rechecked because the callback can run after the object is
                    // destroyed, and Unity reports destroyed objects as null.
                    if (conversation != null) conversation.Cancel(() => { });
                }, () =>
                {
                    SoundUtil.StopVoiceAll();
                    GeneAsset.FirstPrayerVoiceLoad(()=>{
                        // Voice 1150 plays only after the first prayer's voice data has loaded,
                        // and the conversation is cancelled when that sound finishes.
                        int handle = GeneAsset.FirstPrayerVoicePlay(1150);
                        GeneUtil.WaitSound(handle, () => {
                            if (conversation != null) conversation.Cancel(() => { });
                        });
                    });
                }, false);
            }
        }


        void Start()
        {
        }

        void Update()
        {
        }

        void OnDestroy()
        {
            // Clears the timer so its pending wait ends with the dialog.
            if (timer != null)
            {
                timer.Clear();
            }
        }


        static public AchievementDialog create()
        {
            // Loads the RevelationDialog prefab from Resources and returns an AchievementDialog on
            // it, adding one if missing.
            GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationDialog");
            AchievementDialog adlg = Util.AddComponentIfNotExist<AchievementDialog>(go.gameObject);
            return adlg;
        }


        /// <summary>
        /// アチーブメント画面を呼んで表示
        /// </summary>
        public static void LoadAndShow(DialogParent dialogparent, System.Action<FriendcodeReward> loadend = null)
        {
            const string path = "/Archive/Data/Friend/";
            const string file = "FriendAchievementDialog";
            // asset must be assigned first; loadend runs before Show, so SetParam and onReturn can
            // be set there.
            GameObject go = asset.Instantiate<GameObject>(path + file);
            FriendcodeReward dlg = Util.AddComponentIfNotExist<FriendcodeReward>(go.gameObject);
            if (loadend != null) loadend(dlg);
            dlg.Show(dialogparent);
        }

    }

}
