/*
 * Fills one quest row in the event quest dialog from an EventQuestList entry and routes a tap on
 * its decide button back to the owning LimitedQuestDialog. SetParam stores the owner, the data and
 * the tab index, and must run before the button can be tapped. SetUI sets the labels, mark and
 * rank sprites, the remaining-time text, and the lock, closed and boss-revival states. A running
 * boss-revival timer calls SetUI again when it reaches zero, so the row is re-evaluated against
 * the current time.
 */
using UnityEngine;
using Prirerex;

namespace Game {
    public class LimitedQuestItemView : MonoBehaviour
    {
        UILabel item_name;
        GameObject currentObject;
		int _select_tab_index = 0;
        WebAPIData.EventQuestList _param;
        LimitedQuestDialog stage = null;
        
        // Use this for initialization
        void Start () {
        }
        
        void Awake () {
        }
        
        /// <summary>
        /// A null param returns early and leaves stage unset.
        /// </summary>
        public void SetParam(LimitedQuestDialog parent, WebAPIData.EventQuestList param,int select_tab_index) {
            if ( param == null ) {
                return;
            }
            stage = parent;
            _param = param;
			_select_tab_index = select_tab_index;
        }

        public WebAPIData.EventQuestList GetParam() {
            return _param;
        }
        
        public void SetUI(WebAPIData.EventQuestList param) {
            if ( param == null ) {
                return;
            }
            // 項目数を設定
            Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_areanum" ).text       = param.quest_number;
            Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_title" ).text         = param.quest_name;
            Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_caption" ).text       = param.quest_detail;
            Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_dokurocount" ).text   = param.entry_cost_num.ToString();
            Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_limit" ).text         = param.quest_term;
            
			// ボスのクエスト情報変更
			string spriteName = string.Format("home_worldmap_questmark{0}",param.quest_stage_id);
			if ( param.is_boss == 1 ) {
				spriteName = string.Format("home_worldmap_questmarkboss");
			}
			Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "info/Mark/sprite_mark" ).spriteName = spriteName;
			Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "info/Mark/sprite_mark_mask" ).spriteName = spriteName;

            //------「残り時間」------//
			// 回数が残っているのに、もしも残り時間を過ぎていたら、まだ時間があると誤認してしまうので表示うそになってしまう。しかし、クエスト募集が過ぎていたら
			// わからないのでこちらは別処理で対応する
            System.DateTime sd = GameData.StringToDate(param.quest_term);
            System.TimeSpan sabun = (sd - GameData.GetNow());
            // Whole seconds left until quest_term, rounded up; zero or less means the term has
            // passed, which later gates the closed state.
            int sec = Mathf.CeilToInt((float)sabun.TotalSeconds);
            const int DAY = (24 * 60 * 60);		// 1D
            if (sec > 0)
            {
                // Example: 90061 seconds gives d=1, h=1, m=1, s=1, shown as あと01日; 3700 seconds
                // gives d=0, shown as 01時間01分.
                int s = sec % 60;
                int m = (sec / 60) % 60;
                int h = (sec / (60*60)) % 60;     
                int d = (sec / DAY);

                string strTime = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", d, h, m, s);
                if (d < 1)
                {
                    strTime = string.Format("{0:D2}時間{1:D2}分", h, m);
					Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_limit" ).text         = strTime;
                } else {
                    strTime = string.Format("あと{0:D2}日", d);
					Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_limit" ).text         = strTime;
                }
			}
			else
			{
                // Once the term has passed, the label is cleared.
                string strTime = string.Format("");
				Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_limit" ).text         = strTime;
            }
			// クエスト状態によって表示設定
			if ( param.quest_status == 0 ) {
                // クエスト開放条件を満たしていない
                Prirerex.Util.Find( gameObject, "mask/lock" ).SetActive( true );
                Prirerex.Util.Find( gameObject, "info/Rank/sprite_new" ).SetActive( false );
                Prirerex.Util.Find( gameObject, "info/Rank/sprite_rank" ).SetActive( false );

                UILabel free = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "mask/lock/label_limit" );
                // The release condition text takes priority; when it is empty, the name of the
                // quest that unlocks this one is shown.
                if ( param.release_conditions_text != string.Empty ) {
                    free.text = param.release_conditions_text;
                } else {
					free.text = param.release_event_quest_name;
				}
				// 通常クエストほどは開放条件を表記しないが、説明文は無し
				Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_caption" ).text       = string.Empty;

