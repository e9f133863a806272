/*
 * Offers to recover the prayers that countPrayer counts in the selected party, paying either with
 * user_ticket5 items or with dokuro gold. SetType counts those prayers, shows one of the two
 * payment panels and wires the cancel button. SetItem or SetDokuroGold then fills that panel's
 * texts and wires btn_use in recover_common, which reports the chosen payment to onUse: 1 for
 * items, 2 for dokuro gold. Show stores the DialogParent so the gold shortage message can open on
 * it, and onEnd runs after the hide animation.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


namespace Game
{
	/// <summary>
	/// 確認ダイアログ
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class PrayerItemUseDialog : MonoBehaviour
	{
		Prirerex.Dialog selfDialog;
		/// <summary>
		/// Set by Show and used as the parent for the dokuro gold shortage message.
		/// </summary>
		Prirerex.DialogParent _dialogParent;
		public System.Action onEnd;
		/// <summary>
		/// Receives 1 when items are used and 2 when dokuro gold is paid; cleared after the first
		/// call.
		/// </summary>
		public System.Action<int> onUse;
		

		/// <summary>起動時処理</summary>
		void Awake ()
		{
			this.selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject);
			GameObject obj1 = Prirerex.Util.Find(this.gameObject, "base_l");
			UIButton btn_close = Prirerex.Util.FindAndGetComponent<UIButton>(obj1, "btn_Close");
			GeneUtil._EventDelegate.Set(btn_close.onClick, () => {
				OnBtnReturn();
			});
			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL, false);
		}

		/// <summary>待機状態の祈り人の数を集計する</summary>
		public static int countPrayer()
		{
			// Checks the twelve prayer slots (four per warrior, three warriors) of the party at
			// selectSlot and counts those whose status is 4. Null or empty ids, and ids with no
			// PrayerParam, are skipped; a prayer placed in two slots is counted twice.
			int cnt = 0 ;
			List<string> idlist = new List<string>();

			WebAPIData.PartyList pt = UserData.userData.partyList[UserData.userData.selectSlot];
			idlist.Add( pt.warrior1_slot1_prayer_id );
			idlist.Add( pt.warrior1_slot2_prayer_id );
			idlist.Add( pt.warrior1_slot3_prayer_id );
			idlist.Add( pt.warrior1_slot4_prayer_id );
			idlist.Add( pt.warrior2_slot1_prayer_id );
			idlist.Add( pt.warrior2_slot2_prayer_id );
			idlist.Add( pt.warrior2_slot3_prayer_id );
			idlist.Add( pt.warrior2_slot4_prayer_id );
			idlist.Add( pt.warrior3_slot1_prayer_id );
			idlist.Add( pt.warrior3_slot2_prayer_id );
			idlist.Add( pt.warrior3_slot3_prayer_id );
			idlist.Add( pt.warrior3_slot4_prayer_id );

			foreach(string id in idlist) {
				if(id != null && id != string.Empty) {
					GameData.PrayerParam p = GameData.GetPrayerParam(id);
					if(p != null && p.param.status == 4) {
						cnt++;
					}
				}
			}
			return cnt;
		}

		/// <summary>表示</summary>
		public void SetType(bool force_dg = false)
		{
			// Both payment panels start hidden so that only the branch below reactivates one.
			GameObject recover_item = Prirerex.Util.Find(this.gameObject, "recover_item");
			GameObject recover_dg = Prirerex.Util.Find(this.gameObject, "recover_dokuro");
			recover_item.SetActive(false);
			recover_dg.SetActive(false);

			GameData.Setting setting = GameData.GetSetting();
			int cost = setting.charge_cure_tiredness;
			int tired_max = countPrayer();
			GameObject recover_common = Prirerex.Util.Find(this.gameObject, "recover_common");
			UIButton btn_use = Prirerex.Util.FindAndGetComponent<UIButton>(recover_common,"btn_use");
			UIButton btn_cancel = Prirerex.Util.FindAndGetComponent<UIButton>(recover_common,"btn_yameru");
			
			//回復アイテム
			int nav = UserData.userData.data.user_ticket5;
			// When countPrayer returns 0, no panel is shown, btn_use is disabled and no use
			// handler is wired. Otherwise dokuro gold is used when the user has no user_ticket5 or
			// force_dg is true, and items are used in every other case.
			if(tired_max > 0) {
				if(nav == 0 || force_dg) {
					this.SetDokuroGold(recover_dg, tired_max);
				} else {
					this.SetItem(recover_item, 5, tired_max);
				}
			} else {
				btn_use.isEnabled = false;
			}
			
			GeneUtil.SetButtonScale(btn_cancel);
			GeneUtil.SetButtonSe(btn_cancel, GeneSound.SE.CANCEL, false);
			GeneUtil._EventDelegate.Set(btn_cancel.onClick, () => {
				OnBtnReturn();
			});
		}

		/// <summary>
		/// Shows the item panel for count prayers. type is passed on to getItemIcon, and the return
		/// value tells whether the user holds any of the item.
		/// </summary>
		bool SetItem(GameObject obj, int type, int count = 0)
		{
			obj.SetActive(true);
			
			GameObject icon_item = Prirerex.Util.Find(obj, "icon_item", true);
			UITexture item_icon = Prirerex.Util.FindAndGetComponent<UITexture>(icon_item, "base/icon", true);
			UILabel item_name = Prirerex.Util.FindAndGetComponent<UILabel>(icon_item, "LabelName", true);
			UILabel item_cnt = Prirerex.Util.FindAndGetComponent<UILabel>(icon_item, "cnt", true);
			UILabel msg1 = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_item/LabelMessage", true);
			UILabel msg2 = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_item/LabelMessage2", true);
			UILabel msg_attn = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_item/Label", true);
			
			int item_count = 0;
			string name = string.Empty;
			WebAPIResponse.UserInfoData d = UserData.userData.data;
			//アイテム名
			name = "百日ダケ";
			item_count = d.user_ticket5;
			
			//アイテム
			Texture tex = GameData.getItemIcon(5, type);
			item_icon.mainTexture = tex;
			item_name.text = name;
			item_cnt.text = string.Format("{0}", item_count);
			
			// No more items are used than are held: with count 5 and 3 items held, the message
			// offers 3 items and the notice says 2 prayers will not recover.
			int cnt = count;
			if(item_count < count) {
				cnt = item_count;
			}
			msg1.text = string.Format("アイテムを {0}個 使用して\n祈り人を回復することができます。", cnt);
			msg2.text = string.Format("疲労度ＭＡＸの祈り人が [FF0000]{0}人[-] います。", count);
			if(item_count < count) {
				msg_attn.text = string.Format("※アイテムが足りないので、[FF0000]{0}人[-] の祈り人が回復しません。", 
					(count - item_count));
			} else {
				// When there are enough items, the shortage notice is hidden instead of filled.
				msg_attn.gameObject.SetActive(false);
			}
			
			GameObject recover_common = Prirerex.Util.Find(this.gameObject, "recover_common");
			UIButton btn_use = Prirerex.Util.FindAndGetComponent<UIButton>(recover_common,"btn_use");
			GeneUtil.SetButtonScale(btn_use);
			GeneUtil.SetButtonSe(btn_use, GeneSound.SE.CLICK, false);
			// The click always reports 1 and closes the dialog. Clearing onUse stops a second
			// click, made before the object is gone, from reporting again.
			GeneUtil._EventDelegate.Set(btn_use.onClick, () => {
				if(this.onUse != null) {
					this.onUse.Invoke( 1 );
				}
				this.onUse = null;//連鎖回避
				this.OnBtnReturn();
			});

			return item_count > 0;
		}
		void SetDokuroGold(GameObject obj, int count)
		{
			obj.SetActive(true);

			GameObject icon = Prirerex.Util.Find(obj, "icon", true);
			UILabel msg = Prirerex.Util.FindAndGetComponent<UILabel>(icon, "base/cnt", true);
			UILabel item_cnt = Prirerex.Util.FindAndGetComponent<UILabel>(icon, "icon/cnt", true);
			UILabel msg1 = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_dokuro/LabelMessage", true);
			UILabel msg2 = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_dokuro/LabelMessage2", true);
			UILabel msg_attn = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "recover_dokuro/Label", true);
			
			// cnt is the user's dokuro gold and cost is the price per prayer.
			int cnt = UserData.userData.data.user_dokuro_gold;
			GameData.Setting setting = GameData.GetSetting();
			int cost = setting.charge_cure_tiredness;

			// When the gold covers at least one prayer but not all of them, t drops to as many
			// prayers as it pays for; otherwise t stays at count. With cost 10 and count 3: 25
			// gold gives t 2 and a total of 20, 40 gold gives t 3 and 30, and 5 gold keeps t 3 and
			// 30.
			int t = count;
			if(cnt >= cost && cnt < cost * count) {
				t = cnt / cost;
			}
			// From here on, cost holds the total price for t prayers, not the unit price.
			cost = t * cost;

			msg.text = string.Format("{0}", cost);
			item_cnt.text = string.Format("{0}", cnt);

			msg1.text = string.Format("ドクロゴールドを {0} 使用して\n祈り人を回復することができます。", cost);
			msg2.text = string.Format("疲労度ＭＡＸの祈り人が [FF0000]{0}人[-] います。", count);
			if(t < count) {
				msg_attn.text = string.Format("※ドクロゴールドが足りないので、[FF0000]{0}人[-] の祈り人が回復しません。", 
					(count - t));
			} else {
				msg_attn.gameObject.SetActive(false);
			}
			
			GameObject recover_common = Prirerex.Util.Find(this.gameObject, "recover_common");
			UIButton btn_use = Prirerex.Util.FindAndGetComponent<UIButton>(recover_common,"btn_use");
			GeneUtil.SetButtonScale(btn_use);
			GeneUtil.SetButtonSe(btn_use, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(btn_use.onClick, () => {
				// This branch is taken only when the gold cannot pay for even one prayer, since t
				// was otherwise lowered to what cnt covers. In that case a shortage message opens
				// on the stored parent and onUse is not called; the dialog closes either way.
				if(cost > cnt) {
					CommonMessageDialog p_dlg = CommonMessageDialog.create();
					p_dlg.DokuroGoldShortage(cost);
					p_dlg.Show(this._dialogParent);
				} else {
					if(this.onUse != null) {
						this.onUse.Invoke( 2 );
					}
					this.onUse = null;//連鎖回避
				}
				this.OnBtnReturn();
			});
			
			return;
		}

		/// <summary>戻る</summary>
		void OnBtnReturn()
		{
			selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// The only call site of onEnd here, so it runs after the hide animation.
		/// </summary>
		void OnDialogHideAnimationEnd()
		{
			if(this.onEnd != null) {
				this.onEnd();
			}
		}
		
		/// <summary>表示</summary>
		public Prirerex.DialogParent Show(Prirerex.DialogParent dialogParent = null)
		{
			// Without a parent, a DialogParent under UI Effect/UIEffectObject is found or created
			// with unit scale, and given the DialogParent component if it lacks one.
			if(dialogParent == null) {
				GameObject uiEffect = Prirerex.Util.FindActive("UI Effect");
				GameObject uiEffectObject = Prirerex.Util.Find(uiEffect, "UIEffectObject");
				GameObject dialogParentObj = Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
				if(dialogParentObj == null) {
					dialogParentObj = new GameObject("DialogParent");
					dialogParentObj.transform.parent = uiEffectObject.transform;
					dialogParentObj.transform.localScale = Vector3.one;
				}
				dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObj);
			}
			Prirerex.Util.SetLayerRecursive(gameObject, dialogParent.gameObject.layer);

			this._dialogParent = dialogParent;
			this.gameObject.GetComponent<Prirerex.Dialog>().Show(dialogParent);
			// Returns the parent actually used, which is the created or found one when null was
			// passed, so the caller can show further dialogs on it.
			return this._dialogParent;
		}

		void OnDialogShowAnimationEnd()
		{
		}	
		
		/// <summary> ダイアログを作る </summary>
		public static PrayerItemUseDialog create ()
		{
			// Activates the instance and adds this component and Prirerex.Dialog if the prefab
			// lacks them; SetType and Show still have to be called.
			GameObject dialog_obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/PrayerItemUseDialog");
			dialog_obj.SetActive(true);
			PrayerItemUseDialog dlg = Prirerex.Util.AddComponentIfNotExist<PrayerItemUseDialog>(dialog_obj);
			Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(dialog_obj);//規定デザイナが使用する
			
			return dlg;
		}
	}
}
