/*
 * A Unity dialog lets the player save the party currently being arranged into one of several
 * numbered preset slots. Show first fetches the stored presets from the server, then SetParam
 * builds one grid item per slot, plus a purchase item when more slots can be bought. Update reads
 * which slot is centred in the horizontally scrolling grid, and uses it to enable the save button
 * and the left/right indicators. OnBtnSave asks for confirmation and SavePreset sends the party;
 * once the request ends, the slot's data and item are refreshed. party_list and obj_list share
 * indices: index i holds preset id i+1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prirerex;

namespace Game {
	/// <summary>
	/// Awake looks up this Dialog on the same object, so the attribute guarantees it exists.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class PresetSaveDialog : MonoBehaviour {

		/// <summary>
		/// Used to show and hide this dialog, and its dialogParent hosts the confirmation and shop
		/// dialogs.
		/// </summary>
		private Dialog selfDialog;

		/// <summary>
		/// Invoked by the return button just before the dialog is hidden and destroyed.
		/// </summary>
		public Action onReturn;

		/// <summary>
		/// Created in Awake and cleared in OnDestroy.
		/// </summary>
		private WaitTimerSecond timer;

		private GridScrollView	gridScrollView;

		/// <summary>
		/// Stays null until SetParam runs, which keeps Update from touching the button before the
		/// grid exists.
		/// </summary>
		private UIButton _btn_save = null;

		/// <summary>
		/// One entry per preset slot; index 0 holds preset id 1.
		/// </summary>
		private List<WebAPIData.PartyList> party_list;

		/// <summary>
		/// Grid items in the same order as party_list, so a slot's item can be refreshed by index
		/// after saving.
		/// </summary>
		private List<GameObject> obj_list;

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);
			timer = new WaitTimerSecond();
		}

		/// <summary>
		/// Rebuilds the whole grid from UserData and the preset list the server last returned; it
		/// runs from Show and again after a slot expansion is bought.
		/// </summary>
		public void SetParam()
		{
			var btn = Util.FindAndGetComponent<UIButton>(gameObject, "btn_return");
            btn.gameObject.SetActive(true);
            GeneUtil.SetButtonScale(btn);
            GeneUtil.SetButtonSe(btn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(btn.onClick, () =>
            {
                OnBtnReturn();
            });
			
            var btn_ok = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok");
			_btn_save = btn_ok;
			btn_ok.gameObject.SetActive(true);
            GeneUtil.SetButtonScale(btn_ok);
            GeneUtil.SetButtonSe(btn_ok, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(btn_ok.onClick, () =>
            {
                OnBtnSave();
            });

			gridScrollView = Util.FindAndGetComponent<GridScrollView>(gameObject, "partylist");
			gridScrollView.Clear();

			UserData data = UserData.userData;
			// The slot count is the base maximum plus purchased extra slots, e.g. 5 + 2 gives
			// seven slots with ids 1 to 7.
			int party_max = data.data.user_party_max + data.data.user_party_charge_add;
			party_list = new List<WebAPIData.PartyList>();
			obj_list = new List<GameObject>();
			for( int no=0 ; no<party_max ; no++ ){

				// Every slot starts empty, so slots with no stored preset display as empty.
				WebAPIData.PartyList param = new WebAPIData.PartyList{party_id = (no+1),
					warrior1_serial_id = string.Empty,
					warrior1_slot1_prayer_id = string.Empty,
					warrior1_slot2_prayer_id = string.Empty,
					warrior1_slot3_prayer_id = string.Empty,
					warrior1_slot4_prayer_id = string.Empty,
					warrior2_serial_id = string.Empty,
					warrior2_slot1_prayer_id = string.Empty,
					warrior2_slot2_prayer_id = string.Empty,
					warrior2_slot3_prayer_id = string.Empty,
					warrior2_slot4_prayer_id = string.Empty,
					warrior3_serial_id = string.Empty,
					warrior3_slot1_prayer_id = string.Empty,
					warrior3_slot2_prayer_id = string.Empty,
					warrior3_slot3_prayer_id = string.Empty,
					warrior3_slot4_prayer_id = string.Empty,
				};
				party_list.Add(param);
			}
			// A stored preset fills the slot at its id minus one, e.g. preset_id 3 fills
			// party_list[2]; ids of zero or below are skipped.
			foreach( var preset in WebAPI._PartyPrelistData.preset_list ){
				if( preset.preset_id > 0 ){
					WebAPIData.PartyList param = party_list[preset.preset_id-1];
					PresetLoadDialog.PartySet(param, preset);
				}
			}

			foreach( var param in party_list ){
				
				var obj = gridScrollView.CloneSourceItem();
				// D02 pads the id to two digits, giving names such as "warrior_03".
				obj.name = string.Format("warrior_{0:D02}", param.party_id);
				PresetLoadDialog.SetWarriorParam(obj, param);
				gridScrollView.AddItem(obj);
				obj_list.Add(obj);
			}
	
            // The template item stays hidden; a visible copy is added only while the purchased
            // extra count is below the configured maximum.
            GameObject obj_expand = Util.Find(gridScrollView.gameObject, "party_expand");
			obj_expand.gameObject.SetActive(false);
			GameData.Setting.ChargeExtend extend = GameData.GetSetting().CEParty;
            if (extend != null && data.data.user_party_charge_add < extend.extend_max)
            {
                GameObject expand = CloneItem(gridScrollView.gameObject, obj_expand);
                expand.name = string.Format("warrior_expand");
                SetExpandParam(expand);
                gridScrollView.AddItem(expand);
            }


			// Lays out the newly added items.
			gridScrollView.Reposition();

		}

        /// <summary>
        /// The clone is placed under the grid's parent at zero position and unit scale, then
        /// activated.
        /// </summary>
        private GameObject CloneItem(GameObject parent, GameObject item)
        {
            GameObject obj = Util.Instantiate(item);
            obj.transform.parent = parent.transform.parent;
            obj.transform.localPosition = Vector3.zero; obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            return obj;
        }

		/// <summary>
		/// The collider and drag components let the purchase item drag the scroll view like the
		/// slot items; the BG button under ExpandWarriors02 opens the shop.
		/// </summary>
		public void SetExpandParam( GameObject obj )
		{
			var obj1 = Util.Find(obj, "ExpandWarriors01");
			var obj2 = Util.Find(obj, "ExpandWarriors02");
			var obj3 = Util.Find(obj, "ExpandWarriors03");

			BoxCollider collider = GeneUtil.AddCollider(obj);
			Util.AddComponentIfNotExist<UIDragScrollView>(obj);
			Util.AddComponentIfNotExist<WarriorSelectDialog.DragCheck>(obj);

			var btn = Util.FindAndGetComponent<UIButton>(obj2.gameObject, "BG");
            GeneUtil.SetButtonScale(btn);
            GeneUtil.SetButtonSe(btn, GeneSound.SE.CLICK);
            GeneUtil._EventDelegate.Set(btn.onClick, () =>
            {
                OnBtnExpand();
            });
		}

        /// <summary>
        /// If the purchased item has the same article type the shop was centred on, SetParam runs
        /// again so the grid grows to the new slot count.
        /// </summary>
        private void OnBtnExpand()
        {
            DmmItemListController dlic = new DmmItemListController();
            dlic.SetCenteringArticleType(32);
            dlic.onBuy += (item) =>
            {
                if (item.charge_article_type == 32)
                    SetParam();
            };
            dlic.Show(selfDialog.dialogParent);
        }


		/// <summary>
		/// 戻る
		/// </summary>
		private void OnBtnReturn()
		{
			// 終了通知
			if( onReturn!=null ){
				onReturn();
			}

			// This runs after onReturn, so the caller is notified before the dialog goes away.
			selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// The slot index comes from the scroll offset rounded to the nearest cell. With cellWidth
		/// 200 and clipOffset.x 350, (350 + 100) / 200 = 2.25 truncates to 2, which is preset id 3.
		/// An index at or past the slot count means the purchase item is centred, so nothing is
		/// saved.
		/// </summary>
		private void OnBtnSave()
		{
			float cellWidth = gridScrollView.uiGrid.cellWidth;
			int no = (int)((gridScrollView.uiScrollView.panel.clipOffset.x + cellWidth/2f)/cellWidth);
			if( no >= party_list.Count ){
				return;
			}

			MessageDialog md = MessageDialog.MakeDialog();
			md.buttonStyle = MessageDialog.Style.OKCancel;
			md.text = "この部隊枠に現在の部隊を保存しますか？"
			+ "\n\n※部隊が既に保存されている場合は、"
			+ "\n上書きされますのでご注意願います。";
			md.Show(selfDialog.dialogParent, (btn)=>{
				switch (btn) {
				case MessageDialog.Button.OK:
					{
						// SavePreset takes the 1-based preset id, and the callback refreshes the
						// item at the 0-based index.
						SavePreset(no+1, ()=>{
								var param = party_list[no];
								var obj = obj_list[no];

								PresetLoadDialog.SetWarriorParam(obj, param);
							});
					}
					break;
				}
			});
							

		}

		/// <summary>
		/// Takes a 1-based slot number and returns true only when all three warrior serials are
		/// empty or "0".
		/// </summary>
		private bool CheckSave( int no )
		{
			var data = party_list[no-1];
			if( data.warrior1_serial_id.Length == 0 || data.warrior1_serial_id.Equals("0") )
				if( data.warrior2_serial_id.Length == 0 || data.warrior2_serial_id.Equals("0") )
					if( data.warrior3_serial_id.Length == 0 || data.warrior3_serial_id.Equals("0") )
						return true;
			return false;
			
		}

		/// <summary>
		/// The party comes from PartySetStage2. Each warrior's prayer slot ids are copied in order,
		/// up to four; a missing warrior or a missing slot gives an empty string.
		/// </summary>
		private void SavePreset( int no, Action end )
		{
			var data = PartySetStage2._stage.getPartyList();

			var warrior1 = GameData.GetWarriorParam(data.warrior1_serial_id);
			var warrior2 = GameData.GetWarriorParam(data.warrior2_serial_id);
			var warrior3 = GameData.GetWarriorParam(data.warrior3_serial_id);

			data.warrior1_slot1_prayer_id = (warrior1!=null&&warrior1.param.slot_list.Count > 0)?warrior1.param.slot_list[0].user_prayers_id:string.Empty;
			data.warrior1_slot2_prayer_id = (warrior1!=null&&warrior1.param.slot_list.Count > 1)?warrior1.param.slot_list[1].user_prayers_id:string.Empty;
			data.warrior1_slot3_prayer_id = (warrior1!=null&&warrior1.param.slot_list.Count > 2)?warrior1.param.slot_list[2].user_prayers_id:string.Empty;
			data.warrior1_slot4_prayer_id = (warrior1!=null&&warrior1.param.slot_list.Count > 3)?warrior1.param.slot_list[3].user_prayers_id:string.Empty;
			data.warrior2_slot1_prayer_id = (warrior2!=null&&warrior2.param.slot_list.Count > 0)?warrior2.param.slot_list[0].user_prayers_id:string.Empty;
			data.warrior2_slot2_prayer_id = (warrior2!=null&&warrior2.param.slot_list.Count > 1)?warrior2.param.slot_list[1].user_prayers_id:string.Empty;
			data.warrior2_slot3_prayer_id = (warrior2!=null&&warrior2.param.slot_list.Count > 2)?warrior2.param.slot_list[2].user_prayers_id:string.Empty;
			data.warrior2_slot4_prayer_id = (warrior2!=null&&warrior2.param.slot_list.Count > 3)?warrior2.param.slot_list[3].user_prayers_id:string.Empty;
			data.warrior3_slot1_prayer_id = (warrior3!=null&&warrior3.param.slot_list.Count > 0)?warrior3.param.slot_list[0].user_prayers_id:string.Empty;
			data.warrior3_slot2_prayer_id = (warrior3!=null&&warrior3.param.slot_list.Count > 1)?warrior3.param.slot_list[1].user_prayers_id:string.Empty;
			data.warrior3_slot3_prayer_id = (warrior3!=null&&warrior3.param.slot_list.Count > 2)?warrior3.param.slot_list[2].user_prayers_id:string.Empty;
			data.warrior3_slot4_prayer_id = (warrior3!=null&&warrior3.param.slot_list.Count > 3)?warrior3.param.slot_list[3].user_prayers_id:string.Empty;

			WebAPI api = new WebAPI();
			api.PartyPreset(	no, 
			                 	data.warrior1_serial_id,
							    data.warrior1_slot1_prayer_id,
								data.warrior1_slot2_prayer_id,
								data.warrior1_slot3_prayer_id,
								data.warrior1_slot4_prayer_id,
								data.warrior2_serial_id,
							    data.warrior2_slot1_prayer_id,
								data.warrior2_slot2_prayer_id,
								data.warrior2_slot3_prayer_id,
								data.warrior2_slot4_prayer_id,
								data.warrior3_serial_id,
							    data.warrior3_slot1_prayer_id,
								data.warrior3_slot2_prayer_id,
								data.warrior3_slot3_prayer_id,
								data.warrior3_slot4_prayer_id);
			// The local slot is overwritten only after the request finishes, and then end
			// refreshes the slot's grid item.
			api.RequestAllEnd(()=>{
					var param = party_list[no-1];
					param.warrior1_serial_id = data.warrior1_serial_id;
					param.warrior1_slot1_prayer_id = data.warrior1_slot1_prayer_id;
					param.warrior1_slot2_prayer_id = data.warrior1_slot2_prayer_id;
					param.warrior1_slot3_prayer_id = data.warrior1_slot3_prayer_id;
					param.warrior1_slot4_prayer_id = data.warrior1_slot4_prayer_id;
					param.warrior2_serial_id = data.warrior2_serial_id;
					param.warrior2_slot1_prayer_id = data.warrior2_slot1_prayer_id;
					param.warrior2_slot2_prayer_id = data.warrior2_slot2_prayer_id;
					param.warrior2_slot3_prayer_id = data.warrior2_slot3_prayer_id;
					param.warrior2_slot4_prayer_id = data.warrior2_slot4_prayer_id;
					param.warrior3_serial_id = data.warrior3_serial_id;
					param.warrior3_slot1_prayer_id = data.warrior3_slot1_prayer_id;
					param.warrior3_slot2_prayer_id = data.warrior3_slot2_prayer_id;
					param.warrior3_slot3_prayer_id = data.warrior3_slot3_prayer_id;
					param.warrior3_slot4_prayer_id = data.warrior3_slot4_prayer_id;
					if( end!=null ) end();
				});
							
		}


		/// <summary>
		///  ダイアログを表示する
		/// </summary>
		/// <param name="dialogparent">親UIパレント</param>
		public void Show(DialogParent dialogparent)
		{
			// The preset list has to arrive before SetParam can place stored presets into their
			// slots.
			WebAPI api = new WebAPI();
			api.PartyPrelist(0, 1000);
			api.RequestAllEnd(()=>{
				SetParam();
				// Gives every child the parent's layer, so the dialog renders together with its
				// parent UI.
				Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
				selfDialog.Show(dialogparent);
			});
		}

		// ダイアログが表示しきった後に呼び出される
		private void OnDialogShowAnimationEnd()
		{
		}
		
		private void Start () {
		}
		
		private void Update () {

			// Both checks stay false until SetParam has built the grid.
			if( gridScrollView != null ){
				var uiScrollView = gridScrollView.uiScrollView;
				if( uiScrollView != null && _btn_save != null ){
					float cellWidth = gridScrollView.uiGrid.cellWidth;
					int no = (int)((gridScrollView.uiScrollView.panel.clipOffset.x + cellWidth/2f)/cellWidth);
					// Saving is allowed only when scrolling has stopped and a real slot, not the
					// purchase item, is centred.
					_btn_save.isEnabled = ((uiScrollView.currentMomentum == Vector3.zero) && (no < party_list.Count));
	
				Vector3 localPos = gridScrollView.transform.localPosition;
				float width = gridScrollView.uiGrid.cellWidth;
				// count is the index of the last grid child, which is how many cell widths the
				// grid can scroll.
				int count = gridScrollView.uiGrid.GetChildList().Count-1;

				// With one slot or none there is nothing to scroll to, so both indicators are
				// hidden.
				if( obj_list.Count <= 1 ){
					CursolEnable(false, false );
					CursolEnable(true, false );
				}else{
	            // The grid moves left as the player scrolls right. With width 200 and count 3, the
	            // left arrow shows when x < -20 and the right arrow when x > -580.
	            CursolEnable(false, localPos.x < -width/10);
	            CursolEnable(true, localPos.x > -width*count + width/10);
				}
				}
			}
		}


        /// <summary>
        /// false selects "L" and true selects "R". When a hidden arrow is shown, its tweens copy
        /// the phase and direction of the other arrow's tween so both pulse in step.
        /// </summary>
        private void CursolEnable(bool l_r, bool flag)
        {
            GameObject obj1 = Util.Find(gameObject, "indicateLR/" + (!l_r ? "L" : "R"));
            GameObject obj2 = Util.Find(gameObject, "indicateLR/" + (l_r ? "L" : "R"));
            if (flag && !obj1.gameObject.activeSelf)
            {
                UITweener[] tween1 = obj1.GetComponents<UITweener>();
                UITweener tween2 = obj2.GetComponent<UITweener>();
                foreach (UITweener tween in tween1)
                {
                    tween.tweenFactor = tween2.tweenFactor;
                    if (tween.direction != tween2.direction) tween.Toggle();
                }
            }
            obj1.gameObject.SetActive(flag);
        }


        /// <summary>
        /// 消滅
        /// </summary>
        private void OnDestroy()
        {
			// timer is null if Awake never ran.
			if (timer != null){
				timer.Clear();
			}
        }

		/// <summary>
		/// The component is added to an instance of the PresetLoadDialog prefab, so both dialogs
		/// share one layout.
		/// </summary>
		public static PresetSaveDialog create()
		{
            GameObject prefab = Util.ResourceInstantiate<GameObject>("UI/Dialog/PresetLoadDialog");
            PresetSaveDialog dialog = Util.AddComponentIfNotExist<PresetSaveDialog>(prefab);
			return dialog;
		}
	}
}
