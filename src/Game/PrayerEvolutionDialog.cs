/*
 * Explains what a prayer needs for its next evolution and lets the player close the dialog or,
 * where a btn_evolution exists, choose to evolve. SetParam picks one of two panels, fills the
 * level and episode conditions and wires whichever of its three buttons exist; every button closes
 * through OnBtnReturn. The choice travels through evolution_flag, which only the evolution button
 * sets and which OnDialogHideAnimationEnd passes to onEnd. Show displays the dialog and places
 * another panel one depth above it.
 */
using UnityEngine;

namespace Game {
	/// <summary>
	/// 確認ダイアログ
	/// </summary>
	[RequireComponent (typeof(Prirerex.Dialog))]
	public class PrayerEvolutionDialog : MonoBehaviour {
		Prirerex.Dialog selfDialog;
		/// <summary>
		/// Receives true only when the dialog was closed with btn_evolution.
		/// </summary>
		public System.Action<bool> onEnd;
		GameObject modal;
		bool evolution_flag;
		UIPanel panel1;

		/// <summary>コンストラクタ </summary>
		public PrayerEvolutionDialog() {
		}

		/// <summary>起動時処理</summary>
		void Awake() {
			// Awake requires the modal child and base_l/btn_Close; the close button is wired once
			// here rather than in SetParam.
			modal = Prirerex.Util.Find(this.gameObject, "modal");
			modal.SetActive(false);
			this.selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject);

