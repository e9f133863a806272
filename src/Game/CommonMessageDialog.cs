/*
 * Builds one general-purpose modal from a prefab whose children hold several alternative panels.
 * Each public setup method finds one named panel, fills its labels from the static user data,
 * wires its buttons and activates it. A caller gets an instance from create, assigns callbacks
 * such as onOK, onCancel or onSelect, calls one setup method and then Show, which places the
 * dialog under a DialogParent. Every button handler ends in OnBtnReturn, which hides and destroys
 * the object. After the dialog hides, onEnd can receive evolution_flag, which this class leaves
 * false.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game {
    /// <summary>
    /// Awake fetches the Dialog component and every close path calls into it, so the attribute
    /// makes Unity add a Dialog whenever this component is added.
    /// </summary>
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class CommonMessageDialog : MonoBehaviour {

        /// <summary>
        /// Cached in Awake; every close path goes through its HideAndDestroy.
        /// </summary>
        Prirerex.Dialog selfDialog;
        /// <summary>
        /// Assigned only by Show. ToShop passes it on, so the shop list opens under the same parent
        /// as this dialog.
        /// </summary>
        Prirerex.DialogParent _dialogParent;

        /// <summary>
        /// Invoked with evolution_flag from OnDialogHideAnimationEnd, if a caller has set it.
        /// </summary>
        public Action<bool> onEnd = null;
        /// <summary>
        /// The "modal" child, found and hidden in Awake.
        /// </summary>
        GameObject modal;
        bool evolution_flag = false;

        /// <summary>
        /// onOK is fired by the confirm-style button of whichever panel is set up, then cleared, so
        /// a later press of that button skips it.
        /// </summary>
        public Action onOK = null;
        public Action onCancel = null;
        /// <summary>
        /// onSelect receives 1 or 2 from the PrayerPregnancy buttons and 0 from the optional
        /// recovery button in PrayerTired.
        /// </summary>
        public Action<int> onSelect = null;

        // Use this for initialization
        void Awake() {
            // Awake runs before any setup method, so the shared frame and its close button are
            // wired whatever panel is shown later.
            modal = Prirerex.Util.Find(gameObject, "modal");
            modal.SetActive(false);

            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "base_m");
            common.SetActive(true);
            UIButton _btnClose = Prirerex.Util.FindAndGetComponent<UIButton>(common, "btn_Close");
            // Shared close button on "base_m": fires onCancel, clears it so it cannot run twice,
            // then closes the dialog.
            GeneUtil._EventDelegate.Set(_btnClose.onClick, () => {
                if (onCancel != null) {
                    onCancel();
                }
                onCancel = null;
                OnBtnReturn();
            });
            // Each button gets the shared press-scale effect and a sound effect; cancel-style
            // buttons use SE.CANCEL.
            GeneUtil.SetButtonScale(_btnClose);
            GeneUtil.SetButtonSe(_btnClose, GeneSound.SE.CANCEL);
        }

        //--------------------

        /// <summary>
        /// アイテム不足
        /// </summary>
        public void ItemShortage(int type) {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_itemshortage");
            // The panel is activated before its children are looked up and filled.
            common.SetActive(true);

            UILabel _labelMessage = Prirerex.Util.FindAndGetComponent<UILabel>(common,"LabelMessage");
            GameObject item = Prirerex.Util.Find(common, "item");

            // The OK button only closes; no callback field is fired from this panel.
            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_ok"); ;

            // アイテム情報
            SetItem(item, type);

            GeneUtil.SetButtonScale(_btnOk);
            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.CLICK);

            GeneUtil._EventDelegate.Set(_btnOk.onClick, () => {
                OnBtnReturn();
            });
        }

        /// <summary>
        /// Fills an item row with icon, name and current count. type selects which user_data field
        /// is read, and the same value is passed to the name and icon lookups.
        /// </summary>
        void SetItem(GameObject item, int type) {

            GameObject icon = Prirerex.Util.Find(item, "icon");
            GameObject bg = Prirerex.Util.Find(item, "base");

            UITexture _texIcon = Prirerex.Util.FindAndGetComponent<UITexture>(icon, "base/icon");
            UILabel _labelName = Prirerex.Util.FindAndGetComponent<UILabel>(item, "LabelName");
            UILabel _labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(item, "cnt");

            int num = 0;
            string strName = string.Empty;

            WebAPIResponse.UserInfoData data = UserData.userData.data; 
            // type 0 reads user_dokuro_gold, and types 1 to 6 and 10 read the matching user_ticket
            // field. Any other value, such as 7 or -1, leaves num at 0.
            switch (type) {
            case 0: num = data.user_dokuro_gold; break;
            case 1:
                num = data.user_ticket1;
                break;
            case 2:
                num = data.user_ticket2;
                break;
            case 3:
                num = data.user_ticket3;
                break;
            case 4:
                num = data.user_ticket4;
                break;
            case 5:
                num = data.user_ticket5;
                break;
            case 6:
                num = data.user_ticket6;
                break;
            case 10:
                num = data.user_ticket10;
                break;
            }
            // A name is only looked up for 1 to 10, so type 0 shows an empty name. For example,
            // type 3 shows getItemName(5, 3) with user_ticket3 as the count.
            if (0 < type && type <= 10) {
                strName = GameData.getItemName(5, type);
            }
            // The icon is looked up for every type, including 0 and values that hit no switch
            // case.
            Texture tex = GameData.getItemIcon(5, type, null);

            _texIcon.mainTexture = tex;
            _labelName.text = strName;
            _labelNum.text = string.Format("{0}", num);
        }

        //--------------------

        /// <summary>
        /// ドクロ金貨不足
        /// </summary>
        public void DokuroGoldShortage(int cost) {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_dokurogshortage");
            // The panel is activated first, then filled with the required cost and the current
            // gold.
            common.SetActive(true);

            GameObject _labelMessage = Prirerex.Util.Find(common,"LabelMessage");
            GameObject dokurog = Prirerex.Util.Find(common,"dokurog");

            // The gold is read once, when this method runs; the label is not refreshed afterwards.
            int gold = UserData.userData.data.user_dokuro_gold;

            SetDokuroGold(dokurog, cost, gold);

            UIButton _btnToShop= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_toshop");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnToShop);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnToShop, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            // The shop button opens the shop through ToShop. Return only closes, and fires no
            // callback.
            GeneUtil._EventDelegate.Set(_btnToShop.onClick, () => {
                ToShop();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });
        }

        /// <summary>
        /// Both labels sit under the same "icon" child: cost goes to "base/cnt" and the owned
        /// amount goes to "icon/cnt". For example, cost 50 and gold 20 show "50" and "20".
        /// </summary>
        void SetDokuroGold(GameObject dokurog, int cost, int gold) {

            GameObject icon = Prirerex.Util.Find(dokurog, "icon");
            UILabel _labelCost = Prirerex.Util.FindAndGetComponent<UILabel>(icon, "base/cnt");
            UILabel _labelGold = Prirerex.Util.FindAndGetComponent<UILabel>(icon, "icon/cnt");

            _labelCost.text = string.Format("{0}", cost);
            _labelGold.text = string.Format("{0}", gold);
        }

        /// <summary>
        /// The shop controller is shown under the same parent before this dialog starts hiding, so
        /// the two overlap until the hide finishes.
        /// </summary>
        void ToShop() {

            DmmItemListController ctl = new DmmItemListController();
            ctl.Show(_dialogParent);

            OnBtnReturn();
        }

        //--------------------

        /// <summary>
        /// 戦士MAX
        /// </summary>
        public void WarriorMax() {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_warriormax");

            UILabel _labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_num");

            UserData userData = UserData.userData;
            // The capacity shown is the base maximum plus the purchased addition. For example, 50
            // + 10 displays "60".
            int num = userData.data.user_warrior_max + userData.data.user_warrior_charge_add;

            _labelNum.text = string.Format("{0}", num);

            UIButton _btnWarrior = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_towarrior");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnWarrior);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnWarrior, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            // The warrior button fires onOK once and closes; the return button just closes.
            GeneUtil._EventDelegate.Set(_btnWarrior.onClick,() => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });

            // Unlike ItemShortage, this panel is activated only after its buttons are wired.
            common.SetActive(true);
        }

        //--------------------

        /// <summary>
        /// 祈り人 誕生
        /// </summary>
        public void PrayerPregnancy() {
 
            GameObject common = Prirerex.Util.Find(gameObject, "common_pregnancy");

            UIButton _btnPartySet= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_partyset");
            UIButton _btnGravida = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_gravida");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnPartySet);
            GeneUtil.SetButtonScale(_btnGravida);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnPartySet, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnGravida, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            // "btn_partyset" reports 1 and "btn_gravida" reports 2 through onSelect. Both clear
            // onSelect and close.
            GeneUtil._EventDelegate.Set(_btnPartySet.onClick,() => {
                if (onSelect != null) {
                    onSelect(1);
                }
                onSelect = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnGravida.onClick,() => {
                if (onSelect != null) {
                    onSelect(2);
                }
                onSelect = null;
                OnBtnReturn();
            });
            // Return closes without firing onSelect.
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });

            common.SetActive(true);
        }

        /// <summary>
        /// 祈り人 誕生 犠牲
        /// </summary>
        public void PrayerPregnancyScrifice() {
 
            GameObject common = Prirerex.Util.Find(gameObject, "common_pregnancysacrifice");

            UIButton _btnGravida = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_gravida");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnGravida);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnGravida, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            // On this panel "btn_gravida" fires onOK instead of onSelect.
            GeneUtil._EventDelegate.Set(_btnGravida.onClick,() => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });

            common.SetActive(true);
        }
        //--------------------

        /// <summary>
        /// 祈りMAX
        /// </summary>
        public void PrayerOver() {

             GameObject common = Prirerex.Util.Find(gameObject, "common_prayerover");

            UILabel _labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_num");

            UserData userData = UserData.userData;
            // num is the capacity (maximum plus addition), and total is how many entries
            // prayerList currently holds.
            int num = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;
            int total = userData.prayerList.Count;

            // The NGUI colour tags draw the current count in red and the rest in white. For
            // example, 32 entries against a capacity of 30 becomes "[ff0000]32[ffffff]/30".
            _labelNum.text = string.Format("[ff0000]{0}[ffffff]/{1}",total,num);

            UIButton _btnPrayer = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_prayer");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnPrayer);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnPrayer, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            GeneUtil._EventDelegate.Set(_btnPrayer.onClick, () => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });

            common.SetActive(true);
        }

        /// <summary>
        /// 祈りMAXプラス
        /// </summary>
        public void PrayerLimitOver() {

             GameObject common = Prirerex.Util.Find(gameObject, "common_prayerlimit");

            UILabel _labelNum = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_num");

            UserData userData = UserData.userData;
            int num = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;
            int limit = num + GameData.GetSetting().user_prayer_over_limit;
            int total = userData.prayerList.Count;

            // Same label format as PrayerOver: current count over capacity num.
            _labelNum.text = string.Format("[ff0000]{0}[ffffff]/{1}",total,num);


            UIButton _btnPrayer = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_prayer");
            UIButton _btnReturn = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnPrayer);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnPrayer, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            GeneUtil._EventDelegate.Set(_btnPrayer.onClick, () => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                OnBtnReturn();
            });
            common.SetActive(true);
        }

        //--------------------

        /// <summary>
        /// 祈り人疲労度
        /// </summary>
        public void PrayerTired() {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_prayertired");

            UIButton _btnQuest = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_quest");
            UIButton _btnReturn= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnQuest);
            GeneUtil.SetButtonScale(_btnReturn);

            GeneUtil.SetButtonSe(_btnQuest, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnReturn, GeneSound.SE.CANCEL);

            // The quest button fires onOK. The return button on this panel fires onCancel, unlike
            // the return buttons of the other panels.
            GeneUtil._EventDelegate.Set(_btnQuest.onClick,() => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnReturn.onClick, () => {
                if (onCancel != null) {
                    onCancel();
                }
                onCancel = null;
                OnBtnReturn();
            });

            // The recovery button is looked up as optional: the call passes false and the result
            // is null-checked. When present, it is activated and reports 0 through onSelect.
            UIButton _btnRecovery = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_recovery",false);
            if (_btnRecovery != null) {
                _btnRecovery.gameObject.SetActive(true);
                GeneUtil.SetButtonScale(_btnRecovery);
                GeneUtil.SetButtonSe(_btnRecovery, GeneSound.SE.CLICK);
                GeneUtil._EventDelegate.Set(_btnRecovery.onClick, () => {
                    if (onSelect != null) {
                        onSelect(0);
                    }
                    onSelect = null;
                    OnBtnReturn();
                });
            }

            common.SetActive(true);
        }

        /// <summary>
        /// 祈り人回復
        /// </summary>
        public void PrayerRemainRecover(int recover,int remain) {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_prayerrecover");

            // Takes how many were recovered and how many are still at the limit, and picks the
            // message lines from those two numbers.
            UIButton _btnRecover= Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_dokurorecover");
            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_ok");

            GeneUtil.SetButtonScale(_btnRecover);
            GeneUtil.SetButtonScale(_btnOk);

            GeneUtil.SetButtonSe(_btnRecover, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.CANCEL);

            GeneUtil._EventDelegate.Set(_btnRecover.onClick,() => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnOk.onClick, () => {
                OnBtnReturn();
            });

            common.SetActive(true);

            // The recover button is shown only while remain is above 0.
            _btnRecover.gameObject.SetActive(remain > 0);

            UILabel _labelMessage = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_message");
            UILabel _label = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label");
            UILabel _labelNum= Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_num");

            // A negative recover selects the "no recovery needed" line; 0 or more shows the count
            // recovered. For example, recover -1 with remain 0 gives that line, the second
            // phrasing and no recover button.
            if (recover < 0) {
                // 回復の必要なし
                _labelMessage.text = string.Format("回復の必要はありません");

            }
            else {
                // 人数回復
                _labelMessage.text = string.Format("{0}人 の祈り人を回復しました。",recover);
            }
            // remain above 0 uses the "still remaining" phrasing. 0 or less uses the plain
            // phrasing and prints the value as is.
            if (remain > 0) {
                // 疲労度remain人
                _label.text = string.Format("[FF0000]疲労度MAX[FFFFFF]の祈り人が");
                _labelNum.text = string.Format("{0}人 残っています。",remain);
            }
            else {
                // 疲労度remain人でした
                _label.text = string.Format("[FF0000]疲労度MAX[FFFFFF]の祈り人は");
                _labelNum.text = string.Format("{0}人 です。",remain);
            }
        } 

        /// <summary>
        /// Shows text with an OK and a cancel button. Each button is visible only when its action
        /// is non-null.
        /// </summary>
        public void SetCommonSelect(string text, Action a_ok,Action a_cancel = null) {

            // （つかう）、（AP回復をキャンセル）
            GameObject common = Prirerex.Util.Find(gameObject, "common_select");

            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_ok");
            UIButton _btnCancel = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_return");

            GeneUtil.SetButtonScale(_btnOk);
            GeneUtil.SetButtonScale(_btnCancel);

            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.CLICK);
            GeneUtil.SetButtonSe(_btnCancel, GeneSound.SE.CANCEL);

            // Each handler fires its captured action once, nulls it and closes.
            GeneUtil._EventDelegate.Set(_btnOk.onClick,() => {
                if (a_ok != null) {
                    a_ok();
                }
                a_ok = null;
                OnBtnReturn();
            });
            GeneUtil._EventDelegate.Set(_btnCancel.onClick, () => {
                if (a_cancel != null) {
                    a_cancel();
                }
                a_cancel = null;
                OnBtnReturn();
            });

            common.SetActive(true);
            // Visibility is decided from the actions passed in, before any click. With both null,
            // no button on this panel shows, and only the shared close button from Awake can
            // dismiss the dialog.
            _btnOk.gameObject.SetActive(a_ok != null);
            _btnCancel.gameObject.SetActive(a_cancel != null);

            UILabel _label = Prirerex.Util.FindAndGetComponent<UILabel>(common,"label_common");
            _label.text = text;
        }

        /// <summary>
        /// Each value selects one label child of "common_text". PrayerMaxOpen and CommonText both
        /// use "label_common".
        /// </summary>
        public enum TextType {
            WarriorHPMax,
            WarriorHPRecovery,
            WarriorMaxOpen,
            WarriorSlotOpen,
            WarriorYuba,
            WarriorNolink,
            PrayerSeedRecorvery,
            PrayerFatgueRecorvery,
            PrayerMaxOpen,
            CommonText
        }

        /// <summary>
        /// Shows exactly one preset label of "common_text". strCommonText is written only for
        /// TextType.CommonText; with PrayerMaxOpen, "label_common" keeps the text the prefab gave
        /// it.
        /// </summary>
        public void SetType(TextType type, string strCommonText = "") {

            // 共通
            GameObject common = Prirerex.Util.Find(gameObject, "common_text");
            common.SetActive(true);

            UILabel[] labels = common.GetComponentsInChildren<UILabel>();
            // Buttons have labels too, so this also hides the OK button's own text label; it is
            // shown again below.
            for (int i = 0;i < labels.Length;i++) {
                labels[i].gameObject.SetActive(false);
            }

            string strType = string.Empty;
            switch (type) {
            case TextType.WarriorHPMax: strType = "label_warrior_HPmax"; break;
            case TextType.WarriorHPRecovery: strType = "label_warrior_HPrecovery"; break;
            case TextType.WarriorMaxOpen: strType = "label_warrior_maxopen"; break;
            case TextType.WarriorSlotOpen: strType = "label_warrior_slotopen"; break;
            case TextType.WarriorYuba: strType = "label_warrior_yuba"; break;
            case TextType.WarriorNolink: strType = "label_warrior_nolink"; break;
            case TextType.PrayerSeedRecorvery: strType = "label_prayer_seedrecorvery"; break;
            case TextType.PrayerFatgueRecorvery: strType = "label_prayer_fatguerecorvery"; break;
            case TextType.PrayerMaxOpen:
            case TextType.CommonText:
            default: strType = "label_common"; break;
            }

            // The label is looked up as optional and shown only if found, so a missing child
            // leaves the panel with no visible text.
            GameObject typeObj = Prirerex.Util.Find(common, strType, false);
            if (typeObj != null) {
                typeObj.SetActive(true);
            }
            if (type == TextType.CommonText) {
                UILabel _label = Prirerex.Util.FindAndGetComponent<UILabel>(common,strType,false);
                _label.text = strCommonText;
            }

            UIButton _btnOk = Prirerex.Util.FindAndGetComponent<UIButton>(common,"btn_ok");
            // The true argument includes inactive children. It is needed because the earlier loop
            // deactivated the button's labels.
            foreach (UILabel btnLabel in _btnOk.GetComponentsInChildren<UILabel>(true)) {
                btnLabel.gameObject.SetActive(true);
            }

            GeneUtil.SetButtonScale(_btnOk);
            GeneUtil.SetButtonSe(_btnOk, GeneSound.SE.CLICK);

            // OK fires onOK once and closes.
            GeneUtil._EventDelegate.Set(_btnOk.onClick, () => {
                if (onOK != null) {
                    onOK();
                }
                onOK = null;
                OnBtnReturn();
            });
        }

        /// <summary>
        /// Single close path for every button. Once hidden, OnDialogHideAnimationEnd can report to
        /// onEnd.
        /// </summary>
        void OnBtnReturn() {
            selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// Not called within this class. When invoked, it passes evolution_flag to onEnd if one is
        /// set.
        /// </summary>
        void OnDialogHideAnimationEnd() {
            if (onEnd != null) {
                onEnd(evolution_flag);
            }
        }

        /// <summary>
        /// Without a parent, it looks up the active "UI Effect" object, then its "UIEffectObject"
        /// child, then a "DialogParent" child under that, creating the child if absent. It then
        /// makes sure that child has a DialogParent component.
        /// </summary>
        public Prirerex.DialogParent Show(Prirerex.DialogParent dialogParent = null) {
            if (dialogParent == null) {

                GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
                GameObject uiEffectObject = Prirerex.Util.Find(uiEffect,"UIEffectObject");

                GameObject dialogParentObject= Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
                if (dialogParentObject == null) {
                    dialogParentObject = new GameObject("DialogParent");

                    dialogParentObject.transform.parent = uiEffectObject.transform;
                    // Assigning transform.parent keeps the world scale, so local scale is reset to
                    // one to take on the parent's scale.
                    dialogParentObject.transform.localScale = Vector3.one;
                }

                dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObject);
            }

            _dialogParent = dialogParent;
            // The whole hierarchy is moved to the parent's layer before showing, so the dialog
            // shares that layer.
            Util.SetLayerRecursive(gameObject, dialogParent.gameObject.layer);
            gameObject.GetComponent<Prirerex.Dialog>().Show(dialogParent);

            // The parent is returned so a caller can show further dialogs under it.
            return _dialogParent;
        }


        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }

        /// <summary>
        /// Instantiates the prefab from resources, activates it and makes sure both this component
        /// and Dialog exist before returning this component.
        /// </summary>
        public static CommonMessageDialog create() {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/CommonMessageDialog");
            obj.SetActive(true);

            CommonMessageDialog ret = Prirerex.Util.AddComponentIfNotExist<CommonMessageDialog>(obj);
            Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(obj);

            return ret;
        }
    }
}
