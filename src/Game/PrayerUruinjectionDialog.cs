/*
 * Runs a dialog that spends one of four uru balances, chosen by prayer_groupgene1, to raise a
 * prayer's level by a number of steps the player picks. The flow is create, then SetParam, then
 * Show. SetParam fills the panel, works out the cost and the largest affordable step count, and
 * wires the buttons. The injection button locks input through bRendaCheck and calls PrayerUru,
 * which sends the level-up request; the reply writes the new balance and prayer fields back and
 * starts GaugeUp2. GaugeUp2 chains one gauge fill and one LevelUp animation per level through the
 * shared gaugeup_lv counter. The last step calls LevelUpEnd, which rebuilds the panel by running
 * SetParam again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Unity adds Prirerex.Dialog whenever this component is added, so the lookup in Awake finds
	/// it.
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class PrayerUruinjectionDialog : MonoBehaviour
	{
		private Prirerex.Dialog selfDialog;
		/// <summary>
		/// Called with the updated prayer twice per level-up: once when the server reply arrives
		/// and again in LevelUpEnd after all animations finish.
		/// </summary>
		public Action<GameData.PrayerParam> onUpdate;
		public Action onEnd;
		private GameObject gauge1;
		/// <summary>
		/// Activated by PrayerUru when a request starts and deactivated again when SetParam
		/// rebuilds the panel.
		/// </summary>
		private GameObject modal;
		private int next_exp_total;
		private int start_lv;
		/// <summary>
		/// Number of gauge fills still to play. PrayerUru sets it to the chosen step count,
		/// GaugeUp2 lowers it by one per fill, and the skip handler forces it to 1.
		/// </summary>
		private int gaugeup_lv = 1;
		
		private UILabel level_label;
		private UILabel lvup;
		private GameData.PrayerParam _prayer;
		private UIPanel panel1;
		private UIPanel panel2;
		
		/// <summary>
		/// Set by the injection press and cleared only by SetParam. While it is true, injection,
		/// plus and minus clicks are ignored, so one request cannot be sent twice.
		/// </summary>
		private bool bRendaCheck;
		
		/// <summary>
		/// Wires only the close button; every other button is bound in SetParam.
		/// </summary>
		private void Awake ()
		{
			this.selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog> (this.gameObject);
			
			GameObject base_l = Prirerex.Util.Find (this.gameObject, "base_l");
			
			UIButton btn_Close = Prirerex.Util.FindAndGetComponent<UIButton> (base_l, "btn_Close");
			GeneUtil._EventDelegate.Set (btn_Close.onClick, () => {
				this.OnBtnReturn ();
			});
			GeneUtil.SetButtonScale (btn_Close);
			GeneUtil.SetButtonSe (btn_Close, GeneSound.SE.CANCEL);
			
		}
		/// <summary>
		/// Rebuilds all visible state from prayer and rebinds every button. It runs again from
		/// LevelUpEnd, and each run creates fresh lvup_num, cost and lvup_max locals for the
		/// closures below.
		/// </summary>
		public void SetParam (GameData.PrayerParam prayer)
		{
			this._prayer = prayer;
			this.modal = Prirerex.Util.Find (this.gameObject, "modal");
			this.modal.SetActive (false);

			GameObject prayer_uruinjection = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			GameObject prayer_sacrifice = Prirerex.Util.Find (this.gameObject, "prayer_sacrifice");
			GameObject prayer_sacrifice_result = Prirerex.Util.Find (this.gameObject, "prayer_sacrifice_result");
			GameObject prayer_evolution = Prirerex.Util.Find (this.gameObject, "prayer_evolution");
			GameObject prayer_evolution_ok = Prirerex.Util.Find (this.gameObject, "prayer_evolution_ok");

			// Only the uru injection subpanel is shown; its four sibling panels are hidden.
			prayer_uruinjection.SetActive (true);
			prayer_sacrifice.SetActive (false);
			prayer_sacrifice_result.SetActive (false);
			prayer_evolution.SetActive (false);
			prayer_evolution_ok.SetActive (false);
			//info
			GameObject info = Prirerex.Util.Find (prayer_uruinjection, "info");
			UILabel message = Prirerex.Util.FindAndGetComponent<UILabel> (info, "LabelMessage");
			GameObject level = Prirerex.Util.Find (info, "level");
			this.level_label = Prirerex.Util.FindAndGetComponent<UILabel> (level,"lv/Label");
			this.gauge1 = Prirerex.Util.Find(info, "gauge_exp/gauge1");
			this.lvup = Prirerex.Util.FindAndGetComponent<UILabel> (level, "lvup/num_forecasting");

			GameObject uruinjection = Prirerex.Util.Find(info, "uruinjection");
			UILabel useuru = Prirerex.Util.FindAndGetComponent<UILabel> (uruinjection, "useuru");
			UISprite uru = Prirerex.Util.FindAndGetComponent<UISprite> (uruinjection, "uru");
			UILabel shortage = Prirerex.Util.FindAndGetComponent<UILabel> (uruinjection, "Label_urushortage");

			GameObject levelmax = Prirerex.Util.Find(info, "levelmax");
			GameObject levelup = Prirerex.Util.Find (info, "levelup");
			GameObject levelup_levelup = Prirerex.Util.Find (info, "levelup/levelup");
			TweenPosition levelup_tweenpos = Prirerex.Util.FindAndGetComponent<TweenPosition> (levelup, "levelup/levelup");
			TweenAlpha levelup_tweenalpha = Prirerex.Util.FindAndGetComponent<TweenAlpha> (levelup, "levelup/levelup");

			// ボタン
			UIButton btn_injection = Prirerex.Util.FindAndGetComponent<UIButton> (prayer_uruinjection, "btn/btn_injection");
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton> (prayer_uruinjection, "btn/btn_return");
			UIButton btn_ok = Prirerex.Util.FindAndGetComponent<UIButton> (prayer_uruinjection, "btn_ok/btn_ok");
			UIButton btn_plus = Prirerex.Util.FindAndGetComponent<UIButton> (prayer_uruinjection, "btn/btn_plus");
			UIButton btn_minus = Prirerex.Util.FindAndGetComponent<UIButton> (prayer_uruinjection, "btn/btn_minus");
			UILabel lvup_text = Prirerex.Util.FindAndGetComponent<UILabel> (btn_injection.gameObject, "lvup_num");

			// Shared by the injection and plus/minus closures, so the injection press sends
			// whatever count the arrows last set.
			int lvup_num = 1;
			lvup_text.text = string.Format ("{0}", lvup_num);
			// メッセージ
			message.text = prayer.master.prayer_name;

			start_lv = prayer.param.prayer_level;
			level_label.text = string.Format ("{0}", start_lv);

			// ゲージ
			int exp = prayer.param.prayer_experience;
			// Experience is split into exp_slot equal slots, 3 when the slot field is zero or
			// negative. next_exp is the size of one slot, kept at least 1 so the division cannot
			// fail. Example: experience_next 300 with 3 slots gives next_exp 100; experience 150
			// gives slot_total 1, so gauge1 shows and cost is 100 × (3 − 1) = 200.
			int exp_slot = prayer.param.prayer_experience_slot>0 ? prayer.param.prayer_experience_slot : 3;
			int next_exp = prayer.param.prayer_experience_next / exp_slot;
			next_exp = (next_exp > 0 ? next_exp : 1);
			int slot_total = exp / next_exp;
			this.gauge1.SetActive ((slot_total > 0));

			UserData userdata = UserData.userData;
			int type = prayer.master.prayer_groupgene1;
			int cost = next_exp * (exp_slot - slot_total);
			// At the level cap cost becomes 0. That hides the uru row and the forecast, shows
			// levelmax, disables injection and shows btn_ok.
			if (prayer.param.prayer_level == prayer.param.prayer_level_max) {
				cost = 0;
			}


			// A type outside 1–4 leaves have at 0.
			int have = 0;
			switch (type) {
			case 1:
				have = userdata.data.user_uru1;
				break;
			case 2:
				have = userdata.data.user_uru2;
				break;
			case 3:
				have = userdata.data.user_uru3;
				break;
			case 4:
				have = userdata.data.user_uru4;
				break;
			}
			
			// btn_pm(0) below replaces this shown figure with setting.GetPrayerExp for one level.
			// This slot-based cost still decides the visibility and enabled states set next.
			useuru.text = string.Format ("{0}", cost);
			uru.spriteName = string.Format ("icon_uru_{0:D2}", type);
			shortage.gameObject.SetActive (have < cost);
			uruinjection.SetActive (cost > 0);
			levelmax.SetActive (cost == 0);
			lvup.transform.parent.gameObject.SetActive ((cost > 0));
			btn_injection.isEnabled = (have >= cost && cost > 0);
			Prirerex.Util.Find (btn_injection.gameObject, "Background_effect").SetActive (btn_injection.isEnabled);
			// btn_ok appears exactly when injection is unavailable, and it closes the dialog.
			btn_ok.gameObject.SetActive (!(have >= cost && cost > 0));

			// ボタンのスケール変更
			GeneUtil.SetButtonScale (btn_injection);
			GeneUtil.SetButtonScale (btn_return);
			GeneUtil.SetButtonScale (btn_ok);

			GeneUtil.SetButtonScale (btn_plus);
			GeneUtil.SetButtonScale (btn_minus);

			// SE
			GeneUtil.SetButtonSe (btn_injection, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe (btn_return, GeneSound.SE.CANCEL);
			GeneUtil.SetButtonSe (btn_ok, GeneSound.SE.CLICK);

			GeneUtil.SetButtonSe (btn_plus, GeneSound.SE.UP);
			GeneUtil.SetButtonSe (btn_minus, GeneSound.SE.DOWN);

			// Cleared here so a panel rebuilt after a level-up accepts input again.
			bRendaCheck = false;
			GeneUtil._EventDelegate.Set (btn_injection.onClick,()=> {
				// The button, its decorations and both arrows are turned off before the lock is
				// set and PrayerUru is sent the current lvup_num.
				if(!bRendaCheck){
				btn_injection.isEnabled = false;

				Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_effect").SetActive (false);
				Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_deco").SetActive (false);
				Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_deco2").SetActive (false);
				CursolEnable (btn_plus, btn_minus, false);
				CursolEnable (btn_minus, btn_plus, false);
				bRendaCheck = true;
				this.PrayerUru (prayer, lvup_num);
				
			}
			});

			GeneUtil._EventDelegate.Set (btn_return.onClick, () => {
				this.OnBtnReturn ();
			});

			GeneUtil._EventDelegate.Set (btn_ok.onClick, () => {
				this.OnBtnReturn ();
			});

			GameData.Setting setting = GameData.GetSetting ();
			int lvup_max = 1;
			// Walks i from 1 up to the number of levels left and keeps the largest i whose
			// GetPrayerExp amount fits in have. lvup_max stays 1 when even one level is
			// unaffordable or the prayer is at the cap. Example: amounts 100, 250, 450 for 1–3
			// levels with have 300 give lvup_max 2.
			for (int i = 1; i <= prayer.param.prayer_level_max - prayer.param.prayer_level; ++i) {
				int exp_now = setting.GetPrayerExp (prayer.master.prayer_rarity, prayer.param.prayer_level, i);
				if (exp_now > have) break;
				lvup_max = i;
			}

			// The injection press turns these decorations off; turning them on here restores them
			// when the panel is rebuilt.
			Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_effect").SetActive (true);
			Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_deco").SetActive (true);
			Prirerex.Util.Find (this.gameObject, "prayer_uruinjection/btn/btn_injection/Background/Background_deco2").SetActive (true);
			CursolEnable (btn_plus, btn_minus, lvup_num < lvup_max);
			CursolEnable (btn_minus, btn_plus, lvup_num > 1);
			// Changes the count by i, then refreshes arrow states, the count label, the cost and
			// the forecast level. Because the arrows disable at the ends, lvup_num stays within
			// 1..lvup_max.
			Action<int> btn_pm = (int i) => {
				lvup_num += i;
				CursolEnable (btn_plus, btn_minus, lvup_num < lvup_max);
				CursolEnable (btn_minus, btn_plus, lvup_num > 1);
				lvup_text.text = string.Format ("{0}",lvup_num);

				cost = setting.GetPrayerExp (prayer.master.prayer_rarity, prayer.param.prayer_level, lvup_num);

				useuru.text = string.Format ("{0}", cost);
				lvup.text = string.Format ("{0}", (prayer.param.prayer_level + lvup_num) );
				
				

			};
			// Applies the initial display without changing the count.
			btn_pm (0);
			GeneUtil._EventDelegate.Set (btn_plus.onClick, () => {
				if(!bRendaCheck){
					btn_pm (1);
				}
			});

			GeneUtil._EventDelegate.Set (btn_minus.onClick, () => {
				if(!bRendaCheck){
					btn_pm (-1);
				}
			});
		}
		
		/// <summary>
		/// Shows or hides btn0's deco and enables or disables btn0. btn1 is used only as the
		/// reference for the animation phase.
		/// </summary>
		private void CursolEnable (UIButton btn0, UIButton btn1, bool flag)
		{
			UITweener deco0 = Prirerex.Util.FindAndGetComponent<UITweener> (btn0.gameObject, "deco");
			UITweener deco1 = Prirerex.Util.FindAndGetComponent<UITweener> (btn1.gameObject, "deco");
			
			// When btn0's deco is about to reappear, each of its tweeners copies the factor and
			// direction of btn1's deco tweener, so both arrows pulse in step.
			if (flag && !deco0.gameObject.activeSelf) {
				UITweener[] tweens = deco0.GetComponents<UITweener> ();
				UITweener t = deco1.GetComponent<UITweener> ();
				foreach (UITweener tween in tweens) {
					tween.tweenFactor = t.tweenFactor;
					
					if (tween.direction != t.direction) {
						tween.Toggle ();
					}
				}
				
			}
			
			deco0.gameObject.SetActive (flag);
			btn0.isEnabled = flag;
		}

		/// <summary>
		/// Plays the level-up voice and the PrayerLevelup animator state, then hides the animation
		/// object and calls end once the state finishes.
		/// </summary>
		private void LevelUp (GameData.PrayerParam prayer, Action end = null)
		{
			Prirerex.SoundUtil.StopVoiceAll ();
			GeneAsset.Clear (GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
			// The voice is played only after its load completes, and any voices already playing
			// are stopped first.
			GeneAsset.PrayerVoiceLoad (prayer.param.master_prayer_id, prayer.param.prayer_evolution_level, ()=>{
				GeneAsset.PrayerVoicePlay (prayer.param.master_prayer_id, prayer.param.prayer_evolution_level, 1250);
			});
			
			GameObject prayer_uruinjection = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			
			GameObject info = Prirerex.Util.Find (prayer_uruinjection, "info");
			GameObject levelup = Prirerex.Util.Find (info, "levelup");
			GameObject levelup_levelup = Prirerex.Util.Find (info, "levelup/levelup");
			GameObject levelup_particle = Prirerex.Util.Find (levelup, "particle");
			GameObject levelup_skipcollision = Prirerex.Util.Find (levelup, "SkipCollision");

			levelup_levelup.SetActive(false);
			levelup_particle.SetActive(false);
			GameObject LevelupAnim = Prirerex.Util.Find (levelup, "LevelupAnim");
			LevelupAnim.SetActive (true);
			Animator anim = LevelupAnim.GetComponent<Animator> ();
			anim.Play ("PrayerLevelup"); 
			this.StartCoroutine (this.coWaitAnime (anim, () => {
				LevelupAnim.SetActive (false);
				if (end != null) {
					end ();
				}
			}));
		}

		/// <summary>
		/// Polls layer 0 each frame until the current state's normalizedTime reaches 1, then calls
		/// end.
		/// </summary>
		private IEnumerator coWaitAnime (Animator anim, Action end)
		{
			AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo (0);
			while (state.normalizedTime < 1.0f) {
				yield return 0;
				state = anim.GetCurrentAnimatorStateInfo (0);
			}
			if (end != null) {
				end ();
			}
		}
		/// <summary>
		/// Hides the whole level-up group together with its text and particle children.
		/// </summary>
		private void LevelUpOff ()
		{
			GameObject prayer_uruinjection = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			
			GameObject info = Prirerex.Util.Find (prayer_uruinjection, "info");
			GameObject levelup = Prirerex.Util.Find (info, "levelup");
			GameObject levelup_levelup = Prirerex.Util.Find (info, "levelup/levelup");
			GameObject levelup_particle = Prirerex.Util.Find (levelup, "particle");
			
			levelup.SetActive(false);
			levelup_levelup.SetActive(false);
			levelup_particle.SetActive(false);
		}
		/// <summary>
		/// Final step after the last LevelUp animation.
		/// </summary>
		private void LevelUpEnd ()
		{
			GameObject prayer_uruinjection = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			
			GameObject info = Prirerex.Util.Find (prayer_uruinjection, "info");
			GameObject levelup_skipcollision = Prirerex.Util.Find (info, "SkipCollision");

			levelup_skipcollision.SetActive(false);
			// PrayerUru has already copied the server reply into _prayer's fields, so this rebuild
			// shows the new level, gauge and cost, hides modal and unlocks input.
			this.SetParam(_prayer);
			
			// Reads the static field holding the last level-up reply.
			WebAPIResponse.ExecutePrayerLevelupData data = WebAPI._ExecutePrayerLevelupData;
			if (data != null && data.release_episode_num > 0) {
				MessageDialog dialog = MessageDialog.MakeDialog ();
				dialog.buttonStyle = MessageDialog.Style.OK;
				dialog.text = "新しいエピソードが解放されました。";
				dialog.Show (this.selfDialog.dialogParent);
			}
			
			if (this.onUpdate != null) {
				this.onUpdate(this._prayer);
			}
		}

		/// <summary>
		/// Shows the level-up group and fills gauge from 0 to 1 over one second. Clicking
		/// SkipCollision jumps straight to the end callback.
		/// </summary>
		private void SetGaugeAnime (GameObject gauge, int uruType, Action end = null)
		{
			GameObject prayer_uruinjection = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			
			GameObject info = Prirerex.Util.Find (prayer_uruinjection, "info");
			GameObject levelup = Prirerex.Util.Find (info, "levelup");
			GameObject levelup_levelup = Prirerex.Util.Find (info, "levelup/levelup");
			GameObject levelup_particle = Prirerex.Util.Find (levelup, "particle");
			UIEventListener levelup_skipcollision = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener> (levelup, "SkipCollision");


			levelup.SetActive(true);
			levelup_levelup.SetActive(false);
			levelup_particle.SetActive(false);
			gauge.SetActive(true);
			
			TweenGauge tween = gauge.GetComponent<TweenGauge> ();
			// One-time setup on the first call: tint by uru type, switch to a horizontal fill, and
			// add the TweenGauge.
			if (tween == null) {
				UISprite sprite = gauge.GetComponent<UISprite> ();
				switch(uruType){
				case 1:
					sprite.color = new Color (1,1,1);
					break;
				case 2:
					sprite.color = new Color (0,1,0);
					break;
				case 3:
					sprite.color = new Color (1,0,0);
					break;
				case 4:
					sprite.color = new Color (0,0.5f,1);
					break;					
				}
				sprite.type = UIBasicSprite.Type.Filled;
				sprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
				tween = gauge.AddComponent<TweenGauge> ();
				// Subscribed only on the first call, so the end passed on that call is the one run
				// whenever a fill completes. The end passed on later calls is reached only through
				// the skip handler below.
				tween.onChangeFinished += () => {
					levelup_particle.SetActive (false);
					levelup_skipcollision.gameObject.SetActive (false);
					if (end != null) {
						end ();
					}
				};
			}
			tween.duration = 1.0f;
			tween.TweenStart (0, 1f, 1);
			
			levelup_skipcollision.GetComponent<UIWidget>().alpha = 1f;
			// Reassigned on every call, so a skip always runs the end passed on the latest call.
			levelup_skipcollision.onClick = (GameObject go) => {
				levelup_skipcollision.gameObject.SetActive(false);
				// Forcing the counter to 1 makes the end callback drop it to 0, so GaugeUp2 jumps
				// to the final LevelUp and LevelUpEnd and skips the remaining fills.
				if(gaugeup_lv >= 1)
				{
					gaugeup_lv = 1;
					tween.nowValue = 1;
					tween.enabled = false;
					if (end != null) {
						end ();
					}
				}
			};
			levelup_skipcollision.gameObject.SetActive(true);
		}
		
		/// <summary>
		/// Adds a new TweenGauge to obj on every call, even if one exists, and adds or removes
		/// action on that new component's finish event according to flag.
		/// </summary>
		private void EventAdd (GameObject obj, Action action, bool flag)
		{
			TweenGauge tween = obj.AddComponent<TweenGauge> ();
			if(flag)
				tween.onChangeFinished += action;
			else
				tween.onChangeFinished -= action;
		}

		/// <summary>
		/// Each finished fill lowers gaugeup_lv. The remaining count comes from that field, not
		/// from lv. Example: level 5 with 3 steps gives lvup.text "8", and the label shows 6, 7 and
		/// then 8. The first two fills are each followed by LevelUp and another GaugeUp2; the last
		/// is followed by LevelUp and then LevelUpEnd.
		/// </summary>
		private void GaugeUp2 (GameData.PrayerParam prayer, int lv){
			SetGaugeAnime (gauge1, prayer.master.prayer_groupgene1, ()=>{
				int level = this.gaugeup_lv = this.gaugeup_lv - 1;
				// lvup.text holds the target level set by btn_pm, so the target minus the
				// remaining count is the level reached so far.
				this.level_label.text = string.Format ("{0}",(int.Parse(this.lvup.text) - level));
				if(level > 0)
				{
					this.LevelUp (prayer, () => {
						this.GaugeUp2 (prayer, level);
						
					});
				}
				else
				{
					this.LevelUp (prayer, () => {
						this.LevelUpEnd();
					});
				}
			});
		}

		/// <summary>
		/// Sends the level-up request for lvup_num steps. On reply it starts the gauge sequence and
		/// copies the returned balance and prayer fields into user data and prayer.
		/// </summary>
		public void PrayerUru(GameData.PrayerParam prayer, int lvup_num=1)
		{
			this.modal.SetActive (true);
			
			// 成長に必要なウルの個数
			int uru_type = prayer.master.prayer_groupgene1;
			
			UserData user = UserData.userData;
			GameData.Setting setting = GameData.GetSetting ();
			int cost = setting.GetPrayerExp (prayer.master.prayer_rarity, prayer.param.prayer_level, lvup_num);
			int have = 0;
			switch (uru_type) {
			case 1:
				have = user.data.user_uru1;
				break;
			case 2:
				have = user.data.user_uru2;
				break;
			case 3:
				have = user.data.user_uru3;
				break;
			case 4:
				have = user.data.user_uru4;
				break;
			}

			WebAPI api = new WebAPI ();
			api.ExecutePrayerLevelup (prayer.param.user_prayers_id, lvup_num);
			// Set before the reply arrives so the first gauge fill already counts down from the
			// chosen step count.
			this.gaugeup_lv = lvup_num;

			api.RequestAllEnd (() => {
				// The animations start before the fields below are written, but all of this runs
				// in the same callback, so prayer is already updated when LevelUpEnd rebuilds from
				// it.
				this.GaugeUp2 (prayer, lvup_num);
				
				WebAPIResponse.ExecutePrayerLevelupData data = WebAPI._ExecutePrayerLevelupData;
				// The reply's uru_type, not the prayer's type, picks which balance gets the new
				// value; a value outside 1–4 changes none.
				switch(data.uru_type){
				case 1:
					user.data.user_uru1 = data.user_uru;
					break;
				case 2:
					user.data.user_uru2 = data.user_uru;
					break;
				case 3:
					user.data.user_uru3 = data.user_uru;
					break;
				case 4:
					user.data.user_uru4 = data.user_uru;
					break;
				}
				prayer.param.prayer_level = data.prayer_level;
				prayer.param.prayer_experience = data.prayer_experience;
				prayer.param.prayer_experience_next = data.prayer_experience_next;
				prayer.param.prayer_experience_slot = data.prayer_experience_slot;
				prayer.param.upto_evolution = data.upto_evolution;
				prayer.param.prayer_tiredness = data.prayer_tiredness;
				prayer.param.prayer_tiredness_level = data.prayer_tiredness_level;
				prayer.param.prayer_tiredness_max = data.prayer_tiredness_max;
				
				if (this.onUpdate != null)
				{
					this.onUpdate(prayer);
				}
			});
			
			// Registers a handler that returns false for every error number.
			api.SetErrorFunction ((int errno) => {
				return false;
			});
		}

		private void OnBtnReturn ()
		{
			this.selfDialog.HideAndDestroy ();
		}
		
		// HideAndDestroy()の後に呼ばれる
		private void OnDialogHideAnimationEnd ()
		{
			if (this.onEnd != null) {
				this.onEnd ();
			}
		}
		
		/// <summary>
		/// Shows the dialog, then sets both given panels to one depth above this dialog's panel so
		/// NGUI draws them over it.
		/// </summary>
		public void Show (Prirerex.DialogParent dialogParent, GameObject obj1, GameObject obj2)
		{
			this.gameObject.GetComponent<Prirerex.Dialog> ().Show (dialogParent);
			UIPanel panel = this.gameObject.GetComponent<UIPanel> ();
			this.panel1 = obj1.GetComponent<UIPanel>();
			this.panel2 = obj2.GetComponent<UIPanel>();
			this.panel1.depth = panel.depth + 1;
			this.panel2.depth = panel.depth + 1;
		}
    
		/// <summary>
		/// Loads the dialog prefab and makes sure both this component and Prirerex.Dialog are present.
		/// Callers still need SetParam and Show.
		/// </summary>
		public static PrayerUruinjectionDialog create ()
		{
			GameObject dialog = Prirerex.Util.ResourceInstantiate<GameObject> ("Dialog/PrayerConfirmDialog");
			// Activating before the add makes a newly added component run Awake during
			// AddComponent. RequireComponent adds Prirerex.Dialog at the same moment, so the next
			// line finds it already present.
			dialog.SetActive (true);
			PrayerUruinjectionDialog inst = Prirerex.Util.AddComponentIfNotExist<PrayerUruinjectionDialog> (dialog);
			Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog> (dialog);
			return inst;
		}
	}
}
