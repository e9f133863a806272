/*
 * Asks the player to confirm an action paid for either with a held item or with dokuro gold.
 * Callers create the dialog, call SetEpisode first when the type is PrayerEpisodeRelease, then
 * call SetType and Show. SetType takes an item type and a gold cost from the game settings and
 * opens either the item panel (ItemUse3) or the gold panel (ItemUse2). The item panel falls back
 * to the gold panel when the item is not held, or is cancelled, and a gold cost exists. Confirming
 * calls onUse with 1 for an item or 2 for gold and closes the dialog; onEnd is raised from the
 * hide callback.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{

	[RequireComponent(typeof(Dialog))]
	public class ItemUseDialog : MonoBehaviour
	{
		Dialog selfDialog;

		DialogParent _dialogParent;

		/// <summary>
		/// Raised from OnDialogHideAnimationEnd when a handler is set.
		/// </summary>
		public Action onEnd;
		/// <summary>
		/// Receives 1 when an item is used and 2 when dokuro gold is spent. It is cleared after
		/// firing, so one dialog reports at most one use.
		/// </summary>
		public Action<int> onUse;

		DialogType _dialogType;

		/// <summary>
		/// Set by SetEpisode. SetType, SetItem, SetTitleMessage and GetUserMemoryPieceNum
		/// dereference it on the PrayerEpisodeRelease paths.
		/// </summary>
		WebAPIData.EpisodeList _episodeList;

		public enum DialogType
		{
			WarriorRecover = 1,
			PrayerRecover = 2,
			SeedRecover = 3,
			SlotExtend = 4,
			GravidaExtend = 5,
			PartyExtend = 6,
			BirthImmediate = 7,
			WarriorExtend = 8,
			PrayerExtend = 9,
			PrayerLevelMaxUp = 10,
			PrayerEpisodeRelease = 11,
		}

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);

			GameObject Dialog_l = Util.Find(gameObject, "base_l");

			// The close button is wired once here, while the panel buttons are rewired each time a
			// panel is set up.
			UIButton btn_close  = Util.FindAndGetComponent<UIButton>(Dialog_l, "btn_Close");
			GeneUtil._EventDelegate.Set(btn_close.onClick, delegate() {
				OnBtnReturn();
			});
			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL);
		}


		public void SetType(DialogType dialogType, bool force_dg = false){
			_dialogType = dialogType;
			GameObject dogoroal = Util.Find (gameObject, "itemuse_2dokurog");
			GameObject item = Util.Find (gameObject, "itemuse_3item");

			dogoroal.SetActive (false);
			item.SetActive (false);

			// itemType 0 means there is no item option. GravidaExtend, PartyExtend, WarriorExtend
			// and PrayerExtend can only be paid in gold, while PrayerLevelMaxUp has cost 0 and can
			// only be paid with an item.
			int itemType = 0;
			int cost = 0;

			GameData.Setting s = GameData.GetSetting ();

			switch (dialogType) {
				case DialogType.WarriorRecover:
					itemType = 1;
					cost = s.charge_hp_recovery;
					break;
				case DialogType.PrayerRecover:
					itemType = 5;
					cost = s.charge_cure_tiredness;
					break;
				case DialogType.SeedRecover:
					itemType = 3;
					cost = s.charge_life_seed;
					break;
				case DialogType.SlotExtend:
					itemType = 4;
					cost = s.charge_warrior_slot;
					break;
				case DialogType.GravidaExtend:
					itemType = 0;
					cost = s.CEPregnant.dokuro_gold;
					break;
				case DialogType.PartyExtend:
					itemType = 0;
					cost = s.CEParty.dokuro_gold;
					break;
				case DialogType.BirthImmediate:
					itemType = 2;
					cost = s.charge_childbirth;
					break;
				case DialogType.WarriorExtend:
					cost = s.CEWarrior.dokuro_gold;
					break;
				case DialogType.PrayerExtend:
					cost = s.CEPrayer.dokuro_gold;
					break;
				case DialogType.PrayerLevelMaxUp:
					itemType = 6;
					cost = 0;
					break;
				case DialogType.PrayerEpisodeRelease:
					itemType = 7;
					break;
			}

			if (itemType == 7) {//祈り人エピソード専用処理
				// && binds tighter than ||, so gold is chosen when forced, or when the episode has
				// a gold price and needs no pieces. Example: release_dokuro_gold 100 with
				// memory_piece_num 0 opens the gold panel at 100, while memory_piece_num 3 opens
				// the item panel even though a gold price exists.
				if (_episodeList.release_dokuro_gold > 0 && _episodeList.memory_piece_num <= 0 || force_dg) {
					ItemUse2 (dialogType, _episodeList.release_dokuro_gold);
				} else {
					// Called without a cost, so a shortage of pieces keeps the item panel open
					// instead of falling back to gold.
					ItemUse3 (dialogType, itemType);
				}
				return;
			}

			// Example: WarriorRecover with charge_hp_recovery 50 calls ItemUse3 with item type 1
			// and cost 50, which switches to the gold panel at 50 if user_ticket1 is 0. When both
			// itemType and cost are 0, neither panel is activated, because both were turned off
			// above.
			if (itemType > 0 && cost > 0) {
				ItemUse3(dialogType, itemType, cost);
			} else if (cost > 0) {
				ItemUse2 (dialogType, cost);
			} else if (itemType > 0) {
				ItemUse3(dialogType, itemType);
			}
		}

		/// <summary>
		/// Must be called before SetType when the type is PrayerEpisodeRelease.
		/// </summary>
		public void SetEpisode(WebAPIData.EpisodeList episode){
			_episodeList = episode;
		}

		/// <summary>
		/// Shows only the gold panel. Its cancel button closes the dialog outright, so after a
		/// fallback from the item panel there is no way back to the item.
		/// </summary>
		void ItemUse2(DialogType dialogType, int cost) {
			GameObject dogoroal = Util.Find (gameObject, "itemuse_2dokurog");
			GameObject item = Util.Find (gameObject, "itemuse_3item");
			dogoroal.SetActive (true);
			item.SetActive (false);

			//ワリオ最大数限界突破専用表示
			GameObject maxdman = Util.Find(dogoroal, "warrior_warriormaxopen");
			maxdman.SetActive(dialogType == DialogType.WarriorExtend);
			//タイトル文章
			SetTitleMessage(maxdman, dialogType, false);

			//ドクロゴールド所持金
			SetDokuroGold (dogoroal, cost);
			
			GameObject dogorogold  = Util.Find(dogoroal, "dokurog");
			//やめる
			UIButton item_yameru = Util.FindAndGetComponent<UIButton>(dogorogold, "btn_yameru");
			GeneUtil.SetButtonScale(item_yameru);
			GeneUtil.SetButtonSe(item_yameru, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(item_yameru.onClick, delegate() {
				OnBtnReturn();
			});
		}



		/// <summary>
		/// Shows only the item panel. cost is the gold price to fall back to; 0 means there is no
		/// fallback.
		/// </summary>
		void ItemUse3(DialogType dialogType, int item_type, int cost = 0) {
			GameObject dogoroal = Util.Find (gameObject, "itemuse_2dokurog");
			GameObject item = Util.Find (gameObject, "itemuse_3item");
			
			dogoroal.SetActive (false);
			item.SetActive (true);

			//戦士の数限界突破専用表示
			GameObject maxitem = Util.Find(item, "warrior_slotopen");
			maxitem.SetActive(dialogType == DialogType.SlotExtend);


			bool flag = true;
			// For SlotExtend, the title wording depends on stock: with no user_ticket4, the
			// message speaks of spending gold. Every other type says an item is used.
			if (dialogType == DialogType.SlotExtend) {
				flag = (UserData.userData.data.user_ticket4 != 0);
			}

			//タイトル文章
			SetTitleMessage(maxitem, dialogType, flag);

			// SetItem wires the item panel before reporting stock. When nothing is held and a gold
			// price exists, the gold panel takes over and this setup returns before wiring the
			// cancel button.
			if (!SetItem (item, item_type, cost:0) && cost > 0) {
				ItemUse2 (dialogType, cost);
				return;
			}

			GameObject itembg  = Util.Find(item, "item");
			//やめる
			UIButton item_yameru = Util.FindAndGetComponent<UIButton>(itembg, "btn_yameru");
			GeneUtil.SetButtonScale(item_yameru);
			GeneUtil.SetButtonSe(item_yameru, GeneSound.SE.CANCEL);
			// When a gold price exists, cancelling the item offers the gold panel instead of
			// closing.
			GeneUtil._EventDelegate.Set(item_yameru.onClick, delegate() {
				if (cost > 0) {
					ItemUse2 (dialogType, cost);
				} else {
					OnBtnReturn ();
				}
			});
		}

		/// <summary>
		/// Fills the item panel for a type: 0 is the dokuro gold balance, 1 to 6 are named tickets
		/// with their counts, and 7 is the episode's memory piece. Returns whether the player holds
		/// enough: for type 7, at least memory_piece_num pieces (needing 3 and holding 2 gives
		/// false); for other types, any count above 0. The cost parameter is not read.
		/// </summary>
		bool SetItem(GameObject obj, int type, int cost = 0) {
			GameObject item  = Util.Find(obj, "item");
			
			GameObject icon = Util.Find(item, "icon");
			GameObject flame  = Util.Find(item, "base");
			UITexture itemIcon = Util.FindAndGetComponent<UITexture>(icon, "base/icon");
			UILabel label_name = Util.FindAndGetComponent<UILabel>(item, "LabelName");
			UILabel label_cnt  = Util.FindAndGetComponent<UILabel>(item, "cnt");

			int num = 0;
			string itemName = string.Empty;
			var userData = UserData.userData.data;
			switch (type) {
				case 0:
					num = userData.user_dokuro_gold;
					break;
				case 1:
					itemName = GameData.getItemName(5, 1);
					num = userData.user_ticket1;
					break;
				case 2:
					itemName = GameData.getItemName(5, 2);
					num = userData.user_ticket2;
					break;
				case 3:
					itemName = GameData.getItemName(5, 3);
					num = userData.user_ticket3;
					break;
				case 4:
					itemName = GameData.getItemName(5, 4);
					num = userData.user_ticket4;
					break;
				case 5:
					itemName = GameData.getItemName(5, 5);
					num = userData.user_ticket5;
					break;
				case 6:
					itemName = GameData.getItemName(5, 6);
					num = userData.user_ticket6;
					break;
				case 7:
					itemName = GeneDB.MasterMemoryPiece.GetMemoryPieceName(_episodeList.memory_piece_type);
					num = GetUserMemoryPieceNum(_episodeList.memory_piece_type);
					break;
			}

			// Types below 7 use a plain texture; memory pieces use the KiokuIcon component on the
			// icon object.
			if (type < 7) {
				Texture icon2 = GameData.getItemIcon(5, type, null);
				itemIcon.mainTexture = icon2;
			} else {
				KiokuIcon TensionIcon = Util.GetComponent<KiokuIcon>(itemIcon.gameObject);
				TensionIcon.SetKiokuIcon(_episodeList.memory_piece_type);
			}

			label_name.text = itemName;
			label_cnt.text  = string.Format("{0}", num);

			
			UIButton item_use = Util.FindAndGetComponent<UIButton>(item, "btn_use");
			GeneUtil.SetButtonScale(item_use);
			GeneUtil.SetButtonSe(item_use, GeneSound.SE.CLICK);
			// Reports 1, clears onUse so a repeated tap cannot report again, then closes the
			// dialog.
			GeneUtil._EventDelegate.Set(item_use.onClick, delegate() {
				if (onUse != null) {
					onUse(1);
				}
				onUse = null;
				OnBtnReturn();
			});

			if (type == 7) {
				return (GetUserMemoryPieceNum(_episodeList.memory_piece_type) >= _episodeList.memory_piece_num);
			}
			return (num > 0);
		}
		
		/// <summary>
		/// Shows the gold price and the balance read at setup time; the tap handler compares
		/// against this stored value, not a fresh balance. Example: cost 100 with 80 held opens the
		/// shortage message, while 100 held is enough and reports 2. The dialog closes in both
		/// cases.
		/// </summary>
		void SetDokuroGold(GameObject obj, int cost) {
			GameObject dogoroal  = Util.Find(obj, "dokurog");
			GameObject icon  = Util.Find(dogoroal, "icon");
			UILabel label_cnt = Util.FindAndGetComponent<UILabel>(icon, "base/cnt");
			UILabel label_cnt_all = Util.FindAndGetComponent<UILabel>(icon, "icon/cnt");

			int have = UserData.userData.data.user_dokuro_gold;

			label_cnt.text  = string.Format("{0}", cost);
			label_cnt_all.text  = string.Format("{0}", have);
			
			UIButton dokurog = Util.FindAndGetComponent<UIButton>(dogoroal, "btn_use");
			GeneUtil.SetButtonScale(dokurog);
			GeneUtil.SetButtonSe(dokurog, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(dokurog.onClick, delegate() {
				//所持ドクロゴールドが足りているか？
				if( cost > have ) {
					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.DokuroGoldShortage(cost);//ドクロゴールド不足メッセージ表示
					// The shortage dialog is placed under _dialogParent, the parent recorded by
					// Show.
					dialog.Show(_dialogParent);
				} else {
					if (onUse != null) {
						onUse(2);
					}
					onUse = null;
				}
				OnBtnReturn();
			});
		}
		
		/// <summary>
		/// Fills Labeltitle and LabelMessage under obj, then activates obj. item_flag chooses the
		/// item or gold wording as the message prefix. For PrayerEpisodeRelease with item_flag set,
		/// the prefix is replaced by the piece name and the needed count from _episodeList.
		/// GravidaExtend and PartyExtend get an empty title and only the prefix.
		/// </summary>
		void SetTitleMessage(GameObject obj, DialogType dialogType, bool item_flag = true) {
			UILabel label_title = Util.FindAndGetComponent<UILabel>(obj, "Labeltitle");
			UILabel label_message = Util.FindAndGetComponent<UILabel>(obj, "LabelMessage");
			string item = (item_flag) ? "アイテムを使用して" : "ドクロゴールドを消費して";

			switch (dialogType) {
				case DialogType.WarriorRecover :
					label_title.text = "戦士のHPを回復";
					label_message.text = item + "\n戦士のHPを全回復できます。";
					break;
				case DialogType.PrayerRecover :
					label_title.text = "祈り人の疲労を回復";
					label_message.text = item + "\nこの祈り人の疲労を回復できます。";
					break;
				case DialogType.SeedRecover :
					label_title.text = "生命の種を回復";
					label_message.text = item + "\n生命の種を回復できます。";
					break;
				case DialogType.SlotExtend :
					label_title.text = "戦士の器を拡張";
					label_message.text = item + "\n戦士の器を増やすことができます。";
					break;
				case DialogType.GravidaExtend :
					label_title.text = string.Empty;
					label_message.text = item + string.Empty;
					break;
				case DialogType.PartyExtend :
					label_title.text = string.Empty;
					label_message.text = item + string.Empty;
					break;
				case DialogType.BirthImmediate :
					label_title.text = "誕生までの時間を短縮";
					label_message.text = item + "戦士誕生までの時間を短縮できます。";
					break;
				case DialogType.WarriorExtend :
					label_title.text = "戦士の最大数を拡張";
					label_message.text = item + "所有できる戦士の最大数を\n増やすことができます。";
					break;
				case DialogType.PrayerExtend :
					label_title.text = "祈り人の最大数を拡張";
					label_message.text = item + "所有できる祈り人の最大数を\n増やすことができます。";
					break;
				case DialogType.PrayerLevelMaxUp :
					label_title.text = "祈り人の限界突破";
					label_message.text = item + "祈り人の限界Lv.を\n増やすことができます。";
					break;
				case DialogType.PrayerEpisodeRelease :
					label_title.text = "祈り人のエピソード解放";
					if (item_flag) {
						string itemTypeName = GeneDB.MasterMemoryPiece.GetMemoryPieceName(_episodeList.memory_piece_type);
						int needPieceNum = _episodeList.memory_piece_num;
						item = string.Format("{0}を{1}個使用して", itemTypeName, needPieceNum);
					}
					label_message.text = item + "祈り人のエピソードを\n解放することができます。";
					break;
			}

			obj.SetActive(true);
		}

		/// <summary>
		/// Only requests the hide; onEnd comes later from OnDialogHideAnimationEnd.
		/// </summary>
		void OnBtnReturn() {
			selfDialog.HideAndDestroy();
		}
		void OnDialogHideAnimationEnd() {
			if (onEnd != null) {
				onEnd();
			}
		}

		/// <summary>
		/// Resolves a dialog parent the same way HelpDialog.Show does and stores it for the gold
		/// shortage dialog. It returns the parent so the caller can place further dialogs under it.
		/// </summary>
		public DialogParent Show(DialogParent dialogParent = null)
		{
			if(dialogParent == null)
			{
				var Active = Util.FindActive("UI Effect");
				var uieffectRoot = Util.Find(Active, "UIEffectObject");
				var dialogparent = Util.Find(uieffectRoot, "DialogParent", false);
				if (dialogparent == null){
					dialogparent = new GameObject("DialogParent");
					dialogparent.transform.parent	= uieffectRoot.transform;
					dialogparent.transform.localScale = Vector3.one;
				}
				dialogParent = Util.AddComponentIfNotExist <DialogParent>(dialogparent);
			}
			Util.SetLayerRecursive (gameObject, dialogParent.gameObject.layer);

			_dialogParent = dialogParent;

			gameObject.GetComponent<Dialog>().Show(dialogParent);


			return _dialogParent;
		}

		/// <summary>
		/// During a tutorial, only the BirthImmediate type reports the end of its show animation to
		/// TutorialManager.
		/// </summary>
		void OnDialogShowAnimationEnd() {
			if( TutorialManager.IsTutorial() ){
				if (_dialogType == DialogType.BirthImmediate) {
					TutorialManager.OnEvent ("ZitanDialogShowEnd");
				}
			}
		}


		/// <summary>
		/// Activates the instance and adds ItemUseDialog and Dialog only if the prefab lacks them,
		/// so create works whether or not the prefab already carries these components.
		/// </summary>
		static public ItemUseDialog create() {

			GameObject obj = Util.ResourceInstantiate<GameObject>("Dialog/ItemUseDialog");
			obj.SetActive(true);
			ItemUseDialog Component = Util.AddComponentIfNotExist <ItemUseDialog> (obj);
			Dialog Dialog_c = Util.AddComponentIfNotExist <Dialog> (obj);

			return Component;
		}

		/// <summary>
		/// Looks up the first entry for the memory piece type in the player's list; a type with no
		/// entry counts as 0.
		/// </summary>
		private int GetUserMemoryPieceNum (int type){
			var userData = UserData.userData.data;
			WebAPIData.MemoryPieceList MemoryPieceList = userData.memory_piece_list.Find(
				delegate(WebAPIData.MemoryPieceList _list) {
					return _list.memory_piece_type == type;
				}
			);

			if (MemoryPieceList == null) {
				return 0;
			}

			return MemoryPieceList.user_pieces;
		}

	}
}
