/*
 * Drives one row of a prayer selection list. SetParam fills the row's icon, seed hearts, state
 * badges and party markers from a PrayerParam. UpdateParam swaps the seed display for a stat label
 * depending on the sort type. OnClickPrayer decides whether a tap is handed back to the owning
 * dialog through stage.OnBtnReturn. Both the badges and the tap rules branch on the dialog's mode
 * and check the same things in the same order, so the shown markers match what a tap will do.
 * stage must be assigned before any of these run, and SetParam must run before UpdateParam.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    public class PrayerListDialogView : MonoBehaviour
    {
        /// <summary>
        /// Stored by SetParam and read only by UpdateParam, so UpdateParam needs SetParam to have
        /// been called first on the same row.
        /// </summary>
        public GameData.PrayerParam _param;
        /// <summary>
        /// Owning dialog: supplies the mode (0 or 1), the slot ID list, from_prayer_id and
        /// currnt_user_warriors_id, and receives the OnBtnReturn and RejectButton callbacks.
        /// </summary>
        public PrayerListDialog stage;

        //---------------------------------------------------------------------------
        private void Start()
        {
        }

        //---------------------------------------------------------------------------
        private void Awake()
        {
        }

        //---------------------------------------------------------------------------
        public void OnClickPrayer(GameData.PrayerParam data)
        {
            // Mode 0 ignores taps on unevolved prayers (evolution level 0) and on status 2
            // prayers; every other prayer is returned at once. These are the same prayers that
            // SetParam marks with YoungIcon or PregnantIcon.
            if (stage.GetMode() == 0)
            {
                if (data.param.prayer_evolution_level == 0 || data.param.status == 2)
                {
                    return;
                }
                stage.OnBtnReturn(data);
            }
            else if (stage.GetMode() == 1)
            {
                // Tapping the prayer the dialog was opened from does nothing; SetParam marks that
                // row with CurrentSelectIcon.
                if (stage.from_prayer_id == data.param.user_prayers_id)
                {
                    return;
                }
                // A prayer already held in one of the first four slot entries is returned without
                // asking, even if it is tied to a warrior.
                if (stage.listSlotSetUserPrayerID[0] == data.param.user_prayers_id || stage.listSlotSetUserPrayerID[1] == data.param.user_prayers_id ||  stage.listSlotSetUserPrayerID[2] == data.param.user_prayers_id || stage.listSlotSetUserPrayerID[3] == data.param.user_prayers_id)
                {
                    //外す場合の考慮
                    stage.OnBtnReturn(data);
                }
                else if (this.CheckPrayerSet(data) == false)
                {
                    if (CheckPrayerSet(data) == false)
                    {
                        // The prayer is tied to a warrior that CheckPrayerSet does not allow, so a
                        // PartysetDialog configured with 2 asks first. Only onOK returns the
                        // prayer; cancelling leaves the selection as it was.
                        PartysetDialog dialog = PartysetDialog.create();
                        dialog.SetParam(2);
                        dialog.onOK = () =>
                        {
                            stage.OnBtnReturn(data);
                        };

                        dialog.onCancel = () =>
                        {
                            //何もしない
                        };

                        dialog.Show(null);
                    }
                }
                else
                {
                    
                    // CheckPrayerSet allowed the prayer (it has no warrior, or it passed the mode
                    // 1 exception), so it is returned with no confirmation.
                    stage.OnBtnReturn(data);
                }
            }
        }

        //---------------------------------------------------------------------------
        private bool CheckPrayerSet(GameData.PrayerParam param)
        {
            // CheckPrayerSet returns true when the prayer may be taken freely. If no warrior is
            // found for user_warriors_id, the result is true. If a warrior is found, the result is
            // false, except in mode 1 when the prayer is in no slot and its warrior is
            // stage.currnt_user_warriors_id. Example: a prayer attached to the warrior currently
            // being edited, and not slotted, gives true.
            GameData.WarriorParam wparam = GameData.GetWarriorParam(param.param.user_warriors_id);
            if (wparam != null)
            {
                //加護から戻る場合 加護の付いているひよりは通す
                if (stage.GetMode() == 1)
                {
                    if (this.CheckPrayerSetSlot(param.param.user_prayers_id) == false)
                    {
                        if (wparam.param.user_warriors_id == stage.currnt_user_warriors_id)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            return true;
        }

         //---------------------------------------------------------------------------
        // 先陣に設定されている戦士
        private bool CheckSortie(GameData.PrayerParam param)
        {
            // Returns true when the prayer's warrior matches any of the three warrior serial IDs
            // of the first entry in the party list. A null list or a prayer with no warrior gives
            // false. A non-null list must hold at least one entry, because index 0 is read
            // directly.
            List<WebAPIData.PartyList> partyList = UserData.userData.partyList;
            if (partyList == null)
            {
                return false;
            }
            GameData.WarriorParam wparam = GameData.GetWarriorParam(param.param.user_warriors_id);
            if (wparam!=null)
            {
                if (wparam.param.user_warriors_id == partyList[0].warrior1_serial_id)
                {
                    return true;
                }
                if (wparam.param.user_warriors_id == partyList[0].warrior2_serial_id)
                {
                    return true;
                }
                if (wparam.param.user_warriors_id == partyList[0].warrior3_serial_id)
                {
                    return true;
                }
            }
            return false;
        }
       
        //---------------------------------------------------------------------------
        private bool CheckPrayerSetSlot(string user_prayers_id)
        {
            // Linear scan using string equality over the whole list. Unlike the fixed four-index
            // checks elsewhere in this class, it covers any Count.
            for (int i = 0; i < stage.listSlotSetUserPrayerID.Count; i++)
            {
                if (user_prayers_id == stage.listSlotSetUserPrayerID[i])
                {
                    return true;
                }
            }
            return false;
        }

        //---------------------------------------------------------------------------
        public void SetParam(GameData.PrayerParam param)
        {
            _param = param;

            // A master_prayer_id of 0 takes a short path: the icon gets a null param, its collider
            // is turned off, and the seed and Label_before objects are hidden. The rest of
            // SetParam is skipped, so none of the party or state badges are set for such a row.
            if (param.param.master_prayer_id == 0)
            {
                // Only a row whose ID is this exact string gets the btn_reject button. The button
                // is given scale feedback and a click sound, and it calls stage.RejectButton with
                // the same ID.
                if (param.param.user_prayers_id == "prayereject")
                {
                    GameObject dp = Util.Find(this.gameObject, "btn_reject", true);
                    UIButton Button = Util.FindAndAddComponentIfNotExist<UIButton>(dp, "frame");
                    GeneUtil._EventDelegate.Set(Button.onClick, () =>
                    {
                        this.stage.RejectButton(param.param.user_prayers_id);
                    });
                    GeneUtil.SetButtonScale(Button);
                    GeneUtil.SetButtonSe(Button, GeneSound.SE.CLICK, false);
                    dp.SetActive(true);
                }

                PrayerIcon icon = Util.FindAndAddComponentIfNotExist<PrayerIcon>(this.gameObject, "char_icon");
                icon.SetPrayerParam(null);

                // ボックスコライダーのON/OFF
                icon.GetComponent<BoxCollider>().enabled = false;

                // 開花前表示
                GameObject seed = Util.Find(this.gameObject, "seed", true);
                GameObject label_before = Util.Find(this.gameObject, "Label_before", true);
                seed.SetActive(false);
                label_before.SetActive(false);

                return;
            }

            // ボタンスケール
            Util.AddComponentIfNotExist<UIButtonScale>(this.gameObject);

            PrayerIcon icon2 = Util.FindAndAddComponentIfNotExist<PrayerIcon>(this.gameObject, "char_icon");
            icon2.SetPrayerParam(param);

            // ボックスコライダーのON/OFF
            icon2.GetComponent<BoxCollider>().enabled = false;

            // シードのセット
            GameObject icon_seed = Util.Find(this.gameObject, "seed", true);

            // life_seed is read as a string of per-heart flags; its length is how many hearts are
            // filled in, and life_seed_max is how many hearts are visible. The loop always walks
            // the five fixed sprites seed01 to seed05. Example: life_seed "101" with max 4 gives
            // hearts 1 to 3 "on" with effects on hearts 1 and 3, heart 4 "off", and heart 5
            // hidden.
            int seed_num  = param.param.life_seed.Length;
            int seed_max  = param.param.life_seed_max;
            for (int i = 0; i < 5; ++i)
            {
                UISprite seedSprite = Util.FindAndGetComponent<UISprite>(icon_seed, "seed/seed0" + (i + 1), true);
                GameObject seedEffect = Util.Find(seedSprite.gameObject, "effect", true);
                bool is_open = false;
                if (i < seed_num)
                {
                    // Only the character '1' lights the effect. Any other character still shows
                    // the "on" sprite, but with no effect.
                    is_open = param.param.life_seed[i] == '1' ? true : false;
                    seedSprite.spriteName = "chigiri_heart_on2";
                }
                else if (i < seed_max)
                {
                    seedSprite.spriteName = "chigiri_heart_off2";
                }
                // Visibility depends only on seed_max. If life_seed is longer than life_seed_max,
                // the extra hearts still get the "on" sprite but stay hidden.
                seedSprite.gameObject.SetActive(i < seed_max);
                seedEffect.gameObject.SetActive(is_open);
            }

            // 開花前表示
            GameObject before_label = Util.Find(this.gameObject, "Label_before", true);
            // Exactly one of the two shows: evolved prayers get the seed hearts, unevolved ones
            // get Label_before.
            icon_seed.SetActive(param.param.prayer_evolution_level > 0);
            before_label.SetActive(param.param.prayer_evolution_level == 0);

            // 妊娠中かどうか
            GameObject precent_root = Util.Find(this.gameObject, "PregnantIcon", true);
            // Set both ways here, so the badge is active exactly when status is 2, in either mode.
            precent_root.SetActive(param.param.status == 2);

            // Mode 0 badges follow the tap filter in OnClickPrayer. YoungIcon wins over
            // PregnantIcon when both conditions hold, because the level check comes first.
            if (stage.GetMode() == 0)
            {
                if (param.param.prayer_evolution_level == 0)
                {
                    string icon_name = string.Format("{0}/YoungIcon", this.gameObject.name);
                    GameObject point = Util.Find(this.gameObject, icon_name, true);
                    point.SetActive(true);
                }
                else if (param.param.status == 2)    // 妊娠中
                {
                    string icon_name = string.Format("{0}/PregnantIcon", this.gameObject.name);
                    GameObject point = Util.Find(this.gameObject, icon_name, true);
                    point.SetActive(true);
                }
                else
                {
                    // ボタンスケール
                    Util.AddComponentIfNotExist<UIButtonScale>(this.gameObject);
                }

                // For a prayer whose warrior CheckPrayerSet does not allow, exactly one marker is
                // shown: AttackPartyMemberIcon if the warrior is in the first party,
                // PartyMemberIcon otherwise. CurrentPartyMemberIcon is hidden in both cases.
                if (CheckPrayerSet(param) == false)
                {
                    if (CheckSortie(param) == true)
                    {
                        string ox_name = string.Format("{0}/CurrentPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                        ox_point.SetActive(false);
                        ox_name = string.Format("{0}/PartyMemberIcon", this.gameObject.name);
                        GameObject ox_point2 = Util.Find(this.gameObject, ox_name, true);
                        ox_point2.SetActive(false);
                        ox_name = string.Format("{0}/AttackPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point3 = Util.Find(this.gameObject, ox_name, true);
                        ox_point3.SetActive(true);
                    }
                    else
                    {
                        string ox_name = string.Format("{0}/CurrentPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                        ox_point.SetActive(false);
                        ox_name = string.Format("{0}/PartyMemberIcon", this.gameObject.name);
                        GameObject ox_point2 = Util.Find(this.gameObject, ox_name, true);
                        ox_point2.SetActive(true);
                        ox_name = string.Format("{0}/AttackPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point3 = Util.Find(this.gameObject, ox_name, true);
                        ox_point3.SetActive(false);
                    }
                }
            }
            else if (stage.GetMode() == 1)
            {
                // Mode 1 checks run in the same order as in OnClickPrayer: the origin prayer, then
                // slotted prayers, then prayers whose warrior is not allowed, then free prayers.
                // Each row gets only the first match.
                if (stage.from_prayer_id == param.param.user_prayers_id)
                {
                    string ox_name = string.Format("{0}/CurrentSelectIcon", this.gameObject.name);
                    GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                    ox_point.SetActive(true);
                }
                else if (stage.listSlotSetUserPrayerID[0] == param.param.user_prayers_id || stage.listSlotSetUserPrayerID[1] == param.param.user_prayers_id || stage.listSlotSetUserPrayerID[2] == param.param.user_prayers_id || stage.listSlotSetUserPrayerID[3] == param.param.user_prayers_id)
                {
                    // Slotted prayers show CurrentPartyMemberIcon and hide PartyMemberIcon.
                    // AttackPartyMemberIcon is not touched in this branch.
                    string ox_name = string.Format("{0}/CurrentPartyMemberIcon", this.gameObject.name);
                    GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                    ox_point.SetActive(true);
                    ox_name = string.Format("{0}/PartyMemberIcon", this.gameObject.name);
                    GameObject ox_point2 = Util.Find(this.gameObject, ox_name, true);
                    ox_point2.SetActive(false);
                }
                else if (CheckPrayerSet(param) == false)
                {
                    // Same marker choice as in mode 0: AttackPartyMemberIcon for a warrior in the
                    // first party, PartyMemberIcon for any other warrior.
                    if (CheckSortie(param) == true)
                    {
                        string ox_name = string.Format("{0}/CurrentPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                        ox_point.SetActive(false);
                        ox_name = string.Format("{0}/PartyMemberIcon", this.gameObject.name);
                        GameObject ox_point2 = Util.Find(this.gameObject, ox_name, true);
                        ox_point2.SetActive(false);
                        ox_name = string.Format("{0}/AttackPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point3 = Util.Find(this.gameObject, ox_name, true);
                        ox_point3.SetActive(true);
                    }
                    else
                    {
                        string ox_name = string.Format("{0}/CurrentPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point = Util.Find(this.gameObject, ox_name, true);
                        ox_point.SetActive(false);
                        ox_name = string.Format("{0}/PartyMemberIcon", this.gameObject.name);
                        GameObject ox_point2 = Util.Find(this.gameObject, ox_name, true);
                        ox_point2.SetActive(true);
                        ox_name = string.Format("{0}/AttackPartyMemberIcon", this.gameObject.name);
                        GameObject ox_point3 = Util.Find(this.gameObject, ox_name, true);
                        ox_point3.SetActive(false);
                    }
                }
                else
                {
                    // ボタンスケール
                    Util.AddComponentIfNotExist<UIButtonScale>(this.gameObject);
                }
            }
        }

        /// <summary>
        /// sort_type is cast to SortFilter.P_SORT_TYPE. GET, LEVEL, REARITY, SEED and NATION clear
        /// need_sort, which restores the normal seed or Label_before view and hides SortParam. Stat
        /// sorts keep need_sort true: they write the stat into the label, hide the seed view and
        /// show SortParam. A value matching no case also keeps need_sort true but leaves the label
        /// text as it was.
        /// </summary>
        public void UpdateParam (int sort_type)
        {
            GameObject sort_root = Util.Find(this.gameObject, "SortParam", true);
            bool need_sort = true;
            // Rows with master_prayer_id 0 never show SortParam and keep the state that SetParam
            // gave them.
            if( _param.param.master_prayer_id != 0 )
            {
                UILabel label = Util.FindAndGetComponent<UILabel>(sort_root, "label", true);

                // シードのセット
                GameObject icon_seed = Util.Find(this.gameObject, "seed", true);

                // 開花前表示
                GameObject before_label = Util.Find(this.gameObject, "Label_before", true);

                switch ((SortFilter.P_SORT_TYPE)sort_type)
                {
                case SortFilter.P_SORT_TYPE.GET:
                    {
                        need_sort = false;
                    }
                    break;
                case SortFilter.P_SORT_TYPE.LEVEL:
                    {
                        need_sort = false;
                    }
                    break;
                case SortFilter.P_SORT_TYPE.REARITY:
                    {
                        need_sort = false;
                    }
                    break;
                case SortFilter.P_SORT_TYPE.SEED:
                    {
                        need_sort = false;
                    }
                    break;
                case SortFilter.P_SORT_TYPE.NATION:
                    {
                        need_sort = false;
                    }
                    break;
                case SortFilter.P_SORT_TYPE.ATK:
                    {
                        // Attack and defense add the base and skill values; the other stats show
                        // the skill value alone. Example: prayer_attack 120 and skill_attack 30
                        // give "攻撃力:150".
                        int attack = _param.param.prayer_attack + _param.param.skill_attack;
                        label.text = string.Format("攻撃力:{0}", attack);

                    }
                    break;
                case SortFilter.P_SORT_TYPE.DEF:
                    {
                        int defense = _param.param.prayer_defense + _param.param.skill_defense;
                        label.text = string.Format("防御力:{0}", defense);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.RUN:
                    {
                        label.text = string.Format("走力:{0}", _param.param.skill_run);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.JUMP:
                    {
                        label.text = string.Format("跳力:{0}", _param.param.skill_jump);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.SWIM:
                    {
                        label.text = string.Format("泳力:{0}", _param.param.skill_swim);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.CRASH:
                    {
                        label.text = string.Format("破壊力:{0}", _param.param.skill_crash);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.CLIMB:
                    {
                        label.text = string.Format("登壁力:{0}", _param.param.skill_climb);
                    }
                    break;
                case SortFilter.P_SORT_TYPE.CRITICAL:
                    {
                        label.text = string.Format("天撃率:{0}", _param.param.skill_critical);
                    }
                    break;
                }
                // This restores the same evolution-level split that SetParam applies, so switching
                // back from a stat sort shows the row as it was first drawn.
                if (need_sort)
                {
                    icon_seed.SetActive(false);
                    before_label.SetActive(false);
                }
                else
                {
                    icon_seed.SetActive(_param.param.prayer_evolution_level > 0);
                    before_label.SetActive(_param.param.prayer_evolution_level == 0);
                }
                // 妊娠中かどうか
                GameObject precent_root = Util.Find(this.gameObject, "PregnantIcon/label", true);
                precent_root.SetActive(!need_sort);
            }
            else
            {
                need_sort = false;
            }
            // Runs on both paths, so SortParam is shown only for non-empty rows under a stat sort.
            sort_root.SetActive(need_sort);
        }

        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
        }
    }
}
