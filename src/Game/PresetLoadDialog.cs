/*
 * Shows the stored party presets as a horizontally scrolling grid and loads the centred preset
 * into the stage's current party. Show requests the preset list first, and only when the request
 * ends does SetParam build one empty entry per party slot, fill it from the response and clone a
 * grid item for each. Each item draws up to three warriors, with their prayers attached to private
 * copies. Every frame, Update works out the centred item from the scroll offset, enables the load
 * button only when scrolling has stopped on a non-empty entry, and shows or hides the left and
 * right indicators. Loading asks for confirmation, calls PartySelect, copies the preset's ids into
 * the stage's party and then closes the dialog.
 */
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Awake fetches this Dialog and uses it for Show and HideAndDestroy.
	/// </summary>
	[UnityEngine.RequireComponent(typeof(Prirerex.Dialog))]
	public class PresetLoadDialog : UnityEngine.MonoBehaviour 
	{
		private Prirerex.Dialog selfDialog;
		public System.Action onReturn = null;
		/// <summary>
		/// Created in Awake and cleared in OnDestroy.
		/// </summary>
		private Prirerex.WaitTimerSecond timer;
		private Prirerex.GridScrollView gridScrollView;
		/// <summary>
		/// Kept so that Update can enable or disable the load button every frame.
		/// </summary>
		private UIButton _btn_load;
		/// <summary>
		/// Index i holds the entry whose party_id is i+1, which is the preset number that CheckLoad
		/// and LoadPreset take.
		/// </summary>
		private List<WebAPIData.PartyList> party_list;
		private List<UnityEngine.GameObject> obj_list;

		public PresetLoadDialog() {}

		private void Awake()
		{
			selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
			timer = new Prirerex.WaitTimerSecond();
		}

		/// <summary>
		/// Copies the fifteen id fields (three warriors, each with a serial id and four prayer
		/// slots) from a preset into a party. Other fields, such as party_id, are left as they are.
		/// </summary>
		static public void PartySet(WebAPIData.PartyList dst,WebAPIData.PresetList src)
		{
			dst.warrior1_serial_id = src.warrior1_serial_id;
			dst.warrior1_slot1_prayer_id = src.warrior1_slot1_prayer_id;
			dst.warrior1_slot2_prayer_id = src.warrior1_slot2_prayer_id;
			dst.warrior1_slot3_prayer_id = src.warrior1_slot3_prayer_id;
			dst.warrior1_slot4_prayer_id = src.warrior1_slot4_prayer_id;
			
			dst.warrior2_serial_id = src.warrior2_serial_id;
			dst.warrior2_slot1_prayer_id = src.warrior2_slot1_prayer_id;
			dst.warrior2_slot2_prayer_id = src.warrior2_slot2_prayer_id;
			dst.warrior2_slot3_prayer_id = src.warrior2_slot3_prayer_id;
			dst.warrior2_slot4_prayer_id = src.warrior2_slot4_prayer_id;
			
			dst.warrior3_serial_id = src.warrior3_serial_id;
			dst.warrior3_slot1_prayer_id = src.warrior3_slot1_prayer_id;
			dst.warrior3_slot2_prayer_id = src.warrior3_slot2_prayer_id;
			dst.warrior3_slot3_prayer_id = src.warrior3_slot3_prayer_id;
			dst.warrior3_slot4_prayer_id = src.warrior3_slot4_prayer_id;
		}

		/// <summary>
		/// Same fifteen-field copy in the opposite direction, from a party into a preset.
		/// </summary>
		static public void PartySet(WebAPIData.PresetList dst,WebAPIData.PartyList src)
		{
			dst.warrior1_serial_id = src.warrior1_serial_id;
			dst.warrior1_slot1_prayer_id = src.warrior1_slot1_prayer_id;
			dst.warrior1_slot2_prayer_id = src.warrior1_slot2_prayer_id;
			dst.warrior1_slot3_prayer_id = src.warrior1_slot3_prayer_id;
			dst.warrior1_slot4_prayer_id = src.warrior1_slot4_prayer_id;
			
			dst.warrior2_serial_id = src.warrior2_serial_id;
			dst.warrior2_slot1_prayer_id = src.warrior2_slot1_prayer_id;
			dst.warrior2_slot2_prayer_id = src.warrior2_slot2_prayer_id;
			dst.warrior2_slot3_prayer_id = src.warrior2_slot3_prayer_id;
			dst.warrior2_slot4_prayer_id = src.warrior2_slot4_prayer_id;
			
			dst.warrior3_serial_id = src.warrior3_serial_id;
			dst.warrior3_slot1_prayer_id = src.warrior3_slot1_prayer_id;
			dst.warrior3_slot2_prayer_id = src.warrior3_slot2_prayer_id;
			dst.warrior3_slot3_prayer_id = src.warrior3_slot3_prayer_id;
			dst.warrior3_slot4_prayer_id = src.warrior3_slot4_prayer_id;
		}

		/// <summary>
		/// Reads WebAPI._PartyPrelistData, so it must run after the PartyPrelist request has ended,
		/// as Show arranges.
		/// </summary>
		public void SetParam()
		{
			//--------------------------------------------------------
			// 戻る
			{
				UIButton ret_btn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject,"btn_return");
				ret_btn.gameObject.SetActive(true);
				
				GeneUtil.SetButtonScale(ret_btn);
				GeneUtil.SetButtonSe(ret_btn,GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(ret_btn.onClick,()=>
				                            {
					OnBtnReturn();
				});
			}
			//--------------------------------------------------------
			// 読み込む
			{
				UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject,"btn_ok");
				// Stored so that Update can enable or disable the load button.
				_btn_load = btn;
				btn.gameObject.SetActive(true);
				
				GeneUtil.SetButtonScale(btn);
				GeneUtil.SetButtonSe(btn,GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(btn.onClick,()=>
				                            {
					OnBtnLoad();
				});
			}
			
			gridScrollView = Prirerex.Util.FindAndGetComponent<Prirerex.GridScrollView>(gameObject,"partylist");
			gridScrollView.Clear();
			
			UserData userdata = UserData.userData;
			// 表示用編成配列
			party_list = new List<WebAPIData.PartyList>();
			obj_list = new List<UnityEngine.GameObject>();
			
			// 一旦クリア
			int all_num = userdata.data.user_party_max+userdata.data.user_party_charge_add;
			for(int i=0;i<all_num;i++)
			{
				WebAPIData.PartyList party = new WebAPIData.PartyList();
				party.party_id = i+1;
				// 各武将
				party.warrior1_serial_id = string.Empty;
				party.warrior1_slot1_prayer_id = string.Empty;
				party.warrior1_slot2_prayer_id = string.Empty;
				party.warrior1_slot3_prayer_id = string.Empty;
				party.warrior1_slot4_prayer_id = string.Empty;
				party.warrior2_serial_id = string.Empty;
				party.warrior2_slot1_prayer_id = string.Empty;
				party.warrior2_slot2_prayer_id = string.Empty;
				party.warrior2_slot3_prayer_id = string.Empty;
				party.warrior2_slot4_prayer_id = string.Empty;
				party.warrior3_serial_id = string.Empty;
				party.warrior3_slot1_prayer_id = string.Empty;
				party.warrior3_slot2_prayer_id = string.Empty;
				party.warrior3_slot3_prayer_id = string.Empty;
				party.warrior3_slot4_prayer_id = string.Empty;
				party_list.Add(party);
			}
			foreach( WebAPIData.PresetList preset in WebAPI._PartyPrelistData.preset_list )
			{
				// preset_id is 1-based, so preset 3 fills index 2. It must lie between 1 and
				// all_num to index party_list.
				WebAPIData.PartyList party = party_list[preset.preset_id-1];
				PartySet(party,preset);
			}
			
			// メニューのリスト
			foreach( WebAPIData.PartyList party in party_list )
			{
				UnityEngine.GameObject party_base = gridScrollView.CloneSourceItem();
				
				// party_id 1 gives the name "warrior_01".
				party_base.name = string.Format("warrior_{0:D02}",party.party_id);
				
				// Called before AddItem, so each item is fully set up when it enters the grid.
				SetWarriorParam(party_base,party);
				
				gridScrollView.AddItem(party_base);
				obj_list.Add(party_base);
			}
			
			// 拡張
			UnityEngine.GameObject party_expand = Prirerex.Util.Find(gridScrollView.gameObject,"party_expand");
			// The expansion entry is hidden before Reposition, so only the party items are laid
			// out.
			party_expand.gameObject.SetActive(false);
			gridScrollView.Reposition();
		}
		
		/// <summary>
		/// Places the clone beside the given parent (under the parent's own parent) at local origin
		/// and unit scale, and activates it.
		/// </summary>
		private UnityEngine.GameObject CloneItem(UnityEngine.GameObject parent,UnityEngine.GameObject item)
		{
			UnityEngine.GameObject clone = Prirerex.Util.Instantiate<UnityEngine.GameObject>(item, true);
			clone.transform.parent = parent.transform.parent;
			clone.transform.localPosition = UnityEngine.Vector3.zero;
			clone.transform.localScale = UnityEngine.Vector3.one;
			clone.SetActive(true);
			return clone;
		}
		
		/// <summary>
		/// Returns null for null. Scalar fields are copied into a new WarriorList with an empty
		/// slot_list, so AddPrayerSlot fills the copy without changing the source's slots. master
		/// is shared, not copied.
		/// </summary>
		private static GameData.WarriorParam CopyWarrorParam(GameData.WarriorParam w)
		{
			if(w==null)return null;
			GameData.WarriorParam wp = new GameData.WarriorParam();
			WebAPIData.WarriorList src = w.param;
			WebAPIData.WarriorList dst = new WebAPIData.WarriorList();
			dst.user_warriors_id = src.user_warriors_id;
			dst.master_warrior_id = src.master_warrior_id;
			dst.warrior_attribute = src.warrior_attribute;
			dst.status = src.status;
			dst.is_lock = src.is_lock;
			dst.warrior_name = src.warrior_name;
			dst.warrior_level = src.warrior_level;
			dst.warrior_jobgene1 = src.warrior_jobgene1;
			dst.warrior_jobgene2 = src.warrior_jobgene2;
			dst.warrior_slot_max = src.warrior_slot_max;
			dst.warrior_hp_max = src.warrior_hp_max;
			dst.warrior_hp_now = src.warrior_hp_now;
			dst.warrior_hp_max_term = src.warrior_hp_max_term;
			dst.warrior_hp_max_remain = src.warrior_hp_max_remain;
			dst.warrior_attack = src.warrior_attack;
			dst.warrior_defense = src.warrior_defense;
			dst.slot_count = src.slot_count;
			dst.slot_list = new System.Collections.Generic.List<WebAPIData.WarriorSlotList>();
			wp.param = dst;
			wp.master = w.master;
			return wp;
		}

		/// <summary>
		/// Appends the slot and then sets slot_count to the list length. If only slots 1 and 3
		/// resolve, slot_count becomes 2 and the slots sit in order with no gap.
		/// </summary>
		private static void AddPrayerSlot(GameData.WarriorParam warrior, WebAPIData.PrayerList prayer)
		{
			System.Collections.Generic.List<WebAPIData.WarriorSlotList> list = warrior.param.slot_list;
			WebAPIData.WarriorSlotList data = new WebAPIData.WarriorSlotList();
			data.user_prayers_id = prayer.user_prayers_id;
			data.master_prayer_id = prayer.master_prayer_id;
			data.status = prayer.status;
			data.prayer_evolution_level = prayer.prayer_evolution_level;
			data.prayer_level = prayer.prayer_level;
			list.Add(data);
			warrior.param.slot_count = list.Count;
		}
		
		static public void SetWarriorParam(UnityEngine.GameObject obj, WebAPIData.PartyList party = null)
		{
			UILabel label_idx = Prirerex.Util.FindAndGetComponent<UILabel>(obj, "BG/slot_num");
			label_idx.text = string.Format("{0:D}", party.party_id);
			UnityEngine.GameObject warrior_base_1 = Prirerex.Util.Find(obj, "warrior_base01");
			UnityEngine.GameObject warrior_base_2 = Prirerex.Util.Find(obj, "warrior_base02");
			UnityEngine.GameObject warrior_base_3 = Prirerex.Util.Find(obj, "warrior_base03");
			// The collider and the drag components let each item take touches and pass drags to
			// the scroll view.
			UnityEngine.BoxCollider col = GeneUtil.AddCollider(obj);
			Prirerex.Util.AddComponentIfNotExist<UIDragScrollView>(obj);
			Prirerex.Util.AddComponentIfNotExist<WarriorSelectDialog.DragCheck>(obj);
			WarriorView warrior_view_1 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(warrior_base_1, "warrior");
			WarriorView warrior_view_2 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(warrior_base_2, "warrior");
			WarriorView warrior_view_3 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(warrior_base_3, "warrior");
			if (party!=null)
			{
				GameData.WarriorParam w1 = GameData.GetWarriorParam( party.warrior1_serial_id );
				GameData.WarriorParam w2 = GameData.GetWarriorParam( party.warrior2_serial_id );
				GameData.WarriorParam w3 = GameData.GetWarriorParam( party.warrior3_serial_id );
				GameData.WarriorParam w1c = CopyWarrorParam(w1);
				GameData.WarriorParam w2c = CopyWarrorParam(w2);
				GameData.WarriorParam w3c = CopyWarrorParam(w3);
				
				GameData.PrayerParam p1s1 = GameData.GetPrayerParam( party.warrior1_slot1_prayer_id );
				GameData.PrayerParam p1s2 = GameData.GetPrayerParam( party.warrior1_slot2_prayer_id );
				GameData.PrayerParam p1s3 = GameData.GetPrayerParam( party.warrior1_slot3_prayer_id );
				GameData.PrayerParam p1s4 = GameData.GetPrayerParam( party.warrior1_slot4_prayer_id );
				GameData.PrayerParam p2s1 = GameData.GetPrayerParam( party.warrior2_slot1_prayer_id );
				GameData.PrayerParam p2s2 = GameData.GetPrayerParam( party.warrior2_slot2_prayer_id );
				GameData.PrayerParam p2s3 = GameData.GetPrayerParam( party.warrior2_slot3_prayer_id );
				GameData.PrayerParam p2s4 = GameData.GetPrayerParam( party.warrior2_slot4_prayer_id );
				GameData.PrayerParam p3s1 = GameData.GetPrayerParam( party.warrior3_slot1_prayer_id );
				GameData.PrayerParam p3s2 = GameData.GetPrayerParam( party.warrior3_slot2_prayer_id );
				GameData.PrayerParam p3s3 = GameData.GetPrayerParam( party.warrior3_slot3_prayer_id );
				GameData.PrayerParam p3s4 = GameData.GetPrayerParam( party.warrior3_slot4_prayer_id );
				// Prayers are attached only when the warrior copy exists; a prayer found for an
				// empty warrior slot is dropped.
				if( w1c != null )
				{
					if (p1s1!=null)
					{
						AddPrayerSlot(w1c, p1s1.param);
					}
					if (p1s2!=null)
					{
						AddPrayerSlot(w1c, p1s2.param);
					}
					if (p1s3!=null)
					{
						AddPrayerSlot(w1c, p1s3.param);
					}
					if (p1s4!=null)
					{
						AddPrayerSlot(w1c, p1s4.param);
					}
				}
				if( w2c != null )
				{
					if (p2s1!=null)
					{
						AddPrayerSlot(w2c, p2s1.param);
					}
					if (p2s2!=null)
					{
						AddPrayerSlot(w2c, p2s2.param);
					}
					if (p2s3!=null)
					{
						AddPrayerSlot(w2c, p2s3.param);
					}
					if (p2s4!=null)
					{
						AddPrayerSlot(w2c, p2s4.param);
					}
				}
				if( w3c != null )
				{
					if (p3s1!=null)
					{
						AddPrayerSlot(w3c, p3s1.param);
					}
					if (p3s2!=null)
					{
						AddPrayerSlot(w3c, p3s2.param);
					}
					if (p3s3!=null)
					{
						AddPrayerSlot(w3c, p3s3.param);
					}
					if (p3s4!=null)
					{
						AddPrayerSlot(w3c, p3s4.param);
					}
				}
				
				warrior_view_1.recovery_flag = false;
				warrior_view_2.recovery_flag = false;
				warrior_view_3.recovery_flag = false;
				warrior_view_1.SetParam(w1c, 1);
				warrior_view_2.SetParam(w2c, 2);
				warrior_view_3.SetParam(w3c, 3);
				// アクティブ設定
				warrior_view_1.gameObject.SetActive(!(w1==null));
				warrior_view_2.gameObject.SetActive(!(w2==null));
				warrior_view_3.gameObject.SetActive(!(w3==null));
			}
			else
			{
				warrior_view_1.gameObject.SetActive(false);
				warrior_view_2.gameObject.SetActive(false);
				warrior_view_3.gameObject.SetActive(false);
			}
		}
		
		private void OnBtnReturn()
		{
			// The callback runs before the dialog is destroyed.
			if(onReturn!=null)
			{
				onReturn();
			}
			selfDialog.HideAndDestroy();
		}

		private void OnBtnLoad()
		{
			float w = gridScrollView.uiGrid.cellWidth;
			// Rounds the clip offset to the nearest cell. With cellWidth 400 and clipOffset.x 650,
			// (650+200)/400 = 2.125, which truncates to 2, so the third item and preset 3 are
			// chosen.
			int no = (int)(( gridScrollView.uiScrollView.panel.clipOffset.x + w/2.0f )/w);
			
			// Checked again here because Update sets the button state only once a frame.
			if(!CheckLoad(no+1))
			{
				return;
			}
			
			MessageDialog msg = MessageDialog.MakeDialog();
			msg.buttonStyle = MessageDialog.Style.OKCancel;
			msg.text = "この枠の部隊を読み込みますか？\n\n※現在、ご利用中の部隊は\n上書きされますのでご注意願います。";
			msg.Show(selfDialog.dialogParent,(MessageDialog.Button btn)=>{
				switch(btn)
				{
				case MessageDialog.Button.OK:
					//割り当て開始
					LoadPreset(no+1,()=>{
						PartySetStage2._stage.updateParty();
						selfDialog.HideAndDestroy();
					});
					break;
				default:
					break;
				}
			});
		}
		
		/// <summary>
		/// no is 1-based. The result is false past the end of party_list, and also when all three
		/// warrior serial ids are empty or "0". Serials "", "0" and "123" give true.
		/// </summary>
		private bool CheckLoad(int no)
		{
			if( no-1 >= party_list.Count )
			{
				return false;
			}
			
			WebAPIData.PartyList party = party_list[no-1];
			return !(  ( party.warrior1_serial_id.Length == 0 || party.warrior1_serial_id.Equals("0") )&&
			         ( party.warrior2_serial_id.Length == 0 || party.warrior2_serial_id.Equals("0") )&&
			         ( party.warrior3_serial_id.Length == 0 || party.warrior3_serial_id.Equals("0") ) );
		}
		
		/// <summary>
		/// Sends PartySelect for the preset, and only after the requests end overwrites the fifteen
		/// id fields of the stage's current party object with party_list[no-1], then calls end.
		/// </summary>
		private void LoadPreset(int no, System.Action end)
		{		
			WebAPI web = new WebAPI();
			web.PartySelect(no);
			web.RequestAllEnd(()=>{

				WebAPIData.PartyList data = PartySetStage2._stage.getPartyList();
				WebAPIData.PartyList src = party_list[no-1];
				// パーティ編成リスト
				data.warrior1_serial_id = src.warrior1_serial_id;
				data.warrior1_slot1_prayer_id = src.warrior1_slot1_prayer_id;
				data.warrior1_slot2_prayer_id = src.warrior1_slot2_prayer_id;
				data.warrior1_slot3_prayer_id = src.warrior1_slot3_prayer_id;
				data.warrior1_slot4_prayer_id = src.warrior1_slot4_prayer_id;
				data.warrior2_serial_id = src.warrior2_serial_id;
				data.warrior2_slot1_prayer_id = src.warrior2_slot1_prayer_id;
				data.warrior2_slot2_prayer_id = src.warrior2_slot2_prayer_id;
				data.warrior2_slot3_prayer_id = src.warrior2_slot3_prayer_id;
				data.warrior2_slot4_prayer_id = src.warrior2_slot4_prayer_id;
				data.warrior3_serial_id = src.warrior3_serial_id;
				data.warrior3_slot1_prayer_id = src.warrior3_slot1_prayer_id;
				data.warrior3_slot2_prayer_id = src.warrior3_slot2_prayer_id;
				data.warrior3_slot3_prayer_id = src.warrior3_slot3_prayer_id;
				data.warrior3_slot4_prayer_id = src.warrior3_slot4_prayer_id;
				if(end!=null)
				{
					end();
				}
			});
		}

		public void Show(Prirerex.DialogParent dialogparent)
		{
			// ここで通信して処理
			WebAPI web = new WebAPI();  
			// The dialog is shown only after this request ends and SetParam has built the grid
			// from its data.
			web.PartyPrelist(0,1000);
			web.RequestAllEnd(()=>{
				SetParam();
				// Runs after SetParam, so the newly cloned grid items also take the parent's
				// layer.
				Prirerex.Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
				selfDialog.Show(dialogparent);
			});  

		}
		void OnDialogShowAnimationEnd()
		{
			
		}
		void Start ()
		{
			
		}
		void Update ()
		{
			// Both gridScrollView and _btn_load are null until SetParam has run, which happens
			// only after the web response.
			if( gridScrollView != null )
			{
				UIScrollView sv = gridScrollView.uiScrollView;
				if( sv != null && _btn_load != null )
				{
					float w = gridScrollView.uiGrid.cellWidth;
					int no = (int)(( gridScrollView.uiScrollView.panel.clipOffset.x + w/2.0f )/w);
					// The load button is enabled only while the scroll has no momentum, so it
					// stays off mid-swipe, and only while the centred entry passes CheckLoad.
					_btn_load.isEnabled = ( sv.currentMomentum == UnityEngine.Vector3.zero && CheckLoad(no+1)  );
					
					UnityEngine.Vector3 v = gridScrollView.transform.localPosition;
					float width = gridScrollView.uiGrid.cellWidth;
					// One less than the grid's child count, the offset factor for the right-hand
					// bound.
					int num = gridScrollView.uiGrid.GetChildList().Count-1;
					if( obj_list.Count <= 1 )
					{
						// With one item or none, both indicators stay hidden.
						CursolEnable(false,false);
						CursolEnable(true,false);
					}
					else
					{
						// Left shows once the grid has moved past a tenth of a cell: with width
						// 400, when v.x < -40. Right shows while v.x > -400*num+40; with num 7
						// that bound is -2760.
						CursolEnable(false,(v.x < (-width/10.0f)));
						CursolEnable(true,(v.x > (-width*num+width/10.0f)));
					}
				}
			}
		}
		
		/// <summary>
		/// l_r false selects "L" and true selects "R"; anime_rev is the opposite side. When an
		/// inactive indicator is switched on, its tweens take the other side's tween factor and
		/// direction, so both animate in step.
		/// </summary>
		private void CursolEnable(bool l_r,bool flag)
		{
			UnityEngine.GameObject anime = Prirerex.Util.Find(gameObject,"indicateLR/"+((!l_r)?"L":"R"));
			UnityEngine.GameObject anime_rev = Prirerex.Util.Find(gameObject,"indicateLR/"+((l_r)?"L":"R"));
			if( flag && !anime.gameObject.activeSelf )
			{
				UITweener[] a = anime.GetComponents<UITweener>();
				UITweener b = anime_rev.GetComponent<UITweener>();
				foreach( UITweener t in a )
				{
					t.tweenFactor = b.tweenFactor;
					if( t.direction != b.direction )
						t.Toggle();
				}
			}
			anime.gameObject.SetActive(flag);
		}

		private void OnDestroy()
		{
			if(timer!=null){timer.Clear();}
		}

		/// <summary>
		/// Instantiates the dialog prefab from the resource path and makes sure this component is
		/// on it. Show must be called afterwards to fetch the data and display it.
		/// </summary>
		static public PresetLoadDialog create()
		{
			UnityEngine.GameObject obj = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject>("UI/Dialog/PresetLoadDialog");
			PresetLoadDialog comp = Prirerex.Util.AddComponentIfNotExist<PresetLoadDialog>(obj.gameObject);
			return comp;
		}
		
	}
}
