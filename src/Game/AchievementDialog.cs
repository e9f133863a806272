/*
 * Dialog that announces a completed achievement. SetParam fills in the texts and reward rows,
 * wires the OK button, and hooks the end of the emblem tween. Show claims the reward through the
 * web API and only shows the dialog after the response arrives. When the tween ends, a short timer
 * starts a voiced line from the first prayer. SetParam must run before Show, because Show reads
 * the stored achievement's id. Pressing OK runs onReturn and destroys the dialog, and OnDestroy
 * clears any pending timer.
 */
using System;
using UnityEngine;
namespace Game {
    using Game;

    /// <summary>
    /// Awake fetches this Dialog component as required, and the attribute makes sure it is present
    /// on the object.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class AchievementDialog : MonoBehaviour
    {
        private Prirerex.Dialog selfDialog;

        private Prirerex.DialogParent dialogParent;
        private WebAPIData.AchievementList _achieve;
        /// <summary>
        /// Optional callback, run when OK is pressed and before the dialog is hidden and destroyed.
        /// </summary>
        public System.Action onReturn;
        /// <summary>
        /// Delays the prayer comment after the tween ends. It is created in Awake and cleared in
        /// OnDestroy.
        /// </summary>
        private Prirerex.WaitTimerSecond timer;
        private void Awake() { 
            this.selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
            this.timer = new Prirerex.WaitTimerSecond();
        }
        public void SetParam(WebAPIData.AchievementList achieve) { 
            this._achieve = achieve;
            GameObject obj = Prirerex.Util.Find(gameObject, "FG", true);
            GameObject tassei = Prirerex.Util.Find(obj, "tassei", true);
            GameObject message = Prirerex.Util.Find(obj, "message", true);
            UILabel typeLabel = Prirerex.Util.FindAndGetComponent<UILabel>(message, "Message_Type", true);
            UILabel targetTitleLabel = Prirerex.Util.FindAndGetComponent<UILabel>(message, "Message_TargetTitle", true);
            string typeName = "一族の実績";
            // The bracketed hex codes are colour tags in the label text: the type name is drawn in
            // orange and the rest in white.
            typeLabel.text = string.Format("[FF8800]{0}[FFFFFF]を達成しました", typeName);
            targetTitleLabel.text = achieve.achievement_outline;
            GameObject Reward = Prirerex.Util.Find(obj, "RewardItem", true);
            Game.Achievement.SetReward(Reward, achieve);
            UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "OKButton", true);
            GeneUtil._EventDelegate.Set(btn.onClick, new EventDelegate.Callback(() => this.OnBtnReturn()));
            TweenRotation animationTweener = Prirerex.Util.FindAndGetComponent<TweenRotation>(tassei, "sumi", true);
            // When the rotation tween on the emblem finishes, waits 0.25 seconds and then starts
            // the prayer comment. The int passed to the timer callback is ignored.
            GeneUtil._EventDelegate.Set(animationTweener.onFinished, new EventDelegate.Callback(
                () => {
                    this.timer.Start(
                        0.25f, new Action<int>(
                            serial => {
                                this.PrayerComment();
                            }
                        )
                    );
                }
            ));
        }
        private void OnBtnReturn() { 
            if (this.onReturn != null) {
                this.onReturn();
            }
            this.selfDialog.HideAndDestroy();
        }
        public void Show(Prirerex.DialogParent dialogparent) { 
            // The reward claim is queued first. The callback runs only after all queued requests
            // end, so the dialog is not shown until the response data has been stored.
            WebAPI api = new WebAPI();
            api.AchievementReward(this._achieve.user_achievements_id);
            api.RequestAllEnd(
                () => {
                    // Copies the new present count into the cached home info, so other screens
                    // read the updated number.
                    WebAPI._HomeInfoData.present_num = WebAPI._AchievementRewardData.present_num;
                    WebAPI._AchievementListData.achievement_list.ForEach(new Action<WebAPIData.AchievementList>(
                        achieve => {
                            if (achieve.user_achievements_id == this._achieve.user_achievements_id) {
                                // Sets status 3 on the matching entry in the cached achievement
                                // list, so the local list agrees with the claim without reloading
                                // it.
                                achieve.status = 3;
                            }
                            return;
                        }
                    ));
                    this.selfDialog.Show(dialogparent);
                }
            );
        }
        private void OnDialogShowAnimationEnd() { }
        private void PrayerComment() { 
            // Reuses a child named conversation if there is one. Otherwise it creates one and sets
            // its panel one depth above the deepest panel under this dialog, so it draws on top.
            Conversation conversation = Prirerex.Util.FindAndGetComponent<Conversation>(gameObject, "conversation", false);
            UIPanel parentPanel;
            UIPanel conversationPanel;
            int depth;
            if (conversation == null) { 
                conversation = Conversation.create();
                conversation.name = "conversation";
                conversation.SetParent(gameObject);
                parentPanel = gameObject.GetComponent<UIPanel>();
                conversationPanel = conversation.GetComponent<UIPanel>();
                depth = parentPanel.depth;
                Prirerex.PanelUtil.GetMaxPanelDepth(parentPanel.gameObject, out depth);
                conversationPanel.depth = depth + 1;
            }
            GameData.PrayerParam firstPrayer;
            firstPrayer = Game.GameData.GetFirstPrayerParam();
            // Nothing is spoken without a first prayer. Both callbacks stop all voices. The first
            // cancels the conversation at once; the second loads the first prayer's voice, plays a
            // fixed voice id, and cancels once that sound ends.
            if (firstPrayer != null) { 
                conversation.Speak(
                    false, false, firstPrayer.param.user_prayers_id, new Action(
                        () => {
                            Prirerex.SoundUtil.StopVoiceAll();
                            if (conversation != null) { 
                                conversation.Cancel(new Action(() => { }));
                            }
                        }
                    ), new Action(
                        () => {
                            Prirerex.SoundUtil.StopVoiceAll();
                            GeneAsset.FirstPrayerVoiceLoad(
                                new Action(
                                    () => {
                                        int voiceId = GeneAsset.FirstPrayerVoicePlay(1150);
                                        GeneUtil.WaitSound(
                                            voiceId, new Action(
                                                () => {
                                                    // Checked again because the conversation object may
                                                    // have been destroyed while the voice was playing.
                                                    if (conversation != null) {
                                                        conversation.Cancel(new Action(() => { }));
                                                    }
                                                }
                                            )
                                        );
                                    }
                                )
                            );
                        }
                    ), false
                );
            }
        }
        private void Start() { }
        private void Update() { }
        private void OnDestroy() { 
            // Stops a delay that is still pending, so PrayerComment cannot run on a destroyed
            // dialog.
            if (this.timer != null) { 
                this.timer.Clear();
            }
        }
        /// <summary>
        /// Instantiates the dialog prefab from Resources and adds this component if it is missing.
        /// The caller then uses SetParam and Show.
        /// </summary>
        public static AchievementDialog create() { 
            GameObject dialogObj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationDialog", true);
            AchievementDialog achievementDialog = Prirerex.Util.AddComponentIfNotExist<AchievementDialog>(dialogObj);
            return achievementDialog;
        }
    }
}
