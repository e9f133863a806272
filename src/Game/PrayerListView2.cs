/*
 * Fills one entry of a prayer list from a GameData.PrayerParam and updates it when the sort order
 * changes. SetParam must run first: it stores the parameter in _param and sets the icon, heart row
 * and status badges. UpdateParam later reads _param and swaps the heart row for the stat that
 * matches the sort type. An entry whose master_prayer_id is 0 is drawn as an empty slot, and
 * UpdateParam then hides its stat line.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    public class PrayerListView2 : MonoBehaviour
    {
        /// <summary>
        /// Set only by SetParam; UpdateParam dereferences it, so calling UpdateParam before
        /// SetParam would fail.
        /// </summary>
        public GameData.PrayerParam _param;

        public PrayerListStage2 stage;

		// Use this for initialization
		void Start ()
        {
        }

        private void Awake()
        {
        }

        public void SetParam(GameData.PrayerParam param)
        {
            GameObject dispNormal = Util.Find(gameObject, "AttackPartyMemberIcon");
            GameObject loungeNormal = Util.Find(gameObject, "PartyMemberIcon");
            GameObject pregnantNormal = Util.Find(gameObject, "PregnantIcon");

            _param = param;
            // A zero master id is an empty slot: the icon is cleared and every badge and the heart
            // row are hidden.
            if (param.param.master_prayer_id == 0)
            {
                // The "prayerextend" id marks the slot that opens the unlock panel, whose button
                // calls stage.PrayerExtend.
                if (param.param.user_prayers_id == "prayerextend")
                {
                    // 未取得の絆が表示されていた場合、神様拡張でとれるところの情報に
                    GameObject extend = Util.Find(gameObject, "unlock");
                    UIButton button = Util.FindAndAddComponentIfNotExist<UIButton>(extend, "btn_unlock");
                    UILabel label = Util.FindAndGetComponent<UILabel>(extend, "label");

                    GeneUtil._EventDelegate.Set(button.onClick, delegate () {
                        stage.PrayerExtend();
                    });
                    GeneUtil.SetButtonScale(button);
                    GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK);

                    UserData g = UserData.userData;
                    label.text = string.Format("神様Lv.{0}\nで解放", g.data.prayer_max_next_level);
                    // The level requirement text is shown only when prayer_max_next_level is above
                    // 0.
                    label.gameObject.SetActive(g.data.prayer_max_next_level > 0);
                    extend.SetActive(true);
                }

                PrayerIcon icon = Util.FindAndAddComponentIfNotExist<PrayerIcon>(gameObject, "char_icon");
                icon.SetPrayerParam(null);
                icon.GetComponent<BoxCollider>().enabled = false;

                GameObject seed = Util.Find(gameObject, "seed");
                GameObject before = Util.Find(gameObject, "Label_before");
                seed.SetActive(false);
                before.SetActive(false);

                dispNormal.SetActive(false);
                loungeNormal.SetActive(false);
                pregnantNormal.SetActive(false);
            }
            else
            {
                Util.AddComponentIfNotExist<UIButtonScale>(gameObject);
                PrayerIcon icon = Util.FindAndAddComponentIfNotExist<PrayerIcon>(gameObject, "char_icon");
                icon.SetPrayerParam(param);
                icon.GetComponent<BoxCollider>().enabled = false;

                GameObject seed = Util.Find(gameObject, "seed");
                // life_seed is read one character per heart, and a '1' marks that heart as
                // pregnant.
                int seedNum = param.param.life_seed.Length;
                int seedMax = param.param.life_seed_max;
                // There are five heart slots, and those at or beyond life_seed_max are hidden. For
                // example, with life_seed "10" and a max of 3, hearts 1 and 2 are on and only
                // heart 1 shows its effect. Heart 3 is off, and hearts 4 and 5 are hidden.
                for(int i = 0; i < 5; i++)
                {
                    UISprite heart = Util.FindAndGetComponent<UISprite>(seed, "seed/seed0" + (i + 1));
                    GameObject effect = Util.Find(heart.gameObject, "effect");

                    bool pregnant = false;
                    if (i < seedNum)
                    {
                        pregnant = (param.param.life_seed[i] == '1');
                        heart.spriteName = "chigiri_heart_on2";
                    }
                    else if (i < seedMax)
                    {
                        heart.spriteName = "chigiri_heart_off2";
                    }
                    heart.gameObject.SetActive(i < seedMax);
                    effect.gameObject.SetActive(pregnant);
                }

                GameObject before = Util.Find(gameObject, "Label_before");
                seed.SetActive(param.param.prayer_evolution_level > 0);
                before.SetActive(param.param.prayer_evolution_level == 0);

                // Bit 1 means a warrior id is set, and bit 2 means CheckTeamWarrior returned 1.
                // The attack icon needs both bits (3), and the lounge icon needs bit 1 alone. A
                // value of 2 shows neither icon.
                int disp = 0;
                if ((_param.param.user_warriors_id != null) &&
                    (_param.param.user_warriors_id != string.Empty))
                {
                    disp |= 1;
                }
                disp |= (GameData.CheckTeamWarrior(_param.param.user_warriors_id) == 1) ? 2 : 0;
                dispNormal.SetActive(disp == 3);

                loungeNormal.SetActive(disp == 1);

                // The pregnant badge depends only on status 2, not on the life_seed hearts.
                pregnantNormal.SetActive( _param.param.status == 2 );
            }
        }

        /// <summary>
        /// sort_type is cast to SortFilter.P_SORT_TYPE and chooses which stat, if any, replaces the
        /// heart row.
        /// </summary>
        public void UpdateParam(int sort_type)
        {
			GameObject sub = Util.Find(gameObject, "SortParam");
			bool active = true;
			if (_param.param.master_prayer_id != 0) {
				UILabel param = Util.FindAndGetComponent<UILabel> (sub, "label");
				GameObject seed = Util.Find (gameObject, "seed");
				GameObject before = Util.Find (gameObject, "Label_before");

				switch ((SortFilter.P_SORT_TYPE)sort_type) {
				// These sort types show no stat, so active becomes false and the heart row or
				// "before" label comes back according to the evolution level.
				case SortFilter.P_SORT_TYPE.GET:
				case SortFilter.P_SORT_TYPE.LEVEL:
				case SortFilter.P_SORT_TYPE.REARITY:
				case SortFilter.P_SORT_TYPE.SEED:
				case SortFilter.P_SORT_TYPE.NATION:
					active = false;
					break;
				case SortFilter.P_SORT_TYPE.ATK: {
						// The value shown is the sum of the base and skill values, so attack 100
						// with skill 20 shows 120.
						int val = _param.param.prayer_attack + _param.param.skill_attack;
						param.text = string.Format ("攻撃力:{0}", val);
					}
					break;
				case SortFilter.P_SORT_TYPE.DEF: {
						int val = _param.param.prayer_defense + _param.param.skill_defense;
						param.text = string.Format ("防御力:{0}", val);
					}
					break;
				case SortFilter.P_SORT_TYPE.RUN: {
						param.text = string.Format ("走力:{0}", _param.param.skill_run);
					}
					break;
				case SortFilter.P_SORT_TYPE.JUMP: {
						param.text = string.Format ("跳力:{0}", _param.param.skill_jump);
					}
					break;
				case SortFilter.P_SORT_TYPE.SWIM: {
						param.text = string.Format ("泳力:{0}", _param.param.skill_swim);
					}
					break;
				case SortFilter.P_SORT_TYPE.CRASH: {
						param.text = string.Format ("破壊力:{0}", _param.param.skill_crash);
					}
					break;
				case SortFilter.P_SORT_TYPE.CLIMB: {
						param.text = string.Format ("登壁力:{0}", _param.param.skill_climb);
					}
					break;
				case SortFilter.P_SORT_TYPE.CRITICAL:
				{
						param.text = string.Format ("天撃率:{0}", _param.param.skill_critical);
				}
					break;
				}

				// While a stat is shown, both the heart row and the "before" label are hidden.
				if (active) {
					seed.SetActive (false);
					before.SetActive (false);
				} else {
					seed.SetActive(_param.param.prayer_evolution_level > 0);
					before.SetActive(_param.param.prayer_evolution_level == 0);
				}

				GameObject pregnant = Util.Find (gameObject, "PregnantIcon/label");
				// The badge's label is visible only when no stat line is shown.
				pregnant.gameObject.SetActive (!active);
			} else {
				// An empty slot never shows the SortParam line, whatever the sort type.
				active = false;
			}
			sub.SetActive (active);
        }

        // Update is called once per frame
        void Update ()
        {
        }
    }
}