			GameObject obj1 = Prirerex.Util.Find(this.gameObject, "base_l");
			UIButton btn_close = Prirerex.Util.FindAndGetComponent<UIButton>(obj1, "btn_Close");
			GeneUtil._EventDelegate.Set(btn_close.onClick, () => {
				OnBtnReturn();
			});
			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL, false);
		}
		
		//祈り人の進化を設定
		public void SetParam(GameData.PrayerParam prayer) {
			// Reset on every call so a flag from an earlier button press is not carried over.
			evolution_flag = false;
			GameObject obj1 = Prirerex.Util.Find(this.gameObject, "prayer_uruinjection");
			GameObject obj2 = Prirerex.Util.Find(this.gameObject, "prayer_sacrifice");
			GameObject obj3 = Prirerex.Util.Find(this.gameObject, "prayer_sacrifice_result");
			GameObject obj4 = Prirerex.Util.Find(this.gameObject, "prayer_evolution");
			GameObject obj5 = Prirerex.Util.Find(this.gameObject, "prayer_evolution_ok");
			
			// All five panels start hidden; only the one picked below is reactivated.
			obj1.SetActive(false);
			obj2.SetActive(false);
			obj3.SetActive(false);
			obj4.SetActive(false);
			obj5.SetActive(false);

			//☆６かどうか
			bool prayer_rarity6 = prayer.param.upto_evolution > 0;

			GameData.Setting setting = GameData.GetSetting();
			//☆5で進化可能なまでの祈りレベル
			GameData.Setting.PrayerLevel pLv = setting.GetPrayerLevel(prayer.master.prayer_rarity);

			int now_evolution = prayer.param.prayer_evolution_level;
			// The target level comes from the rarity settings: evolutioin_level_1 when no
			// evolution has happened yet, otherwise evolutioin_level_2. With evolution level 0,
			// evolutioin_level_1 of 50 and prayer_level 48, the first row reads Lv.50になる。 without
			// its check sprite.
			int next_evolution_level = (now_evolution == 0)? pLv.evolutioin_level_1 : pLv.evolutioin_level_2;
			//☆6の場合は、内容を変更
			if(prayer_rarity6) {
				// A prayer whose upto_evolution is above zero uses the prayer_evolution_ok panel
				// instead of prayer_evolution.
				obj4 = obj5;
			}

			obj4.SetActive(true);
			GameObject obj_info = Prirerex.Util.Find(obj4, "info", true);
			UILabel msg = Prirerex.Util.FindAndGetComponent<UILabel>(obj4, "LabelMessage", true);
			//条件
			GameObject obj_condition = Prirerex.Util.Find(obj_info, "condition", true);
			GameObject obj_c1 = Prirerex.Util.Find(obj_info, "condition/1", true);
			GameObject obj_c2 = Prirerex.Util.Find(obj_info, "condition/2", true);
			string cstr1 = string.Format("Lv.{0}になる。", next_evolution_level);
			SetCondition(obj_c1, cstr1, prayer.param.prayer_level >= next_evolution_level);
			string cstr2 = string.Format("進化エピソードを解放する");


			// The check sprite shows when evolution_episode_status is 1, and the text turns gray
			// from status 2 upward; the row itself is active only when the status is 1.
			SetCondition(obj_c2, cstr2, prayer.param.evolution_episode_status == 1, 
			             (prayer.param.evolution_episode_status < 2));
			obj_c2.gameObject.SetActive(prayer.param.evolution_episode_status == 1);

			// The condition list shows only when a next level is configured and fewer than two
			// evolutions are done; otherwise the levelmax object is activated in its place.
			obj_condition.SetActive(next_evolution_level > 0 && now_evolution < 2);
			if(next_evolution_level <= 0 || now_evolution >= 2) {
				GameObject obj_cmax = Prirerex.Util.Find(obj_info, "levelmax", true);
				obj_cmax.SetActive(!(next_evolution_level > 0 && now_evolution < 2));
			}

			// These buttons are looked up as optional because a panel need not contain all three;
			// each one found gets scaling, a sound and a close handler.
			UIButton btn_ok = Prirerex.Util.FindAndGetComponent<UIButton>(obj4, "btn_ok", false);
			UIButton btn_quit = Prirerex.Util.FindAndGetComponent<UIButton>(obj4, "btn_quit", false);
			UIButton btn_evolution = Prirerex.Util.FindAndGetComponent<UIButton>(obj4, "btn_evolution", false);
			if(btn_ok != null) {
				GeneUtil.SetButtonScale(btn_ok);
				GeneUtil.SetButtonSe(btn_ok, GeneSound.SE.CANCEL, false);
				GeneUtil._EventDelegate.Set(btn_ok.onClick, () => {
					OnBtnReturn();
				});
			}
			if(btn_quit != null) {
				GeneUtil.SetButtonScale(btn_quit);
				GeneUtil.SetButtonSe(btn_quit, GeneSound.SE.CANCEL, false);
				GeneUtil._EventDelegate.Set(btn_quit.onClick, () => {
					OnBtnReturn();
				});
			}
			if(btn_evolution != null) {
				GeneUtil.SetButtonScale(btn_evolution);
				GeneUtil.SetButtonSe(btn_evolution, GeneSound.SE.CANCEL, false);
				GeneUtil._EventDelegate.Set(btn_evolution.onClick, () => {
					// Set before closing so the value is already in place when onEnd runs after
					// the hide animation.
					this.evolution_flag = true;
					OnBtnReturn();
				});
			}
		}
		
		/// <summary>
		/// Fills one condition row: the Sprite child shows when flag is true, and cflag chooses
		/// white or gray text.
		/// </summary>
		void SetCondition(GameObject condition, string text, bool flag, bool cflag = true) {
			GameObject sp = Prirerex.Util.Find(condition, "Sprite", true);
			GameObject lb = Prirerex.Util.Find(condition, "Label", true);
			UILabel txt = Prirerex.Util.FindAndGetComponent<UILabel>(condition, "Text", true);
			txt.text = text;
			txt.color = cflag ? Color.white : Color.gray;

			sp.SetActive(flag);
		}


		//戻る
		void OnBtnReturn() {
			selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// This is the only place onEnd is called, so callers get the result after the hide
		/// animation rather than at the click.
		/// </summary>
		void OnDialogHideAnimationEnd()
		{
			if(this.onEnd != null) {
				this.onEnd(this.evolution_flag);
			}
		}
		/// <summary>
		/// During a tutorial, reports EvolutionDialogStart to TutorialManager once the show
		/// animation ends.
		/// </summary>
		void OnDialogShowAnimationEnd() {
			if(TutorialManager.IsTutorial()) {
				TutorialManager.OnEvent("EvolutionDialogStart");
			}
		}
		
		/// <summary>
		/// obj must carry a UIPanel. Its depth is set one above this dialog's panel so it draws in
		/// front; for example, a dialog at depth 10 puts obj at 11.
		/// </summary>
		public void Show(Prirerex.DialogParent dialogParent, GameObject obj) {
			this.gameObject.GetComponent<Prirerex.Dialog>().Show(dialogParent);
			UIPanel panel0 = this.gameObject.GetComponent<UIPanel>();
			this.panel1 = obj.GetComponent<UIPanel>();
			this.panel1.depth = panel0.depth + 1;
		}

		void Start() {
		}

		void Update() {
		}
		
		/// <summary> ダイアログを作る </summary>
		public static PrayerEvolutionDialog create() {
			// Activates the instance, then adds this component and Prirerex.Dialog only if the
			// prefab lacks them.
			GameObject dialog_obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/PrayerConfirmDialog");
			dialog_obj.SetActive(true);
			var dlg = Prirerex.Util.AddComponentIfNotExist<PrayerEvolutionDialog>(dialog_obj);
			Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(dialog_obj);

			return dlg;
		}
	}
}
