/*
 * Shows one prayer's details and a menu of actions on it, and keeps that view in step with the
 * server. create() instantiates the prefab and adds this component, so Awake wires the home and
 * return buttons at once. The caller then calls Show, which records the dialog parent that every
 * later sub-dialog attaches to, and SetParam, which fetches fresh data through coWait. coWait then
 * rebuilds the panel with InitPrayer and InitMenuButton and makes it visible. Each menu action
 * opens a sub-dialog or sends a WebAPI request, reports changes through onUpdata, and reloads
 * through SetParam. The actions share _param, _dialogParent, fukidashi and the character_state bit
 * flags that PrayerAppear keeps.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 祈霊メニュー
    /// </summary>
    public class PrayerMenuDialog : MonoBehaviour
    {
        //HOME画面
        public System.Action onHome;

        //戻るボタン
        public System.Action onReturn;

        //祈霊更新時のコールバック
        public System.Action<GameData.PrayerParam> onUpdata;

        //返霊処理
        public System.Action onSacrifice;

        /// <summary>
        /// Created on the first OnCollection call and reused afterwards; OnDestroy clears it if it
        /// exists.
        /// </summary>
        private PrayerDetailController prayerDetailController;


        //オブジェクト
        GameObject dialog;

        GameObject _party;
        GameObject _lock;

        /// <summary>
        /// 祈霊パラメータ
        /// </summary>
        private GameData.PrayerParam _param;


        /// <summary>
        /// Counter panel inside this dialog; SetUru(null) falls back to it.
        /// </summary>
        GameObject own_uru;

        /// <summary>
        /// Starts as this dialog's own node, but PrayerUru, PrayerEvolution and SetSacrificeDialog
        /// replace it with the node of the sub-dialog they open. PrayerAppear and PresettingDialog
        /// work on whatever it holds at the time of the call.
        /// </summary>
        GameObject fukidashi;

        /// <summary>
        /// Bit flags kept by PrayerAppear: 0x02 or 0x03 are set when a fade starts, and the finish
        /// handler XORs with 0x03 to decide between playing a voice and hiding the character.
        /// </summary>
        int character_state;
        /// <summary>
        /// The last param given to SetPrayerCharacter, compared by reference in PrayerAppear.
        /// </summary>
        GameData.PrayerParam now_charcer;

        /// <summary>
        /// Set only by Show; every sub-dialog, message dialog and result dialog opened here is
        /// shown under it.
        /// </summary>
        Prirerex.DialogParent _dialogParent;

        /// <summary>
        /// ヘルプダイアログ
        /// </summary>
        private NewHelpDialog helpDialog;

        //------------------------------------------------------------------------------
        // 初期化
        //------------------------------------------------------------------------------
        private void Awake()
        {
            // Awake runs inside create() when the component is added to the already active prefab,
            // so the title buttons are wired before any caller uses the dialog.
            Initialize();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void Initialize()
        {
            //ダイアログ
            dialog = Prirerex.Util.Find(gameObject, "dialog");
            // Kept hidden until coWait has filled in fresh data, so no prefab placeholders are
            // seen.
            dialog.SetActive(false);


            var title = Prirerex.Util.Find(gameObject, "dialog/title");
            var home = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_home");
            var ret = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_return");

            // Both title buttons get the same press scaling, but different sound effects: CLICK
            // for home and CANCEL for return.
            GeneUtil.SetButtonScale(home);
            GeneUtil.SetButtonScale(ret);

            GeneUtil.SetButtonSe(home, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(ret, GeneSound.SE.CANCEL, false);

            // Home runs the caller's callback first, then fades to HomeTask through the FadeTask
            // taken from the task root; this dialog does not close itself on this path.
            GeneUtil._EventDelegate.Set(home.onClick, () =>
            {
                if (onHome != null)
                {
                    onHome();
                }
                Prirerex.TaskRootNode root = Root.Get().taskRootNode;
                FadeTask fade = root.GetChild<FadeTask>(true);
                HomeTask to = root.GetChild<HomeTask>(true);
                fade.SetCurrentTo(to, null);
            });

            // Return runs the caller's callback, then calls OnDestroy directly so voices stop and
            // voice assets are cleared right away, then Close hides and destroys the dialog.
            GeneUtil._EventDelegate.Set(ret.onClick, () =>
            {
                if (onReturn != null)
                {
                    onReturn();
                }
                OnDestroy();
                Close();
            });


            //しゃべる君
            fukidashi = Prirerex.Util.Find(dialog, "fukidashi");
            own_uru = Prirerex.Util.Find(dialog, "own_uru");
        }


        //------------------------------------------------------------------------------
        // パラメータ設定前段階
        //------------------------------------------------------------------------------
        public void SetParam(GameData.PrayerParam param, System.Action end = null)
        {
            // _param must be stored before the coroutine starts, because coWait reads
            // user_prayers_id from it for the request.
            _param = param;
            StartCoroutine(coWait(end));

        }

        /// <summary>
        /// Requests this prayer's info, waits frame by frame for the reply, and replaces _param
        /// with the record returned by UpdatePrayerPamam. It then rebuilds the panel, shows the
        /// dialog, and only then runs end, so a callback reads the refreshed _param.
        /// OnReleaseEpisode reuses it with no callback.
        /// </summary>
        private IEnumerator coWait(System.Action end = null)
        {
            //待機
            bool wait = true;
            WebAPI api = new WebAPI();
            api.PrayerInfo(_param.param.user_prayers_id);
         
            // The callback is the only place that clears wait; it also swaps _param for the
            // updated record, which InitPrayer then reads.
            api.RequestAllEnd(() =>
            {
                _param = GameData.UpdatePrayerPamam(_param.param.user_prayers_id, WebAPI._PrayerInfoData);
                wait = false;
            });

            // Yields one frame per pass; nothing below runs until the request's completion
            // callback has run.
            while (wait)
            {
                yield return 0;
            }

            // The panel is rebuilt while still inactive, and SetActive(true) comes after it, so
            // the first visible frame already shows the new data.
            InitPrayer();

            dialog.SetActive(true);
            if (end != null)
            {
                end();
            }

        }

        //------------------------------------------------------------------------------
        // 祈霊情報のセット
        //------------------------------------------------------------------------------
        private void InitPrayer()
        {
            // Rebuilds the whole panel from _param and runs again after every refresh. Each run
            // looks up the objects again and sets the button handlers again. At the end it hands
            // over to InitMenuButton.
            UISprite bg = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, "UIMainObject/charbg", true);
            UITexture prayer = Prirerex.Util.FindAndGetComponent<UITexture>(dialog, "prayer/char", true);
            GameObject param = Prirerex.Util.Find(dialog, "param");
            // The background sprite name is the base name plus the group number; for example,
            // prayer_group 2 gives "prayer_detail_bg2". The nation caption below uses the same
            // suffix.
            bg.spriteName = "prayer_detail_bg" + _param.master.prayer_group;
            GeneAsset.GetPrayerImage(prayer, _param);

            //遺伝子
            var uru = Prirerex.Util.Find(dialog, "gene/uru");
            var uru1_1 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru1-1", true);
            var uru1_2 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru1-2", true);
            var uru2_1 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru2-1", true);
            var uru2_2 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru2-2", true);
            var uru3_1 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru3-1", true);
            var uru3_2 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru3-2", true);
            var uru_nation = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "caption_nation", true);

            // Two slot genes, two mutation genes and two group genes, each shown through SetGene.
            var pray_param = _param.param;
            int s1 = pray_param.prayer_slot1;
            int s2 = pray_param.prayer_slot2;
            int m1 = pray_param.prayer_mutation1;
            int m2 = pray_param.prayer_mutation2;
            int g1 = pray_param.prayer_groupgene1;
            int g2 = pray_param.prayer_groupgene2;
            // With an empty life_seed string, all six slots go through the plain SetGene path with
            // 0, which hides every gene sprite. Otherwise the two slot genes use the
            // always-visible variant and the other four hide when they are 0 or less.
            if (pray_param.life_seed.Length == 0)
            {
                SetGene(uru1_1, 0);
                SetGene(uru1_2, 0);
                SetGene(uru2_1, 0);
                SetGene(uru2_2, 0);
                SetGene(uru3_1, 0);
                SetGene(uru3_2, 0);
            }
            else
            {
                SetGene(uru1_1, s1, true);
                SetGene(uru1_2, s2, true);
                SetGene(uru2_1, m1);
                SetGene(uru2_2, m2);
                SetGene(uru3_1, g1);
                SetGene(uru3_2, g2);
            }
            uru_nation.spriteName = "genecaption_nation" + _param.master.prayer_group;


            int master_id = pray_param.master_prayer_id;
            int evo_level = pray_param.prayer_evolution_level;

            // ボイス
            var lblC = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject,
                "PrayerCatchCopy/LabelCatchCopy", true);
            // Cleared before the asynchronous load, so the previous prayer's catch copy is not
            // shown while the new one loads.
            lblC.text = string.Empty;

            // The text path uses five-digit zero padding; for example, master_id 123 at evolution
            // 1 reads "/Archive/Prayer/00123_1/Voice/00123_1_5010".
            GeneAsset.GetSound(master_id, evo_level, asset =>
            {
                string t = string.Format("/Archive/Prayer/{0:D05}_{1}/Voice/", master_id, evo_level);
                string path = t + string.Format("{0:D05}_{1}_5010", master_id, evo_level);
                string text = asset.GetString(path);
                lblC.text = text;
            }, GeneAsset.HolderType.PRAYER_SOUND);

            // お気に入りボタンを取得
            var fav = Prirerex.Util.Find(param, "favorite");
            var favOn = Prirerex.Util.FindAndGetComponent<UIButton>(fav, "btn_favorite_on", true);
            var favOff = Prirerex.Util.FindAndGetComponent<UIButton>(fav, "btn_favorite_off", true);

            GeneUtil.SetButtonScale(favOff);
            GeneUtil.SetButtonSe(favOff, GeneSound.SE.CLICK, false);

            // Only the off button gets a click handler, and the on button's collider is disabled,
            // so a favorite can be moved to another prayer but not cleared from here.
            GeneUtil._EventDelegate.Set(favOff.onClick, () =>
            {
                OnFavorite();
            });
            favOn.collider.enabled = false;

            // お気に入りボタンの表示を設定
            string firstPrayerID = GameData.GetFirstPrayerID();
            // The favorite state comes from comparing user_prayers_id with GameData's first prayer
            // ID, not from the is_favorite field; exactly one of the two buttons is active.
            favOn.gameObject.SetActive(pray_param.user_prayers_id == firstPrayerID);
            favOff.gameObject.SetActive(pray_param.user_prayers_id != firstPrayerID);


            // プレシャス図鑑ボタンのイベントを設定
            var titleParam = Prirerex.Util.Find(dialog.gameObject, "title");

            // The collection button lives in the title bar, but its handler is set here because it
            // needs _param.
            var coll = Prirerex.Util.FindAndGetComponent<UIButton>(titleParam, "btn_collection", true);

            GeneUtil.SetButtonScale(coll);
            GeneUtil.SetButtonSe(coll, GeneSound.SE.CLICK, false);

            GeneUtil._EventDelegate.Set(coll.onClick, () =>
            {
                OnCollection();
            });
            //名前
            var name = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "label_name", true);
            var level = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "label_level", true);
            name.text = string.Format("{0}", _param.master.prayer_name);
            level.text = string.Format("{0}", _param.param.prayer_level);
            //アイコン
            GameObject icon_base = Prirerex.Util.Find(dialog, "char_base");
            // Any icon left from an earlier run is destroyed before a new one is created under the
            // same name, so repeated refreshes do not stack icons.
            GameObject icon = Prirerex.Util.Find(icon_base, "char_icon", false);
            if (icon != null)
            {
                GameObject.Destroy(icon);
            }
            // The new icon is parented to char_base with zero position and unit scale, so it sits
            // exactly on the base.
            PrayerIcon pi = PrayerIcon.create();
            pi.transform.parent = icon_base.transform;
            pi.transform.localPosition = Vector3.zero;
            pi.transform.localScale = Vector3.one;
            pi.name = "char_icon";
            pi.SetPrayerParam(_param);


            //ウルの種類
            var ss1 = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, "type/uru", true);
            var tt1 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "type/label_uruname", true);
            // The type icon and its name come from the master record's groupgene1; for example, 3
            // gives "icon_uru_03".
            ss1.spriteName = "icon_uru_0" + _param.master.prayer_groupgene1;
            tt1.text = GameData.getUruName(_param.master.prayer_groupgene1);

            //限界レベルの設定
            UILabel limitlv_num = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "limitlv/label_num");
            UILabel limitlv_max = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "limitlv/label_lvmax");

            GameData.Setting setting = GameData.GetSetting();
            // prayerlv holds the rarity's evolution level thresholds, which are used further down
            // for next_level.
            GameData.Setting.PrayerLevel prayerlv = setting.GetPrayerLevel(_param.master.prayer_rarity);
            int lv = _param.param.prayer_level_max;
            // The number shown is prayer_level_max, but which of the two labels is visible depends
            // on the current prayer_level.
            limitlv_num.text = string.Format("{0}", lv);

            // Below level 100 the number shows; at exactly 100 only the max label shows.
            limitlv_num.gameObject.SetActive(_param.param.prayer_level < 100);
            limitlv_max.gameObject.SetActive(_param.param.prayer_level == 100);

            //パラメータの設定
            UILabel prm1 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "atk/label_num", true);
            UILabel prm2 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "def/label_num", true);
            UILabel prm3 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam1", true);
            UILabel prm4 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam2", true);
            UILabel prm5 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam3", true);
            UILabel prm6 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam4", true);
            UILabel prm7 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam5", true);
            UILabel prm8 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "subparam/label_sparam6", true);
            // Attack and defense are shown as base plus skill bonus; the six sub-parameters show
            // the skill values alone.
            prm1.text = string.Format("{0}", _param.param.prayer_attack + _param.param.skill_attack);
            prm2.text = string.Format("{0}", _param.param.prayer_defense + _param.param.skill_defense);
            prm3.text = string.Format("{0}", _param.param.skill_run);
            prm4.text = string.Format("{0}", _param.param.skill_jump);
            prm5.text = string.Format("{0}", _param.param.skill_swim);
            prm6.text = string.Format("{0}", _param.param.skill_crash);
            prm7.text = string.Format("{0}", _param.param.skill_climb);
            prm8.text = string.Format("{0}", _param.param.skill_critical);

            //生命の種
            int now_evo = _param.param.prayer_evolution_level;
            // A seed row exists only after the first evolution. Slots up to life_seed_max are
            // shown, slots under the string length are lit, and a lit slot holding '1' also shows
            // its effect. For example, life_seed "10" with max 3 gives slot 1 lit with the effect,
            // slot 2 lit without it, slot 3 unlit, and slots 4 and 5 hidden.
            if (now_evo > 0)
            {
                int now_seed = _param.param.life_seed.Length;
                int max_seed = _param.param.life_seed_max;

                for (int i = 0; i < 5; i++)
                {
                    UISprite seed = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, string.Format("seed/seed{0:D02}", i + 1), true);
                    GameObject seed_ef = Prirerex.Util.Find(seed.gameObject, "effect", true);
                    seed.gameObject.SetActive(i < max_seed);
                    seed.spriteName = (i < now_seed) ? "chigiri_heart_on2" : "chigiri_heart_off2";
                    seed_ef.gameObject.SetActive(i < now_seed && _param.param.life_seed[i] == '1');
                }
            }
            else
            {
                // Before evolution all five seed slots are hidden; the message below explains why.
                for (int i = 0; i < 5; i++)
                {
                    UISprite seed = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, string.Format("seed/seed{0:D02}", i + 1), true);
                    seed.gameObject.SetActive(false);
                }
            }

            UILabel noseed = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "seed/label_noseed");
            GameObject chigiri = Prirerex.Util.Find(dialog, "seed/base");

            noseed.gameObject.SetActive(now_evo == 0);
            // The message says either that seeds unlock on evolution or, when the master's
            // evolution maximum is 0, that this prayer does not evolve.
            noseed.text = _param.master.prayer_evolution_level_max > 0 ? "進化すると解放されます" : string.Format("{0}は進化しません", _param.master.prayer_name);
            chigiri.SetActive(now_evo > 0);

            //プロテクトの設定
            GameObject pro_btn = Prirerex.Util.Find(dialog, "protect/on", true);
            GameObject pro_btn_icon = Prirerex.Util.Find(dialog, "protect/off", true);
            // The button component and collider are added only if they are missing, so repeated
            // refreshes reuse them.
            UIButton ub1 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(pro_btn, "icon");
            UIButton ub2 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(pro_btn_icon, "icon");
            GeneUtil.AddCollider(ub1.gameObject, true);
            GeneUtil.AddCollider(ub2.gameObject, true);
            GeneUtil.SetButtonScale(ub1);
            GeneUtil.SetButtonScale(ub2);
            GeneUtil.SetButtonSe(ub1, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(ub2, GeneSound.SE.CLICK, false);
            GeneUtil._EventDelegate.Set(ub1.onClick, () =>
            {
                Protect(false);
            });

            GeneUtil._EventDelegate.Set(ub2.onClick, () =>
            {
                Protect(true);
            });

            pro_btn.SetActive(_param.param.is_lock > 0);
            pro_btn_icon.SetActive(_param.param.is_lock == 0);

            //アクティブスキル
            GameObject act_param = Prirerex.Util.Find(dialog, "skill/active", true);
            UILabel name_txt = Prirerex.Util.FindAndGetComponent<UILabel>(act_param, "label_name");
            UILabel detail_txt = Prirerex.Util.FindAndGetComponent<UILabel>(act_param, "label_detail");

            name_txt.text = _param.master.skill_name;
            detail_txt.text = _param.master.skill_explanation;

            act_param.SetActive(true);

            // 進化
            GameObject evolution = Prirerex.Util.Find(dialog, "evolution");
            UILabel evolution_text1 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "evolution/label_1");
            UILabel evolution_text2 = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "evolution/label_2");
            GameObject evolution_pup_object1 = Prirerex.Util.Find(dialog, "evolution/achievement1");
            GameObject evolution_pup_object2 = Prirerex.Util.Find(dialog, "evolution/achievement2");
            int level_now = _param.param.prayer_evolution_level;
            // The next evolution threshold is the rarity's first level before any evolution and
            // its second level after. For example, with thresholds 40 and 70, an evolved prayer at
            // level 65 gets "Lv.70" and no check mark.
            int next_level = level_now == 0 ? prayerlv.evolutioin_level_1 : prayerlv.evolutioin_level_2;
            evolution_text1.text = string.Format("Lv.{0}になる", next_level);
            evolution_text2.text = string.Format("進化エピソードを解放する");
            // The episode line is white while evolution_episode_status is 0 or 1, and gray from 2
            // upward; only status 1 shows its check mark.
            evolution_text2.color = _param.param.evolution_episode_status < 2 ? Color.white : Color.gray;
            evolution_text2.gameObject.SetActive(true);
            bool is_enough = (_param.param.prayer_level >= next_level);
            bool is_release_evolution_episode = _param.param.evolution_episode_status == 1;

            evolution_pup_object1.SetActive(is_enough);
            evolution_pup_object2.SetActive(is_release_evolution_episode);

            // The whole evolution block hides when the threshold is 0 or the prayer has reached
            // the master's maximum evolution level.
            evolution.SetActive(next_level > 0 && level_now < _param.master.prayer_evolution_level_max);
            // Must run after the fields above are read, since the button states read the same
            // _param.
            InitMenuButton();
        }

        /// <summary>
        /// メニューのボタンを初期化
        /// </summary>
        private void InitMenuButton()
        {
            //メニューボタンの表示初期化
            GameObject menu = Prirerex.Util.Find(gameObject, "prayermenu");
            // Each of the six menu buttons is routed to a thin wrapper that passes the current
            // _param to the matching action.
            UIButton bt1 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_sacrifice");
            UIButton bt2 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_uru");
            UIButton bt3 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_seed");
            UIButton bt4 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_fatiguerecovery");
            UIButton bt5 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_evolution");
            UIButton bt6 = Prirerex.Util.FindAndGetComponent<UIButton>(menu, "btn_limitbreak");

            GeneUtil.SetButtonScale(bt1);
            GeneUtil.SetButtonScale(bt2);
            GeneUtil.SetButtonScale(bt3);
            GeneUtil.SetButtonScale(bt4);
            GeneUtil.SetButtonScale(bt5);
            GeneUtil.SetButtonScale(bt6);

            GeneUtil.SetButtonSe(bt1, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(bt2, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(bt3, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(bt4, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(bt5, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(bt6, GeneSound.SE.CLICK, false);

            // 捧げる
            GeneUtil._EventDelegate.Set(bt1.onClick, () =>
            {
                OnSacrifice();
            });

            GeneUtil._EventDelegate.Set(bt2.onClick, () =>
            {
                OnPrayerUru();
            });

            // 種回復
            GeneUtil._EventDelegate.Set(bt3.onClick, () =>
            {
                OnSeedRecover();
            });

            // 疲れ回復
            GeneUtil._EventDelegate.Set(bt4.onClick, () =>
            {
                OnFatigueRecovery();
            });

            // 進化
            GeneUtil._EventDelegate.Set(bt5.onClick, () =>
            {
                OnEvolution();
            });
            // 限界突破
            GeneUtil._EventDelegate.Set(bt6.onClick, () =>
            {
                OnLimitBreak();
            });

            // ボタンのアクティブ状態の設定
            int now_seed = _param.param.life_seed.Length;
            int max_seed = _param.param.life_seed_max;
            // Seed recovery needs an evolved prayer with fewer seeds than its maximum; for
            // example, "1" with max 3 enables it, and "111" with max 3 does not.
            bt3.isEnabled = now_seed < max_seed && _param.param.prayer_evolution_level > 0;	// 種回復
            // Fatigue recovery needs a tiredness level of 2 or more.
            bt4.isEnabled = _param.param.prayer_tiredness_level > 1;	// 疲れ回復
            // The evolution effect follows the button's enabled state, so the glow shows only when
            // upto_evolution is positive.
            bt5.isEnabled = _param.param.upto_evolution > 0;	// 進化
            GameObject bt5_ef = Prirerex.Util.Find(bt5.gameObject, "effect", true);
            bt5_ef.SetActive(bt5.isEnabled);
            // Sacrifice is blocked for both the favorite and a locked prayer.
            bt1.isEnabled = _param.param.is_favorite == 0 && _param.param.is_lock == 0;
            // Feeding is allowed only while the level is below the current cap.
            bt2.isEnabled = _param.param.prayer_level < _param.param.prayer_level_max;	// 祈霊ウル

            // Limit break needs a cap below 100 and at least one ticket6 in the user's data.
            bt6.isEnabled = _param.param.prayer_level_max < 100 && UserData.userData.data.user_ticket6 > 0;   // 限界突破
        }

        //------------------------------------------------------------------------------
        // 返霊
        //------------------------------------------------------------------------------
        private void OnSacrifice()
        {
            // Each of these wrappers passes the current _param, so an action always works on the
            // latest record loaded by coWait.
            SetSacrificeDialog(_param);
        }

        //------------------------------------------------------------------------------
        // 祈霊ウル
        //------------------------------------------------------------------------------
        private void OnPrayerUru()
        {
            PrayerUru(_param);
        }

        //------------------------------------------------------------------------------
        // 種回復
        //------------------------------------------------------------------------------
        private void OnSeedRecover()
        {
            SetSeedDialog(_param);
        }


        //------------------------------------------------------------------------------
        // 疲れ回復
        //------------------------------------------------------------------------------
        private void OnFatigueRecovery()
        {
            SetFatigueRecoveryDialog(_param);
        }

        //------------------------------------------------------------------------------
        // 進化
        //------------------------------------------------------------------------------
        private void OnEvolution()
        {
            PrayerEvolution(_param);
        }

        //------------------------------------------------------------------------------
        // 限界突破
        //------------------------------------------------------------------------------
        private void OnLimitBreak()
        {
            SetLimitBreakDialog(_param);
        }

        //------------------------------------------------------------------------------
        // お気に入り
        //------------------------------------------------------------------------------
        private void OnFavorite()
        {
            // 以前のお気に入り祈霊
            GameData.PrayerParam prev = GameData.GetFirstPrayerParam();

            WebAPI api = new WebAPI();
            api.ExecutePrayerFavorite(_param.param.user_prayers_id);
            api.RequestAllEnd(() =>
            {
                // Registers the new first prayer and starts loading its voice, with an empty
                // completion callback.
                GameData.SetFirstPrayer(_param);
                GeneAsset.FirstPrayerVoiceLoad(() =>
                { });
                if (prev != null)
                {
                    prev.param.is_favorite = 0;
                }
                _param.param.is_favorite = 1;

                // The buttons are switched at once, and InitPrayer then recomputes the same state
                // from GetFirstPrayerID.
                UIButton favOn = Prirerex.Util.FindAndGetComponent<UIButton>(dialog, "favorite/btn_favorite_on", true);
                UIButton favOff = Prirerex.Util.FindAndGetComponent<UIButton>(dialog, "favorite/btn_favorite_off", true);

                favOn.gameObject.SetActive(true);
                favOff.gameObject.SetActive(false);

                InitPrayer();
                // onUpdata fires for the old favorite first, then for this one, so listeners can
                // refresh both entries.
                if (onUpdata != null)
                {
                    if (prev != null)
                    {
                        onUpdata(prev);
                    }
                    onUpdata(_param);
                }
            });
        }
        //------------------------------------------------------------------------------
        // プレシャス図鑑
        //------------------------------------------------------------------------------
        private void OnCollection()
        {
            // Builds one entry per evolution stage from 0 up to the collection's evolution_level
            // inclusive; a level of 2 gives three entries.
            var coll = PrayerCollection.GetCollectionItem(_param);

            var list = new List<PRPrayerInfo>();
            for (int e = 0; e <= coll.evolution_level; ++e)
            {
                var param = new PRPrayerInfo(_param.master, e);
                list.Add(param);
            }

            // The episode handler is subscribed only when the controller is created, so opening
            // the collection again does not add more handlers.
            if (prayerDetailController == null)
            {
                prayerDetailController = new PrayerDetailController();
                prayerDetailController.onReleaseEpisode += OnReleaseEpisode;
            }

            // Cleared before each Start, so earlier content does not carry over.
            prayerDetailController.Clear();
            prayerDetailController.Start(list.ToArray(),
                _param.param.prayer_evolution_level, Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true).dialogParent,
                Prirerex.Util.FindRoot(this.gameObject), () =>
                {
                });
        }

        private void OnReleaseEpisode(WebAPIData.EpisodeList episode)
        {
            // Releasing an episode changes server data, so the whole panel is reloaded through
            // coWait, with no callback.
            StartCoroutine(coWait());
        }
        //------------------------------------------------------------------------------
        // 遺伝子
        //------------------------------------------------------------------------------
        private void SetGene(UISprite spr, int uru, bool kaisyo = false)
        {
            // The kaisyo variant is always shown and uses the last digit; values above 10 add the
            // effect. For example, 13 gives "icon_gene_05_3" with the effect, and 10 gives
            // "icon_gene_05_0" without it.
            if (kaisyo)
            {
                spr.spriteName = "icon_gene_05_" + uru % 10;
                GameObject ef = Prirerex.Util.Find(spr.gameObject, "effect", true);
                ef.SetActive(uru > 10);
                spr.gameObject.SetActive(true);

            }
            else
            {
                // Plain genes are hidden at 0 or below; for example, 12 shows "icon_gene_02" with
                // the effect.
                if (uru > 0)
                {
                    spr.spriteName = "icon_gene_0" + uru % 10;
                    GameObject ef = Prirerex.Util.Find(spr.gameObject, "effect", true);
                    ef.SetActive(uru > 10);

                }
                spr.gameObject.SetActive(uru > 0);
            }
        }


        //------------------------------------------------------------------------------
        // プロテクト
        //------------------------------------------------------------------------------
        private void Protect(bool flag)
        {
            WebAPI api = new WebAPI();
            // true is sent as 1; the reply's is_lock is then used rather than the value that was
            // sent.
            api.ExecutePrayerLock(_param.param.user_prayers_id, (flag == true) ? 1 : 0);
            api.RequestAllEnd(() =>
            {
                _param.param.is_lock = WebAPI._ExecutePrayerLockData.is_lock;
                // Rebuilds the panel so the protect icons and the sacrifice button follow the new
                // lock state.
                InitPrayer();
                if (onUpdata != null)
                {
                    onUpdata(_param);
                }

            });
        }



        //ウルの個数表示
        public void SetUru(GameObject uru = null)
        {
            // A null argument means this dialog's own counter panel; sub-dialogs pass their own.
            if (uru == null)
            {
                uru = own_uru;
            }
            UILabel l1 = Prirerex.Util.FindAndGetComponent<UILabel>(uru, "uru01/label_job", true);
            UILabel l2 = Prirerex.Util.FindAndGetComponent<UILabel>(uru, "uru02/label_job", true);
            UILabel l3 = Prirerex.Util.FindAndGetComponent<UILabel>(uru, "uru03/label_job", true);
            UILabel l4 = Prirerex.Util.FindAndGetComponent<UILabel>(uru, "uru04/label_job", true);

            UserData userdata = UserData.userData;

            // The four counts are read from UserData as it stands, so callers update UserData
            // before calling this.
            l1.text = string.Format("{0}", userdata.data.user_uru1);
            l2.text = string.Format("{0}", userdata.data.user_uru2);
            l3.text = string.Format("{0}", userdata.data.user_uru3);
            l4.text = string.Format("{0}", userdata.data.user_uru4);
        }

        //------------------------------------------------------------------------------
        // 祈霊ウル
        //------------------------------------------------------------------------------
        public void PrayerUru(GameData.PrayerParam prayer)
        {
            // This local own_uru belongs to the feeding dialog and hides the field of the same
            // name; the fukidashi field, however, is reassigned to the sub-dialog's node for
            // PrayerAppear.
            var dialog = PrayerUruinjectionDialog.create();
            var own_uru = Prirerex.Util.Find(dialog.gameObject, "own_uru", true);
            fukidashi = Prirerex.Util.Find(dialog.gameObject, "fukidashi", true);
            dialog.SetParam(prayer);
            // After each feed, the panel reloads and onUpdata receives the refreshed _param inside
            // SetParam's callback; the counts are redrawn right away from UserData.
            dialog.onUpdate = (p) =>
            {
                SetParam(prayer, () =>
                {
                    if (onUpdata != null)
                    {
                        onUpdata(_param);
                    }
                });
                SetUru(own_uru);
            };

            own_uru.SetActive(true);
            SetUru(own_uru);
            // The character slides in before the sub-dialog is shown, and voices are stopped after
            // Show.
            PrayerAppear(prayer, true);
            PresettingDialog(true, true);
            // On close, the counts are hidden and PresettingDialog(false, …) fades the character
            // out.
            dialog.onEnd = () =>
            {
                own_uru.SetActive(false);
                PresettingDialog(false, true);
            };
            dialog.Show(_dialogParent, fukidashi, own_uru);
            Prirerex.SoundUtil.StopVoiceAll();
        }

        //------------------------------------------------------------------------------
        // 進化
        //------------------------------------------------------------------------------

        public void PrayerEvolution(GameData.PrayerParam prayer)
        {
            var dialog = PrayerEvolutionDialog.create();
            fukidashi = Prirerex.Util.Find(dialog.gameObject, "fukidashi", true);
            dialog.SetParam(prayer);
            PrayerAppear(prayer, true);
            PresettingDialog(true, false);
            // Closing with true starts the server evolution; any other close only fades the
            // character out.
            dialog.onEnd = (flag) =>
            {
                PresettingDialog(false, false);
                if (flag == true)
                {
                    Evolution(prayer);
                }
            };
            dialog.Show(_dialogParent, fukidashi);
            Prirerex.SoundUtil.StopVoiceAll();
        }

        public void Evolution(GameData.PrayerParam prayer)
        {
            // Both requests are queued, and the RequestAllEnd callback runs once after them, with
            // the prayer rebound to the updated record and the collection entry refreshed.
            WebAPI api = new WebAPI();
            api.ExecutePrayerEvolution(prayer.param.user_prayers_id);
            api.PrayerInfo(prayer.param.user_prayers_id);
            api.RequestAllEnd(() =>
            {
                prayer = GameData.UpdatePrayerPamam(prayer.param.user_prayers_id, WebAPI._PrayerInfoData);
                PrayerCollection.UpdateCollectionItem(prayer);

                var dialog = EvolutionPrayerDialog.create();
                dialog.setParam(prayer);
                // onUpdata runs before SetParam, so it receives _param as it was before this
                // reload; the message about new episodes depends on the evolution response's
                // release_episode_num.
                dialog.onReturn = () =>
                {
                    if (onUpdata != null)
                    {
                        onUpdata(_param);
                    }
                    SetParam(prayer);

                    if (WebAPI._ExecutePrayerEvolutionData.release_episode_num > 0)
                    {
                        MessageDialog md = MessageDialog.MakeDialog();
                        md.text = "新しいエピソードが解放されました。";
                        md.buttonStyle = MessageDialog.Style.OK;
                        md.Show(Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true).dialogParent);
                    }
                };

                dialog.Show(_dialogParent);
            });
        }

        //------------------------------------------------------------------------------
        // 祈霊：疲れ回復
        //------------------------------------------------------------------------------
        public void SetFatigueRecoveryDialog(GameData.PrayerParam prayer)
        {
            // The item dialog is shown at once, and the request is sent only when an item is
            // chosen through onUse.
            var itemDialog = ItemUseDialog.create();
            itemDialog.SetType(ItemUseDialog.DialogType.PrayerRecover, false);
            itemDialog.Show(_dialogParent);

            // The ID is captured now, so the onUse callback still targets this prayer.
            string prayer_id = prayer.param.user_prayers_id;
            itemDialog.onUse = (item) =>
            {
                WebAPI api = new WebAPI();
                api.ExecutePrayerCuretiredness(prayer_id, item);
                api.PrayerInfo(prayer_id);
                api.RequestAllEnd(() =>
                {
                    CommonMessageDialog messageDialog = CommonMessageDialog.create();
                    messageDialog.SetType(CommonMessageDialog.TextType.PrayerFatgueRecorvery);
                    messageDialog.Show(_dialogParent);
                    // Tiredness and status fields, plus the user's gold and ticket5, are copied
                    // from the cure response into the prayer and UserData; SetParam then fetches
                    // the record again.
                    WebAPIResponse.ExecutePrayerCuretirednessData res = WebAPI._ExecutePrayerCuretirednessData;
                    prayer.param.status = res.status;
                    prayer.param.prayer_tiredness = res.prayer_tiredness;
                    prayer.param.prayer_tiredness_level = res.prayer_tiredness_level;
                    prayer.param.prayer_tiredness_max = res.prayer_tiredness_max;
                    UserData userdata = UserData.userData;
                    userdata.data.user_dokuro_gold = res.user_dokuro_gold;
                    userdata.data.user_ticket5 = res.user_ticket5;
                    if (onUpdata != null)
                    {
                        onUpdata(_param);
                    }
                    SetParam(prayer);
                });
            };
            Prirerex.SoundUtil.StopVoiceAll();
        }

        //------------------------------------------------------------------------------
        // 祈霊：種回復
        //------------------------------------------------------------------------------
        public void SetSeedDialog(GameData.PrayerParam prayer)
        {
            var itemDialog = ItemUseDialog.create();
            itemDialog.SetType(ItemUseDialog.DialogType.SeedRecover, false);
            itemDialog.Show(_dialogParent);

            itemDialog.onUse = (item) =>
            {
                WebAPI api = new WebAPI();
                api.ExecutePrayerLifeseed(prayer.param.user_prayers_id, item);
                api.PrayerInfo(prayer.param.user_prayers_id);
                api.UserInfo();
                api.RequestAllEnd(() =>
                {
                    CommonMessageDialog messageDialog = CommonMessageDialog.create();
                    messageDialog.SetType(CommonMessageDialog.TextType.PrayerSeedRecorvery);

                    messageDialog.Show(_dialogParent);
                    // The return value of UpdatePrayerPamam is not kept here; the fresh data
                    // reaches the panel through SetParam's own fetch.
                    GameData.UpdatePrayerPamam(prayer.param.user_prayers_id, WebAPI._PrayerInfoData);
                    UserData userdata = UserData.userData;
                    // User data is replaced with the UserInfo reply, so item counts match the
                    // server after the seed item is used.
                    userdata.SetUserData(WebAPI._UserInfoData);
                    if (onUpdata != null)
                    {
                        onUpdata(_param);
                    }
                    SetParam(prayer);
                });
            };
            Prirerex.SoundUtil.StopVoiceAll();
        }

        //------------------------------------------------------------------------------
        // 返霊ダイアログ
        //------------------------------------------------------------------------------
        public void SetSacrificeDialog(GameData.PrayerParam prayer)
        {
            // With status 2, no sacrifice dialog opens; a message is shown, and OK fades to
            // GravidaListTask2 with the current task recorded as its return target.
            if (prayer.param.status == 2)
            {
                CommonMessageDialog messageDialog = CommonMessageDialog.create();
                messageDialog.PrayerPregnancyScrifice();
                messageDialog.Show(_dialogParent);
                messageDialog.onOK = () =>
                {
                    Prirerex.TaskRootNode root = Root.Get().taskRootNode;
                    GravidaListTask2 _to = root.GetChild<GravidaListTask2>(true);
                    GameData.SetReturnTask(_to, root.currentTask);
                    FadeTask fade = root.GetChild<FadeTask>(true);
                    fade.SetCurrentTo(_to, null);
                    return;

                };
                return;
            }

            var dialog = PrayerSacrificeDialog.create();
            var own_uru = Prirerex.Util.Find(dialog.gameObject, "own_uru", true);
            fukidashi = Prirerex.Util.Find(dialog.gameObject, "fukidashi", true);
            dialog.SetParam(prayer);
            // A confirmed sacrifice notifies the caller, fades the character out and hides this
            // dialog's prayer image.
            dialog.onSacrifice = (p) =>
            {
                if (onSacrifice != null)
                {
                    onSacrifice();
                }

                PrayerAppear(prayer, false);
                GameObject obj_prayer = Prirerex.Util.Find(gameObject, "dialog/prayer");
                obj_prayer.SetActive(false);
            };
            dialog.onUpdate = () =>
            {
            };

            PrayerAppear(prayer, true);
            PresettingDialog(true, true);
            // Closing with true means the prayer was sacrificed, so the menu closes itself as
            // well.
            dialog.onEnd = (flag) =>
            {
                PresettingDialog(false, true);
                if (flag == true)
                {
                    Close();
                }
            };
            dialog.Show(_dialogParent, fukidashi, own_uru);
            Prirerex.SoundUtil.StopVoiceAll();
        }

        //------------------------------------------------------------------------------
        // 限界突破ダイアログ
        //------------------------------------------------------------------------------
        public void SetLimitBreakDialog(GameData.PrayerParam prayer)
        {
            // The cap is captured before the request so the result dialog can show the old and new
            // values.
            int prev_prayer_level_max = prayer.param.prayer_level_max;


            var itemDialog = ItemUseDialog.create();
            itemDialog.SetType(ItemUseDialog.DialogType.PrayerLevelMaxUp, false);
            itemDialog.Show(_dialogParent);
            itemDialog.onUse = (item) =>
            {
                WebAPI api = new WebAPI();
                api.ExecutePrayerLevelmaxup(prayer.param.user_prayers_id);
                api.PrayerInfo(prayer.param.user_prayers_id);
                api.UserInfo();
                api.RequestAllEnd(() =>
                {
                    GameData.UpdatePrayerPamam(prayer.param.user_prayers_id, WebAPI._PrayerInfoData);
                    if (onUpdata != null)
                    {
                        onUpdata(_param);
                    }

                    // The panel is reloaded and the owned counts are redrawn once UserData has
                    // been replaced with the UserInfo reply.
                    SetParam(prayer);
                    UserData userdata = UserData.userData;
                    userdata.SetUserData(WebAPI._UserInfoData);
                    SetUru(null);

                    // The result dialog compares the cap captured above with
                    // prayer.param.prayer_level_max read after the update.
                    LimitbreakPrayerDialog dialog = LimitbreakPrayerDialog.create();

                    dialog.setParam(prayer, prev_prayer_level_max, prayer.param.prayer_level_max);
                    dialog.onReturn = () =>
                    {
                    };
                    dialog.Show(_dialogParent);
                });

            };
        }

        private void PresettingDialog(bool pre, bool uru)
        {
            // The speech bubble is forced visible whether a sub-dialog is opening or closing.
            fukidashi.SetActive(true);
            if (pre == true)
            {

            }
            else
            {
                // 完了時
                PrayerAppear(null, false);
            }
        }

        public void SetPrayerCharacter(GameObject obj_prayer, GameData.PrayerParam param)
        {
            // The image is loaded into both the character texture and its shadow texture.
            UITexture tex = Prirerex.Util.FindAndGetComponent<UITexture>(obj_prayer, "test_prayer", true);
            UITexture tex_shadow = Prirerex.Util.FindAndGetComponent<UITexture>(obj_prayer, "test_prayer_shadow", true);

            obj_prayer.SetActive(true);
            GeneAsset.GetPrayerImage(tex, param);
            GeneAsset.GetPrayerImage(tex_shadow, param);
            // The listener is added only if missing, and onClick is replaced on each call.
            UIEventListener el = Prirerex.Util.AddComponentIfNotExist<UIEventListener>(obj_prayer);
            el.onClick = (go) =>
            {
                if (character_state == 1)
                {
                }
            };
            // Recorded so PrayerAppear can tell a fade-out of this same character.
            now_charcer = param;
        }

        public void PrayerAppear(GameData.PrayerParam param, bool in_out, bool fast = true)
        {
            Prirerex.SoundUtil.StopVoiceAll();
            // Works on the character node inside the current fukidashi, so it follows whichever
            // sub-dialog last set the field.
            GameObject obj_prayer = Prirerex.Util.Find(fukidashi, "right_prayer", true);
            TweenAlpha alpha = obj_prayer.GetComponent<TweenAlpha>();
            TweenPosition position = obj_prayer.GetComponent<TweenPosition>();
            // The modal node stays active for the length of the tween and is turned off in the
            // finish handler.
            GameObject modal = Prirerex.Util.Find(dialog, "modal");

            float duration = 0.5f;
            // A fade-in goes from alpha 0 to 1 and slides from 32 units right to the origin; a
            // fade-out reverses both.
            if (in_out)
            {
                alpha.from = 0.0f;
                alpha.to = 1.0f;
                position.from = new Vector3(32.0f, 0.0f);
                position.to = new Vector3(0.0f, 0.0f);
                if (param != null)
                {
                    SetPrayerCharacter(obj_prayer, param);
                }
                // Fade-in sets 0x02, and the finish handler turns it into 0x01; the low bits are
                // non-zero, so the voice branch runs.
                character_state = 0x02;
            }
            else
            {
                alpha.from = 1.0f;
                alpha.to = 0.0f;
                position.from = new Vector3(0.0f, 0.0f);
                position.to = new Vector3(32.0f, 0.0f);
                // Fade-out sets 0x03, or 0x07 when param is the same object as now_charcer. The
                // finish handler leaves 0x00 or 0x04; the low bits are zero either way, so the
                // character is hidden.
                character_state = 0x03;
                if (now_charcer == param)
                {
                    character_state = 0x07;
                }
                if (fast)
                {
                    // A fast fade-out takes 0.25 seconds instead of 0.5; fade-ins always take 0.5.
                    duration = 0.25f;
                }
            }
            alpha.duration = duration;
            position.duration = duration;
            // Both tweens are rewound before being enabled, so each call plays from its from
            // value.
            alpha.ResetToBeginning();
            alpha.enabled = true;
            position.ResetToBeginning();
            position.enabled = true;

            modal.SetActive(true);
            GeneUtil._EventDelegate.Set(alpha.onFinished, () =>
            {
                modal.SetActive(false);
                character_state ^= 0x03;
                if ((character_state & 0x03) == 0)
                {
                    obj_prayer.SetActive(false);
                }
                else
                {
                    int id = param.master.master_prayer_id;
                    int evolution = param.param.prayer_evolution_level;

                    GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
                    GeneAsset.PrayerVoiceLoad(id, evolution, () =>
                    {
                        GeneAsset.PrayerVoicePlay(id, evolution, 1020);
                    });
                }
            });
        }

        //------------------------------------------------------------------------------
        // ダイアログ表示
        //------------------------------------------------------------------------------
        public Prirerex.DialogParent Show(Prirerex.DialogParent dialogParent = null)
        {
            // 親を作る
            if (dialogParent == null)
            {
                // With no parent given, one named DialogParent is found or created under the
                // UIEffectObject of the active "UI Effect" root, with unit scale.
                GameObject root = Prirerex.Util.FindActive("UI Effect", true);
                GameObject obj = Prirerex.Util.Find(root, "UIEffectObject", true);
                GameObject temp = Prirerex.Util.Find(obj, "DialogParent", false);
                if (temp == null)
                {
                    temp = new GameObject("DialogParent");
                    temp.transform.parent = obj.transform;
                    temp.transform.localScale = Vector3.one;
                }
                dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(temp);
            }

            // Stored for every sub-dialog this menu opens later.
            this._dialogParent = dialogParent;

            Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(gameObject).Show(dialogParent);

            // The help dialog exists only outside the tutorial, and Close uses the same check
            // before ending it.
            if (!TutorialManager.IsTutorial())
            {
                helpDialog = NewHelpDialog.create("HelpPrayerDetail");
                helpDialog.SetParamAndShow(_dialogParent);
            }
            return dialogParent;
        }

        public void Close()
        {
            if (!TutorialManager.IsTutorial()) 
            {
                helpDialog.EndDialog();
            }
            // HideAndDestroy is called on the Dialog component that Show or create added.
            gameObject.GetComponent<Prirerex.Dialog>().HideAndDestroy();
        }

        void Start()
        {
        }

        void Update()
        {
        }
        //アニメーションイベント

        private void OnDialogShowAnimationEnd()
        {
            // Runs from the show animation: it loads and plays voice 1030 for the current prayer,
            // then notifies the tutorial manager.
            int id = _param.param.master_prayer_id;
            int evolution_level = _param.param.prayer_evolution_level;

            GeneAsset.PrayerVoiceLoad(id, evolution_level, () =>
            {
                GeneAsset.PrayerVoicePlay(id, evolution_level, 1030);
            });

            TutorialManager.OnEvent("PrayerMenuDialog");

        }


        public void OnStart()
        {

        }

        void OnDestroy()
        {
            // Stops all voices, drops the prayer voice assets and clears the collection
            // controller; the return button also calls it directly.
            Prirerex.SoundUtil.StopVoiceAll();
            GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);

            if (prayerDetailController != null)
            {
                prayerDetailController.Clear();
            }
        }

        //------------------------------------------------------------------------------
        // Createメソッド
        //------------------------------------------------------------------------------
        public static PrayerMenuDialog create()
        {
            //プレハブを生成
            GameObject _dialog = Prirerex.Util.ResourceInstantiate<GameObject>("UI/prayer_menu", true);
            _dialog.SetActive(true);

            //追加
            PrayerMenuDialog pmd = Prirerex.Util.AddComponentIfNotExist<PrayerMenuDialog>(_dialog);
            Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(_dialog);
            return pmd;
        }
    }
}