				UIButton btn3 = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "button/btn_decide" );
				btn3.isEnabled = false;
				// 解放されていないクエストのマークは?
				Prirerex.Util.Find( gameObject, "info/Mark/sprite_mark_mask" ).SetActive( true );
			} else {    
                // クエスト開放条件を満たしている状態
                Prirerex.Util.Find( gameObject, "mask/lock" ).SetActive( false );
                
                // The new badge shows only when the quest has no clear rank and no boss attempts;
                // otherwise the rank sprite for quest_clear_rank is shown.
                if ( param.quest_clear_rank == 0 
					 && param.quest_status > 0 
					 && param.quest_boss_challenge_num == 0
					) {
                    Prirerex.Util.Find( gameObject, "info/Rank/sprite_new" ).SetActive( true );
                    Prirerex.Util.Find( gameObject, "info/Rank/sprite_rank" ).SetActive( false );
                } else {
                    Prirerex.Util.Find( gameObject, "info/Rank/sprite_new" ).SetActive( false );
                    Prirerex.Util.Find( gameObject, "info/Rank/sprite_rank" ).SetActive( true );
					string spriteNameRank = string.Format("home_worldmap_rank{0}",param.quest_clear_rank);
                    Prirerex.Util.FindAndGetComponent<UISprite>( gameObject, "info/Rank/sprite_rank" ).spriteName = spriteNameRank;
                }
                // A limited quest past its term is marked closed and its button disabled;
                // permanent quests stay selectable whatever sec is.
                if ( sec <= 0 && param.quest_deliver_type == 2 ) {
					
					Prirerex.Util.Find( gameObject, "mask/close" ).SetActive( true );
					// 終了しているクエストは説明文が無い
					Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_caption" ).text       = string.Empty;
					
					UIButton btn3 = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "button/btn_decide" );
					btn3.isEnabled = false;
					Prirerex.Util.Find( gameObject, "info/Mark/sprite_mark_mask" ).SetActive( true );			// 終了したクエストは?

				} else {
					Prirerex.Util.Find( gameObject, "info/Mark/sprite_mark_mask" ).SetActive( false );        // クエスト解放済み	home_worldmap_questmark1
                    UIButton btn3 = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "button/btn_decide" );
                    btn3.isEnabled = true;
                    GeneUtil.SetButtonScale( btn3 );
                    GeneUtil.SetButtonSe( btn3, GeneSound.SE.OK );
                    // A tap goes to OnSelectQuest, which forwards to the dialog, and the dialog
                    // then closes.
                    GeneUtil._EventDelegate.Set( btn3.onClick, () => {
                        this.OnSelectQuest();
                    });
                }
			}
			// ボス再挑戦制限がある場合
			if( param.boss_revival_remain > 0 
			 && GameData.StringToDate( param.boss_revival_term ) > GameData.GetNow()) {
                // An active boss revival wait overrides the states above: the row is locked and
                // the lock label becomes a countdown.
                Prirerex.Util.Find( gameObject, "mask/lock" ).SetActive( true );
				Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "info/label_caption" ).text       = string.Empty;

				UIButton btn3 = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "button/btn_decide" );
				btn3.isEnabled = false;
				// 解放されていないクエストのマークは?
				Prirerex.Util.Find( gameObject, "info/Mark/sprite_mark_mask" ).SetActive( true );

                UILabel label_limit = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "mask/lock/label_limit" );
                EndTimer endtimer = Prirerex.Util.AddComponentIfNotExist<EndTimer>(label_limit.gameObject);
                // When the countdown reaches zero, the timer is disabled and SetUI reruns,
                // checking the revival term again against the current time.
                endtimer.SetTerm(param.boss_revival_term, (remainSec) => {
                    if ( remainSec > 0 ) {
                        // Example: 3725 seconds gives count 62, shown as 01:02:05.
                        int count = remainSec / 60;
                        label_limit.text = string.Format("復活まであと\n{0:D02}:{1:D02}:{2:D02}",count/60, count%60, remainSec%60 );
                    } else {
						// タイマー終了
                        endtimer.enabled = false;
						// NGUIの表示更新
						SetUI( param );
                    }
                }, 60);

			}
            return;
        }

        void OnSelectQuest () {
            // Passes the stored quest and tab index up; stage is null if SetParam received null
            // data.
            stage.OnSelectQuest(_param,_select_tab_index );    // クエスト選択 -> ステージ選択
        }
        
        // Update is called once per frame
        void Update () {
        }
        
        void OnDestroy () {
        }
    }
}
