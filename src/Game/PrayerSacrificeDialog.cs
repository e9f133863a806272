/*
 * Shows a dialog for sacrificing one prayer: it previews the rewards, asks the server to carry out
 * the sacrifice, and plays the result. create builds the object, SetParam fills the confirm view,
 * and Show attaches it to a dialog parent. The carry-out button calls Sacrifice, which queues the
 * server requests and waits for all of them to finish. It then stores the returned lists, raises
 * onSacrifice, plays an episode skit if the server sent one, and switches to the result view.
 * ResultAnim moves the uru and dokuro totals from their old values to their new ones, and closing
 * the dialog reports sacrifice_flag through onEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace Game {

	/// <summary>
	/// RequireComponent makes Unity add a Dialog whenever this component is added, so the
	/// GetComponent lookup in Awake can find it.
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class PrayerSacrificeDialog : MonoBehaviour {
		
		private Prirerex.Dialog selfDialog;

		/// <summary>
		/// Raised after the refreshed lists and save data are stored, before the episode skit and
		/// the result view.
		/// </summary>
		public System.Action<GameData.PrayerParam> onSacrifice = null;
		/// <summary>
		/// Raised on every frame of ResultAnim and once more after the final user info is applied,
		/// so listeners can redraw the totals.
		/// </summary>
		public System.Action onUpdate = null;
		/// <summary>
		/// Receives sacrifice_flag when the hide animation ends, so the caller can tell a completed
		/// sacrifice from a cancel.
		/// </summary>
		public System.Action<bool> onEnd = null;
		/// <summary>
		/// SetParam resets this to false, and only SacrificeResult sets it to true.
		/// </summary>
		private bool sacrifice_flag;

		/// <summary>
		/// Stays hidden except while ResultAnim is counting the totals.
		/// </summary>
		private GameObject modal;

		private Prirerex.WaitTimerSecond waitTimer;

		private UIPanel panel1;
		private UIPanel panel2;

		/// <summary>
		/// Binds the shared close button once; SetParam and SacrificeResult bind the buttons inside
		/// each view every time they run.
		/// </summary>
		private void Awake() {
			waitTimer = new Prirerex.WaitTimerSecond();

			modal = Util.Find(gameObject, "modal", true);
			modal.SetActive(false);

			selfDialog = Util.GetComponent<Prirerex.Dialog>(gameObject, true);

			var base_l = Util.Find(gameObject, "base_l", true);
			var btn_close = Util.FindAndGetComponent<UIButton>(base_l, "btn_Close", true);
			GeneUtil._EventDelegate.Set(btn_close.onClick, () => OnBtnReturn());
			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL);
		}

		public void SetParam(GameData.PrayerParam prayer) {
			// Clears the result from any earlier use, so a later cancel reports false.
			sacrifice_flag = false;

			var prayer_uruInjection = Util.Find(gameObject, "prayer_uruinjection", true);
			var prayer_sacrifice = Util.Find(gameObject, "prayer_sacrifice", true);
			var prayer_sacrifice_result = Util.Find(gameObject, "prayer_sacrifice_result", true);
			var prayer_evolution = Util.Find(gameObject, "prayer_evolution", true);
			var prayer_evolution_ok = Util.Find(gameObject, "prayer_evolution_ok", true);

			prayer_uruInjection.SetActive(false);
			prayer_sacrifice.SetActive(true);
			prayer_sacrifice_result.SetActive(false);
			prayer_evolution.SetActive(false);
			prayer_evolution_ok.SetActive(false);

			var info = Util.Find(prayer_sacrifice, "info", true);

			var carryout = Util.Find(info, "carryout", true);
			var protect = Util.Find(info, "protect", true);

			var btn_carryout = Util.FindAndGetComponent<UIButton>(prayer_sacrifice, "btn/btn_carryout", true);
			var btn_quit = Util.FindAndGetComponent<UIButton>(prayer_sacrifice, "btn/btn_quit", true);

			var user = UserData.userData;

			var setting = GameData.GetSetting();

			// Reward per prayer level for the rarity; a rarity outside 1 to 5 leaves 0, and
			// SetItem then hides item1.
			int Type = 0;

			switch (prayer.master.prayer_rarity)
			{
			case 1:
				Type = setting.SacrificePrayer.common;
				break;
			case 2:
				Type = setting.SacrificePrayer.rare;
				break;
			case 3:
				Type = setting.SacrificePrayer.super_rare;
				break;
			case 4:
				Type = setting.SacrificePrayer.w_super_rare;
				break;
			case 5:
				Type = setting.SacrificePrayer.ultra_rare;
				break;
			}

			var geneType = prayer.master.prayer_groupgene1;
			var darkChip = prayer.master.prayer_rarity > 1 ? 1 : 0;
			// Indexed by rarity minus one, so rarity 3 reads the third entry; 0 selects the
			// getitem layout, and any value above 0 selects getitem3 with its extra ticket slot.
			var ticket = setting.SacrificePrayerTicket[prayer.master.prayer_rarity - 1];

			var getitem = Util.Find(info, "getitem", true);
			var getitem3 = Util.Find(info, "getitem3", true);

			getitem.SetActive(ticket == 0);
			getitem3.SetActive(ticket > 0);

			var go_getitem = ticket > 0 ? getitem3 : getitem;

			var item1_obj = Util.Find(go_getitem, "item1", true);
			var item2_obj = Util.Find(go_getitem, "item2", true);

			// For example, Type 3 at prayer level 5 shows "+15".
			SetItem(item1_obj, geneType, Type * prayer.param.prayer_level);
			// Rarity 3 and above gives one gold dokuro (type 6); lower rarities give one plain
			// dokuro (type 5).
			SetItem(item2_obj, prayer.master.prayer_rarity >= 3 ? 6 : 5, 1);

			if (ticket > 0) {
				var item3_label = Util.FindAndGetComponent<UILabel>(getitem3, "item3/Label", true);
				item3_label.text = string.Format("+{0}", ticket);
			}

			// A locked prayer, or the one matching GameData.GetFirstPrayerID, shows the protect
			// notice and disables carry-out.
			var flag_lock = prayer.param.is_lock > 0 || prayer.param.user_prayers_id == GameData.GetFirstPrayerID();

			carryout.SetActive(!flag_lock);
			protect.SetActive(flag_lock);

			btn_carryout.isEnabled = !flag_lock;
			GeneUtil.SetButtonScale(btn_carryout);
			GeneUtil.SetButtonScale(btn_quit);
			GeneUtil.SetButtonSe(btn_carryout, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_quit, GeneSound.SE.CANCEL);

			GeneUtil._EventDelegate.Set(btn_carryout.onClick, () => Sacrifice(prayer));
			GeneUtil._EventDelegate.Set(btn_quit.onClick, () => OnBtnReturn());
		}

		/// <summary>
		/// Types 1 to 4 pick the uru sprite icon_uru_01 to icon_uru_04, 5 shows dokuro, and 6 shows
		/// dokuro_g; the whole item is hidden when num is 0 or less.
		/// </summary>
		private void SetItem(GameObject item, int type, int num) {
			var label = Util.FindAndGetComponent<UILabel>(item, "Label", true);
			var uru = Util.FindAndGetComponent<UISprite>(item, "uru", true);
			var dokuro = Util.FindAndGetComponent<UISprite>(item, "dokuro", true);
			var dokuro_g = Util.FindAndGetComponent<UISprite>(item, "dokuro_g", true);

			if (type >= 1 && type <= 4) {
				uru.spriteName = String.Format("icon_uru_{0:D2}", type);
			}

			uru.gameObject.SetActive(type >= 1 && type <= 4);
			dokuro.gameObject.SetActive(type == 5);
			dokuro_g.gameObject.SetActive(type == 6);
			
			label.text = string.Format("+{0}", num);
			item.SetActive(num > 0);
		}

		/// <summary>
		/// Queues the sacrifice together with refreshes of user info and the warrior, prayer and
		/// party lists, so local data matches the server afterwards.
		/// </summary>
		private void Sacrifice(GameData.PrayerParam prayer) {
			SoundUtil.StopVoiceAll();

			var api = new WebAPI();
			api.ExecutePrayerSacrifice(prayer.param.user_prayers_id);
			api.UserInfo();
			api.WarriorList(1, 0, 1000);  // 対象ウルを外したパーティのため
			api.PrayerList(0, 0, 1000);
			api.PartyList(0, 1000);

			// Runs only after every queued request has finished.
			api.RequestAllEnd(() => {
				var user = UserData.userData;

				// ウルのリストはシリアライズされる直前のものを使用する
				// GameData.MakeWarriorParamList() の前に処理すること
				user.warriorList = WebAPI._WarriorListData.warrior_list;

				user.prayerList = WebAPI._PrayerListData.prayer_list;
				GameData.MakeWarriorParamList();

				user.partyList = WebAPI._PartyListData.party_list;

				// Runs after all three lists are replaced, so the save data is built from the
				// refreshed state.
				UserData.userData.InitSaveData();

				if (onSacrifice != null) {
					onSacrifice(prayer);
				}

				// The result view opens only after the skit closes, or right away when there is no
				// episode.
				ShowSacrificeEpisode((_release_episode) => SacrificeResult(prayer, _release_episode));
			});
		}

		/// <summary>
		/// Calls end with false when there is no sacrifice data or the episode text is empty;
		/// otherwise it plays the skit and calls end with true when the skit closes.
		/// </summary>
		private void ShowSacrificeEpisode(System.Action<bool> end) {
			var episode = WebAPI._ExecutePrayerSacrificeData != null ? WebAPI._ExecutePrayerSacrificeData.episode_text : null;

			if (string.IsNullOrEmpty(episode)) {
				if (end != null) {
					end(false);
				}
				return;
			}

			SkitDialog dialog = SkitDialog.MakeSkitDialogFromScript(episode);
			dialog.Show(selfDialog.dialogParent, episode, GeneDB.MasterPrayer.ByPrayerID, () => {
				if (end != null) {
					end(true);
				}
			});
		}

		/// <summary>
		/// Rebuilds the same reward display as SetParam from the same settings, then shows it in
		/// the result section.
		/// </summary>
		private void SacrificeResult(GameData.PrayerParam prayer, bool release_episode_flg) {
			sacrifice_flag = true;

			var prayer_uruInjection = Util.Find(gameObject, "prayer_uruinjection", true);
			var prayer_sacrifice = Util.Find(gameObject, "prayer_sacrifice", true);
			var prayer_sacrifice_result = Util.Find(gameObject, "prayer_sacrifice_result", true);

			prayer_uruInjection.SetActive(false);
			prayer_sacrifice.SetActive(false);
			prayer_sacrifice_result.SetActive(true);

			var info = Util.Find(prayer_sacrifice_result, "info", true);

			var btn_ok = Util.FindAndGetComponent<UIButton>(prayer_sacrifice_result, "btn/btn_ok", true);
			
			var user = UserData.userData;

			var setting = GameData.GetSetting();

			int Type = 0;

			switch (prayer.master.prayer_rarity)
			{
			case 1:
				Type = setting.SacrificePrayer.common;
				break;
			case 2:
				Type = setting.SacrificePrayer.rare;
				break;
			case 3:
				Type = setting.SacrificePrayer.super_rare;
				break;
			case 4:
				Type = setting.SacrificePrayer.w_super_rare;
				break;
			case 5:
				Type = setting.SacrificePrayer.ultra_rare;
				break;
			}
			
			var geneType = prayer.master.prayer_groupgene1;
			var darkChip = prayer.master.prayer_rarity > 1 ? 1 : 0;
			var ticket = setting.SacrificePrayerTicket[prayer.master.prayer_rarity - 1];

			var getitem = Util.Find(info, "getitem", true);
			var getitem3 = Util.Find(info, "getitem3", true);

			getitem.SetActive(ticket == 0);
			getitem3.SetActive(ticket > 0);

			var go_getitem = ticket > 0 ? getitem3 : getitem;

			var item1_obj = Util.Find(go_getitem, "item1", true);
			var item2_obj = Util.Find(go_getitem, "item2", true);

			SetItem(item1_obj, geneType, Type * prayer.param.prayer_level);
			SetItem(item2_obj, prayer.master.prayer_rarity >= 3 ? 6 : 5, 1);

			if (ticket > 0) {
				var item3_label = Util.FindAndGetComponent<UILabel>(getitem3, "item3/Label", true);
				item3_label.text = string.Format("+{0}", ticket);
			}

			GeneUtil._EventDelegate.Set(btn_ok.onClick, () => OnBtnReturn());
			GeneUtil.SetButtonScale(btn_ok);
			GeneUtil.SetButtonSe(btn_ok, GeneSound.SE.CLICK);

			// The count-up starts while the episode notice below is still waiting.
			StartCoroutine(ResultAnim());

			// Shows an empty blocking dialog for the 2.5 wait, then replaces it with an OK message
			// announcing the unlocked episode.
			if (release_episode_flg) {
				var empty = EmptyDialog.MakeDialog();
				empty.Show(selfDialog.dialogParent);

				waitTimer.Start(2.5f, (n) => {
					empty.HideAndDestroy();

					var dialog = MessageDialog.MakeDialog();
					dialog.text = "新しいエピソードが解放されました。";
					dialog.buttonStyle = MessageDialog.Style.OK;
					dialog.Show(selfDialog.dialogParent, null);
				});
			}
		}

		/// <summary>
		/// Each of the 11 steps blends before and after values with integer division; for example,
		/// uru going from 100 to 200 gives 130 at i = 3, and exactly 200 at i = 10.
		/// </summary>
		private IEnumerator ResultAnim() {
			modal.SetActive(true);

			var user = UserData.userData;
			
			var data = WebAPI._ExecutePrayerSacrificeData;

			var frame = 10;
			for (int i = 0; i <= frame; i++) {
				int uru = (data.user_uru_before * (frame - i) + data.user_uru * i) / frame;
				// Only the uru field named by uru_type changes; a type outside 1 to 4 leaves all
				// four fields as they are.
				switch (data.uru_type) {
				case 1: user.data.user_uru1 = uru; break;
				case 2: user.data.user_uru2 = uru; break;
				case 3: user.data.user_uru3 = uru; break;
				case 4: user.data.user_uru4 = uru; break;
				}

				user.data.user_dokuro = (data.user_dokuro_before * (frame - i) + data.user_dokuro * i) / frame;
				user.data.user_dokuro_gold = (data.user_dokuro_gold_before * (frame - i) + data.user_dokuro_gold * i) / frame;

				if (onUpdate != null) {
					onUpdate();
				}

				// Yielding 0 waits one frame, so the count-up takes 11 frames.
				yield return 0;
			}

			// The server's user info replaces the interpolated values, so the final totals come
			// from the server rather than from the blend.
			user.SetUserData(WebAPI._UserInfoData);

			if (onUpdate != null) {
				onUpdate();
			}

			modal.SetActive(false);
		}

		private void OnBtnReturn() {
			selfDialog.HideAndDestroy();
		}

		private void Start() {

		}

		private void OnDialogHideAnimationEnd() {
			if (onEnd != null) {
				onEnd(sacrifice_flag);
			}
		}

		/// <summary>
		/// Puts both given panels one depth above this dialog's panel so they draw over it; both
		/// get the same depth.
		/// </summary>
		public void Show(Prirerex.DialogParent dialogParent, GameObject obj1, GameObject obj2) {
			gameObject.GetComponent<Prirerex.Dialog>().Show(dialogParent);

			var panel = gameObject.GetComponent<UIPanel>();

			panel1 = obj1.GetComponent<UIPanel>();
			panel1.depth = panel.depth+1;

			panel2 = obj2.GetComponent<UIPanel>();
			panel2.depth = panel.depth+1;
		}

		private void Update() {
		
		}

		public static PrayerSacrificeDialog create() {
			// The object is activated before the components are added, so Awake runs during
			// AddComponent, before the caller can call SetParam.
			GameObject panel = Util.ResourceInstantiate<GameObject>("Dialog/PrayerConfirmDialog");
			panel.SetActive(true);
			PrayerSacrificeDialog result = Util.AddComponentIfNotExist<PrayerSacrificeDialog>(panel);
			Util.AddComponentIfNotExist<Prirerex.Dialog>(panel);
			return result;
		}
	}

}
