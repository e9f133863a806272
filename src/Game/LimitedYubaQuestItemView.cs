/*
 * Fills one quest row of the event quest dialog and decides whether the row can be chosen. SetUI
 * writes the labels and marks and computes the time left until quest_term. It then picks among the
 * locked, closed, selectable and boss-revival states. SetParam stores the owning dialog, the quest
 * and the tab index, which OnSelectQuest hands back to LimitedYubaQuestDialog when the decide
 * button is pressed. A boss revival countdown runs through an EndTimer and reruns SetUI when it
 * reaches zero.
 */
namespace Game
{
	using Prirerex;
	using System;
	using UnityEngine;

	public class LimitedYubaQuestItemView : MonoBehaviour
	{
		private UILabel item_name;

		private GameObject currentObject;

		private int _select_tab_index;

		private WebAPIData.EventQuestList _param;

		private LimitedYubaQuestDialog stage;

		public LimitedYubaQuestItemView()
		{
		}

		private void Start()
		{
		}

		private void Awake()
		{
		}

		/// <summary>
		/// A null param returns early and leaves all three fields as they were.
		/// </summary>
		public void SetParam(LimitedYubaQuestDialog parent, WebAPIData.EventQuestList param, int select_tab_index)
		{
			if (param == null)
			{
				return;
			}
			this.stage = parent;
			this._param = param;
			this._select_tab_index = select_tab_index;
		}

		public WebAPIData.EventQuestList GetParam()
		{
			return this._param;
		}

