/*
 * Shows one achievement as a balloon dialog. The calls go in order: create loads the prefab,
 * SetParam fills the labels and reward and wires the taps, and Show stores the dialog parent and
 * opens the balloon. A tap either closes the balloon or, when the achievement's status is 2,
 * claims the reward through WebAPI. After a claim the cached data is updated and an
 * AchievementDialog opens on the same parent, and closing that dialog also closes this balloon.
 */
using System;
using UnityEngine;
namespace Game {
    using Game;

    [RequireComponent(typeof(Prirerex.Dialog))]
    public class AchievementBalloon : MonoBehaviour
    {
        private Prirerex.Dialog selfDialog;

        /// <summary>
        /// Stored by Show and reused in OnBtnForward to open the follow-up dialog on the same
        /// parent, so Show must run before any tap.
        /// </summary>
        private Prirerex.DialogParent dialogParent;
        public System.Action onReturn;
        public System.Action onGetPresent;
        private WebAPIData.AchievementList _achieve;
        private void Awake() { 
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
        }
        public void SetParam(WebAPIData.AchievementList achieve) { 
            this._achieve = achieve;
            GameObject obj = Prirerex.Util.Find(gameObject, "FG", true);
            GameObject bgObj = Prirerex.Util.Find(gameObject, "BalloonBG/bg", true);
            // The background collider is resized to 2000 by 2000 units even when AddCollider keeps
            // an existing one, so a tap almost anywhere around the balloon counts as a return tap.
            BoxCollider collider = GeneUtil.AddCollider(bgObj, true);
            collider.size = new Vector3(2000f, 2000f);
            UIEventListener listener = Prirerex.Util.AddComponentIfNotExist<UIEventListener>(collider.gameObject);
            listener.onClick = go => OnBtnReturn();
            GameObject AchievementObj = Prirerex.Util.Find(obj, "AchievementDetail", true);
            GameObject RewardAll = Prirerex.Util.Find(AchievementObj, "RewardItem", true);
            Game.Achievement.SetReward(RewardAll, achieve);
            UILabel achievementLabel = Prirerex.Util.FindAndGetComponent<UILabel>(AchievementObj, "achievement", true);
            UILabel titleLabel = Prirerex.Util.FindAndGetComponent<UILabel>(AchievementObj, "Title", true);
            // Shows the count over the maximum; for example, 3 and 5 give 達成度：3/5.
            achievementLabel.text = string.Format("達成度：{0}/{1}", achieve.achievement_count, achieve.achievement_count_max);
            titleLabel.text = achieve.achievement_name;
            GameObject completeObj = Prirerex.Util.Find(obj, "Complete", true);
            UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(completeObj, "ButtonForward", true);
            // Set replaces any earlier handler, so calling SetParam again does not stack claim
            // requests.
            GeneUtil._EventDelegate.Set(btn.onClick, new EventDelegate.Callback(() => OnBtnForward()));
        }
        private void OnDialogShowAnimationEnd() { 
            GameObject obj = Prirerex.Util.Find(gameObject, "FG", true);
            GameObject completeObj = Prirerex.Util.Find(obj, "Complete", true);
            // The Complete button is shown only for status 2.
            completeObj.SetActive(this._achieve.status == 2);
        }
        private void OnBtnForward() { 
            WebAPI api = new WebAPI();
            api.AchievementReward(this._achieve.user_achievements_id);
            // The callback runs only once the reward request has ended, and the balloon stays open
            // until then.
            api.RequestAllEnd(
                () => {
                    // Copies the present count from the reward reply into the home data.
                    WebAPI._HomeInfoData.present_num = WebAPI._AchievementRewardData.present_num;
                    WebAPI._AchievementListData.achievement_list.ForEach(new Action<WebAPIData.AchievementList>(
                        achieve => {
                            // Entries are matched by id rather than by reference, and the matching
                            // one gets status 3, the value set after a claim.
                            if (achieve.user_achievements_id == this._achieve.user_achievements_id) { 
                                achieve.status = 3;
                            }
                            return;
                        }
                    ));
                    AchievementDialog achievementDialog;
                    achievementDialog = Game.AchievementDialog.create();
                    achievementDialog.SetParam(this._achieve);
                    // On close the order is onGetPresent, then onReturn, then destroying this
                    // balloon; either callback may be null.
                    achievementDialog.onReturn = new Action(
                        () => {
                            if (this.onGetPresent != null) { 
                                this.onGetPresent();
                            }
                            if (this.onReturn != null) { 
                                this.onReturn();
                            }
                            this.selfDialog.HideAndDestroy();
                        }
                    );
                    achievementDialog.Show(this.dialogParent);
                }
            );
        }
        private void OnBtnReturn() { 
            // With status 2, a background tap claims the reward instead of closing, and the
            // balloon then closes only when the follow-up dialog returns.
            if (this._achieve.status == 2) { 
                this.OnBtnForward();
            }
            else { 
                if (this.onReturn != null) { 
                    this.onReturn();
                }
                this.selfDialog.HideAndDestroy();
            }
        }
        public void Show(Prirerex.DialogParent dialogparent) { 
            this.dialogParent = dialogparent;
            this.selfDialog.Show(dialogparent);
        }
        private void Start() { }
        private void Update() { }
        /// <summary>
        /// If the prefab already has the component, that one is returned; otherwise adding it runs
        /// Awake, which finds the Dialog.
        /// </summary>
        public static AchievementBalloon create() { 
            GameObject gameObject = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Achievement/AchievementBalloon", true);
            AchievementBalloon achievementBallon = Prirerex.Util.AddComponentIfNotExist<AchievementBalloon>(gameObject);
            return achievementBallon;
        }
    }
}