		public void SetUI(WebAPIData.EventQuestList param)
		{
			if (param == null)
			{
				return;
			}
			Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_areanum", true).text = param.quest_number;
			Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_title", true).text = param.quest_name;
			Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_caption", true).text = param.quest_detail;
			Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_dokurocount", true).text = param.entry_cost_num.ToString();
			Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_limit", true).text = param.quest_term;
			// Normal quests use a mark sprite numbered by quest_stage_id; quests with is_boss 1
			// use the boss mark instead.
			string spriteName = string.Format("home_worldmap_questmark{0}", param.quest_stage_id);
			if (param.is_boss == 1)
			{
				spriteName = string.Format("home_worldmap_questmarkboss", new object[0]);
			}
			Util.FindAndGetComponent<UISprite>(base.gameObject, "info/Mark/sprite_mark", true).spriteName = spriteName;
			Util.FindAndGetComponent<UISprite>(base.gameObject, "info/Mark/sprite_mark_mask", true).spriteName = spriteName;
			DateTime dateTime = GameData.StringToDate(param.quest_term);
			// Seconds until quest_term, rounded up. Example: 90061 seconds gives 1 day, 1 hour, 1
			// minute and 1 second. A day or more shows only the day count, less than a day shows
			// hours and minutes, and zero or less clears the label.
			int num = Mathf.CeilToInt((float)(dateTime - GameData.GetNow()).TotalSeconds);
			if (num > 0)
			{
				int num2 = num % 60;
				int num3 = num / 60 % 60;
				int num4 = num / 3600 % 60;
				int num5 = num / 86400;
				string text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", num5, num4, num3, num2);
				if (num5 < 1)
				{
					text = string.Format("{0:D2}時間{1:D2}分", num4, num3);
					Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_limit", true).text = text;
				}
				else
				{
					text = string.Format("あと{0:D2}日", num5);
					Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_limit", true).text = text;
				}
			}
			else
			{
				string text2 = string.Format(string.Empty, new object[0]);
				Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_limit", true).text = text2;
			}
			// quest_status 0 takes the locked path. The lock label shows release_conditions_text,
			// or release_event_quest_name when that text is empty, and the decide button is
			// disabled.
			if (param.quest_status == 0)
			{
				Util.Find(base.gameObject, "mask/lock", true).SetActive(true);
				Util.Find(base.gameObject, "info/Rank/sprite_new", true).SetActive(false);
				Util.Find(base.gameObject, "info/Rank/sprite_rank", true).SetActive(false);
				UILabel label = Util.FindAndGetComponent<UILabel>(base.gameObject, "mask/lock/label_limit", true);
				if (param.release_conditions_text != string.Empty)
				{
					label.text = param.release_conditions_text;
				}
				else
				{
					label.text = param.release_event_quest_name;
				}
				Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_caption", true).text = string.Empty;
				UIButton component = Util.FindAndGetComponent<UIButton>(base.gameObject, "button/btn_decide", true);
				component.isEnabled = false;
				Util.Find(base.gameObject, "info/Mark/sprite_mark_mask", true).SetActive(true);
			}
			else
			{
				Util.Find(base.gameObject, "mask/lock", true).SetActive(false);
				// sprite_new shows when there is no clear rank and no boss challenge yet;
				// otherwise the rank sprite is named from quest_clear_rank.
				if (param.quest_clear_rank == 0 && param.quest_status > 0 && param.quest_boss_challenge_num == 0)
				{
					Util.Find(base.gameObject, "info/Rank/sprite_new", true).SetActive(true);
					Util.Find(base.gameObject, "info/Rank/sprite_rank", true).SetActive(false);
				}
				else
				{
					Util.Find(base.gameObject, "info/Rank/sprite_new", true).SetActive(false);
					Util.Find(base.gameObject, "info/Rank/sprite_rank", true).SetActive(true);
					spriteName = string.Format("home_worldmap_rank{0}", param.quest_clear_rank);
					Util.FindAndGetComponent<UISprite>(base.gameObject, "info/Rank/sprite_rank", true).spriteName = spriteName;
				}
				// Expiry closes only quests with deliver type 2; other quests stay selectable
				// after quest_term has passed.
				if (num <= 0 && param.quest_deliver_type == 2)
				{
					Util.Find(base.gameObject, "mask/close", true).SetActive(true);
					Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_caption", true).text = string.Empty;
					UIButton component2 = Util.FindAndGetComponent<UIButton>(base.gameObject, "button/btn_decide", true);
					component2.isEnabled = false;
					Util.Find(base.gameObject, "info/Mark/sprite_mark_mask", true).SetActive(true);
				}
				else
				{
					Util.Find(base.gameObject, "info/Mark/sprite_mark_mask", true).SetActive(false);
					UIButton button = Util.FindAndGetComponent<UIButton>(base.gameObject, "button/btn_decide", true);
					button.isEnabled = true;
					GeneUtil.SetButtonScale(button);
					GeneUtil.SetButtonSe(button, GeneSound.SE.OK, false);
					GeneUtil._EventDelegate.Set(button.onClick, delegate()
					{
						this.OnSelectQuest();
					});
				}
			}
			// Runs after the status paths and overrides them while the boss revival term is still
			// in the future, even for rows enabled above.
			if (param.boss_revival_remain > 0 && GameData.StringToDate(param.boss_revival_term) > GameData.GetNow())
			{
				Util.Find(base.gameObject, "mask/lock", true).SetActive(true);
				Util.FindAndGetComponent<UILabel>(base.gameObject, "info/label_caption", true).text = string.Empty;
				UIButton component3 = Util.FindAndGetComponent<UIButton>(base.gameObject, "button/btn_decide", true);
				component3.isEnabled = false;
				Util.Find(base.gameObject, "info/Mark/sprite_mark_mask", true).SetActive(true);
				UILabel label_limit = Util.FindAndGetComponent<UILabel>(base.gameObject, "mask/lock/label_limit", true);
				EndTimer endtimer = Util.AddComponentIfNotExist<EndTimer>(label_limit.gameObject);
				// The callback shows the remaining seconds as hours:minutes:seconds, so 3725 gives
				// 01:02:05. At zero it disables the timer and reruns SetUI, which skips this block
				// once the term has passed.
				endtimer.SetTerm(param.boss_revival_term, delegate(int sec)
				{
					if (sec > 0)
					{
						int num7 = sec / 60;
						string text3 = string.Format("復活まであと\n{0:D02}:{1:D02}:{2:D02}", num7 / 60, num7 % 60, sec % 60);
						label_limit.text = text3;
					}
					else
					{
						endtimer.enabled = false;
						this.SetUI(param);
					}
				}, 60);
			}
		}

		/// <summary>
		/// Hands the stored quest and tab index back to the owning dialog.
		/// </summary>
		private void OnSelectQuest()
		{
			this.stage.OnSelectQuest(this._param, this._select_tab_index);
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
