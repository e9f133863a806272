/*
 * Builds a horizontally scrolling list of the player's warriors, padded with placeholder slots up
 * to the warrior capacity and optionally followed by a slot-expansion tile. Awake decodes the
 * "warrior_list" parameter into a WarriorList. WebLoad then fetches or reuses the warrior data and
 * calls Initialize, which wires the buttons and builds the list before the sort UI. Each item is
 * keyed by user_warriors_id in _obj_list so the detail, heal and sort callbacks can find and
 * redraw it. Update only runs its scroll clamping after OnStart's slide-in tween has finished, and
 * the sort choice is kept in static fields and PlayerPrefs.
 */
using UnityEngine;
using Prirerex;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    public class WarriorListStage3 : MonoBehaviour
    {
        /// <summary>
        /// Screen options decoded from the "warrior_list" JSON parameter, with these defaults when
        /// it is absent. A false load makes WebLoad skip the request; list_type 2 with an empty
        /// warrior_id makes OnStart play a voice.
        /// </summary>
        public class WarriorList
        {
            public int list_type = 1;
            public bool load = true;
            public string warrior_id = string.Empty;
        }

        /// <summary>
        /// Set by the owning task; each invocation below checks for null first.
        /// </summary>
        public System.Action onHome;
        public System.Action onReturn;
        public System.Action onSort;
        public System.Action onSacrifice;
        public System.Action onChigiri;
        public System.Action onPartySet;
        
        GameObject UI_Main;
        GameObject UI_Effect;
        GameObject _ModalPanel;
        DialogParent dialogParent;
        NewHelpDialog helpDialog;
        
        /// <summary>
        /// Display order of the list: real warriors first, then placeholders. Its Count sets the
        /// scroll bounds in Update, and SortFilter gets the same reference through w_sort_list.
        /// </summary>
        List<GameData.WarriorParam> _sort_list;

        /// <summary>
        /// Cloned item per user_warriors_id, including placeholder ids; Dictionary.Add throws if
        /// two entries share an id.
        /// </summary>
        Dictionary<string, GameObject> _obj_list;
       
        WarriorList warriorList;

        /// <summary>
        /// Static, so the value is shared by every instance and outlives this scene; -1 or 1 after
        /// a sort.
        /// </summary>
        public static int _sort_dir = 0;

        public static int _sort_type = 0;

        public static int _filter_type = 0;
        SortFilter sortFilter;
        
        /// <summary>
        /// Written by DragCheck with the current pressed state.
        /// </summary>
        public static bool _press_check;
        GridScrollView _warrior_list;

        /// <summary>
        /// Item templates found once, moved out of the grid and hidden; Unity's destroyed-object
        /// null check makes a reloaded scene look them up again.
        /// </summary>
        static GameObject WarriorObj;
        static GameObject ExpandWarriors;
        
        // ズーム検査
        public static bool _zoom = false;
        int _disp_param = 0;

        /// <summary>
        /// Becomes true when the slide-in tween ends; until then Update does nothing.
        /// </summary>
        bool _starg_flag = false;

        private void Awake()
        {
            // When the scene runs without Root set up, Root is initialised with WarriorListTask3
            // and the debug web mode is switched on.
            if (!Root.isInitialized)
            {
                Root.Initialize(typeof(WarriorListTask3));
                _Debug.DebugWebAPI.SetWebMode(true);
            }

            if (GameData.param.ContainsKey("warrior_list"))
            {
                string json = GameData.param["warrior_list"];
                warriorList = JsonUtil.ToObject<WarriorList>(json);
            }
            else
            {
                warriorList = new WarriorList();
            }
        }

        /// <summary>
        /// When load is true, stores the fetched warrior list on UserData before Initialize;
        /// otherwise builds from the data already held. In both paths end runs only after
        /// Initialize, which the task relies on before calling ReadyEnd.
        /// </summary>
        public void WebLoad(System.Action end)
        {
			// すでにリストを更新している場合は改めて更新しない
			if (warriorList.load)
            {
                WebAPI api = new WebAPI();
			    api.WarriorList(1, 0, 1000);
                api.RequestAllEnd(() =>
                {
                    var user = UserData.userData;
                    user.warriorList = WebAPI._WarriorListData.warrior_list;
                    Initialize();
                    if (end != null) end();
                });
            }
            else
            {
                Initialize();
                if (end != null) end();
            }
        }

        void Initialize()
        {
            // UI_Main and UI_Effect must be found first; every later lookup, CursolEnable
            // included, searches under them.
            UI_Main = Util.Find(gameObject, "UI Main");
            UI_Effect = Util.Find(gameObject, "UI Effect");
            dialogParent = Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");

			UIButton btn_home = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_home");
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_return");			

			if (!TutorialManager.IsTutorial())
			{
				// Only created outside the tutorial, so helpDialog stays null there; the detail
				// button guards its EndDialog call with the same check.
				helpDialog = NewHelpDialog.create("HelpWarriorList");
				helpDialog.SetParamAndShow(dialogParent);
			}
			
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btn_home.onClick, () =>
            {
				if (onHome != null) onHome();
            });
			GeneUtil._EventDelegate.Set(btn_return.onClick, () =>
			{
				OnReturn();
			});
			btn_return.gameObject.SetActive(true);

			_ModalPanel = Util.Find(UI_Effect, "ModalPanel");

			UIButton btn_partyset = Util.FindAndGetComponent<UIButton>(UI_Main, "PartySet/btn_partyset");
			GeneUtil.SetButtonScale(btn_partyset);
			GeneUtil.SetButtonSe(btn_partyset,GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_partyset.onClick, () =>
			{
				// Simple List画面へ
				TaskRootNode rootNode = Root.Get().taskRootNode;
				// The party-set button moves to WCollectionTask and registers the current task as
				// its return target.
				var warriorstageSimpleListTask = rootNode.GetChild<WCollectionTask>(true);
				GameData.SetReturnTask(warriorstageSimpleListTask, rootNode.currentTask);
				
				// 画面切り替え
				var fadeTask = rootNode.GetChild<FadeTask>(true);
				fadeTask.SetCurrentTo(rootNode.GetChild<WCollectionTask>(true), null);					
			});

            // This lookup may return null, so the quest button is wired only when it exists.
            var btn_warlist = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_toquest", false);
            if (btn_warlist != null)
            {
			    GeneUtil.SetButtonScale(btn_warlist);
			    GeneUtil.SetButtonSe(btn_warlist, GeneSound.SE.CLICK);
			    GeneUtil._EventDelegate.Set(btn_warlist.onClick, () =>
			    {
				    TaskRootNode rootNode = Root.Get().taskRootNode;
				    var warlistTask = rootNode.GetChild<WorldMapTask2>(true);
				    GameData.SetReturnTask(warlistTask, rootNode.currentTask);
				
				    // 画面切り替え
				    var fadeTask = rootNode.GetChild<FadeTask>(true);
				    fadeTask.SetCurrentTo(warlistTask, null);					
			    });
            }

            // InitWarriorList must run first: it builds the _sort_list and _warrior_list that
            // InitFilterSort passes on and checks.
            InitWarriorList();
            InitFilterSort();

			TweenPosition tweenPosition = Util.FindAndGetComponent<TweenPosition>(UI_Main, "WarriorsMove");
			// Puts the list at the tween's start so OnStart can slide it in.
			tweenPosition.transform.localPosition = tweenPosition.from;

			// Both arrows start hidden; Update shows them once scrolling is allowed.
			CursolEnable(false, false);
			CursolEnable(true, false);
		}

		void OnReturn()
		{
			if (onReturn != null) onReturn();
		}

		void InitFilterSort()
        {
			// ...フィルター＆ソートUI
			UIButton btn_sort = Util.FindAndGetComponent<UIButton>(UI_Main, "PartySet/btn_sort");
			GeneUtil.SetButtonScale(btn_sort);
			GeneUtil.SetButtonSe(btn_sort,GeneSound.SE.CLICK);		

			// SortFilterオブジェクト...フィルター＆ソート
			if (sortFilter == null)
			{
				// Created once and reused on each rebuild; only its list reference is refreshed,
				// because InitWarriorList makes a new list every time.
				sortFilter = SortFilter.create();
			}
			sortFilter.w_sort_list = _sort_list;

			sortFilter.Init();
			sortFilter.InitFilter(false);
			sortFilter.InitSort(false);
			sortFilter.onWarriorFilter = OnWarriorFilter;
			sortFilter.onWarriorSort = OnWarriorSort;
			sortFilter.onDecide = (state) =>
			{
				// The chosen filter is kept in the static field.
				_filter_type = sortFilter.GetFilter();
			};

			GeneUtil._EventDelegate.Set(btn_sort.onClick, () =>
			{
				sortFilter.OpenWarriorSort();
				sortFilter.Show();
			});
			
			// 保存Sort, Filter か 初期状態に戻す
			int sort = PlayerPrefs.GetInt("warrior_sort", 1);
			int filter = PlayerPrefs.GetInt("warrior_filter", -1);

			_filter_type = filter;
			_sort_dir = -1;
			_sort_type = sort > 0 ? sort : -sort;

			if (_warrior_list != null)
			{
				sortFilter.SetSort(_sort_dir != 1, _sort_type);
				sortFilter.OnWarriorFilter(_filter_type);
				
				// The grid is repositioned one frame after the filter is applied.
				StartCoroutine(coWait(1, () =>
				{
					_warrior_list.uiGrid.Reposition();
				}));
			}
        }

		/// <summary>
		/// Waits the given number of frames, then runs end. With frame 0 or less, end runs at once
		/// when the coroutine starts.
		/// </summary>
		IEnumerator coWait(int frame, System.Action end)
		{
			while (frame > 0)
			{
				yield return 0;
				frame--;
			}
			if (end != null) end();
		}

		// ソート
		void OnWarriorSort()
		{
			// The signed value is split as in InitFilterSort: -2 gives type 2 and direction -1.
			int type = sortFilter.GetSort();
			_sort_type = type < 0 ? -type : type;
			_sort_dir = type < 0 ? -1 : 1;

			int index = 1;
			foreach (var param in _sort_list)
			{
				// Items are renamed with a four-digit index in list order, so the grid's
				// alphabetic sort follows _sort_list; warrior_w_0012 comes after warrior_w_0009.
				// Every entry, placeholders included, must be in _obj_list.
				_obj_list[param.param.user_warriors_id].name = string.Format("warrior_w_{0:D04}", index);
				index++;
			}
			UIGrid grid = _warrior_list.uiGrid;
			grid.sorting = UIGrid.Sorting.Alphabetic;
			grid.Reposition();
			
			// The signed value is stored, and InitFilterSort reads it back on the next build.
			PlayerPrefs.SetInt("warrior_sort", type);
			PlayerPrefs.Save();
		}

		// フィルター
		void OnWarriorFilter(GameData.WarriorParam warrior, bool on)
		{
		}

		// ウォリアー詳細
		public void WarriorDetail(GameData.WarriorParam param)
		{
			// Opens the detail dialog. onUpdate redraws only this warrior's item. onSacrifice
			// rebuilds the whole list and the sort, because the warrior count changes. onReturn
			// reopens the help dialog that the detail button closed.
			WarriorDetailSet ui_wdetail = WarriorDetailSet.create();
			ui_wdetail.SetParam(param);
			ui_wdetail.Show(dialogParent);

			// イベント登録...更新
			ui_wdetail.onUpdate = () =>
			{
				GameObject item = _obj_list[param.param.user_warriors_id];
				InitWarriorItem(item, param);
			};

			// イベント登録...生け贄
			ui_wdetail.onSacrifice = () =>
			{
				InitWarriorList();
				InitFilterSort();
			};
			
			ui_wdetail.onReturn = () =>
			{
				if (!TutorialManager.IsTutorial())
				{
					helpDialog = NewHelpDialog.create("HelpWarriorList");
					helpDialog.SetParamAndShow(dialogParent);
				}				
			};
		}

		GameObject CloneItem(GameObject parent, GameObject item)
		{
			// The clone goes under the grid's parent with its position and scale reset, and is
			// activated because the templates are kept inactive.
			GameObject obj = Prirerex.Util.Instantiate<GameObject>(item);
			obj.transform.parent = parent.transform.parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.SetActive(true);
			return obj;
		}
		
		void InitWarriorList()
		{
			// ウォリアーリスト.ソート前
			_sort_list = GameData.MakeWarriorParamList();
			_obj_list = new Dictionary<string, GameObject>();
			
            var user = UserData.userData;
            int max = user.data.user_warrior_max + user.data.user_warrior_charge_add;
            int totalcount = WebAPI._WarriorListData.count;

            // ウォリアーリストのダミーパラメーター追加
            for (int i = _sort_list.Count; i < max; i++)
            {
                var dummyWarrior = GameData.DummyWarriorParam();
                dummyWarrior.param.user_warriors_id = string.Format("dummy{0:D4}", i);
                _sort_list.Add(dummyWarrior);
            }

			GameObject ui_partyset = Util.Find(UI_Main, "PartySet");

			// 件数
			UILabel label = Util.FindAndGetComponent<UILabel>(ui_partyset, "WarriorsMax");
            // Shows the server's count over the capacity, not the padded list length.
            label.text = string.Format("{0}/{1}", totalcount, max);

			// ウォリアーリスト
			GameObject go_list = Util.Find(ui_partyset, "Warriors");

			// ウォリアーリストの同名削除
			GameObject grid = Util.Find(go_list, "grid");

			if (WarriorObj == null)
			{
				WarriorObj = Util.Find(grid, "Warrior1");
				WarriorObj.transform.parent = grid.transform.parent;
				WarriorObj.SetActive(false);
			}

			if (ExpandWarriors == null)
			{
				ExpandWarriors = Util.Find(grid, "ExpandWarriors");
				ExpandWarriors.transform.parent = grid.transform.parent;
				ExpandWarriors.SetActive(false);
			}

			// ScrollView登録
			GridScrollView scrollview = Util.AddComponentIfNotExist<GridScrollView>(go_list);
			// Clears the previous items before a rebuild adds new ones.
			scrollview.Clear();

			int index = 1;

			foreach (var param in _sort_list)
			{
				// アイテム複製
				GameObject clone = CloneItem(grid, WarriorObj);
				// Filled before renaming, so the clone does not yet carry the warrior_x_0000 name
				// that InitWarriorItem checks for.
				InitWarriorItem(clone, param);

				clone.name = string.Format("warrior_w_{0:D04}", index++);
				scrollview.AddItem(clone);

				_obj_list.Add(param.param.user_warriors_id, clone);
			}

			if (TutorialManager.IsTutorial())
			{ }
			else
			{
				// 勇者追加枠
				GameData.Setting setting = GameData.GetSetting();
				// The expansion tile appears when a next capacity level exists or the purchased
				// extension is below the setting's extend_max.
				if (user.data.warrior_max_next_level > 0 || user.data.user_warrior_charge_add < setting.CEWarrior.extend_max)
				{
					GameObject extend = CloneItem(grid, ExpandWarriors);
					// This exact name is what makes InitWarriorItem wire the tile to
					// WarriorExtend.
					extend.name = string.Format("warrior_x_{0}", "0000");
					InitWarriorItem(extend, null);
					scrollview.AddItem(extend);
				}
			}

			_warrior_list = scrollview;
			scrollview.Reposition();
			
			if (TutorialManager.IsTutorial())
			{
				for (int i = 0; i < 2; i++)
                {
                    // Builds warrior_w_0001 and warrior_w_0002, so the tutorial overlay needs at
                    // least two items.
                    string objname = string.Format("warrior_w_{0}", "000" + (i+1));
					GameObject obj_warrior = Util.Find(grid, objname);

                    GameObject obj_Tutorial = Util.ResourceInstantiate<GameObject>("Tutorial/Tutorial_PartySet");

                    // objの子に設定
                    obj_Tutorial.transform.parent = obj_warrior.transform;
                    obj_Tutorial.transform.localPosition = new Vector3(0, 0, 0);
                    obj_Tutorial.transform.localScale = new Vector3(1, 1, 1);

                    GameObject tutorial_window = Util.Find(obj_Tutorial, "Tutorial1");
                    tutorial_window.SetActive(true);
                }
			}
		}

		void InitWarriorItem(GameObject item, GameData.WarriorParam data)
		{
			// Null data or master_warrior_id 0 means a non-warrior item: either the expansion
			// tile, recognised by name, or an empty slot shown as a silhouette with its detail
			// button hidden.
			if (data == null || data.param.master_warrior_id == 0)
			{
				if (item.name == "warrior_x_0000")
				{
					if (TutorialManager.IsTutorial())
					{
						return;
					}
					GameObject bg = Util.Find(item, "BG");
					UIButton bt_edit = Util.FindAndAddComponentIfNotExist<UIButton>(item, "BG");
					GeneUtil.SetButtonScale(bt_edit);
					GeneUtil.SetButtonSe(bt_edit, GeneSound.SE.CLICK);
					GeneUtil._EventDelegate.Set(bt_edit.onClick, () =>
					{
						WarriorExtend();
					});
				}
				else
				{
					GameObject ui_info = Util.Find(item, "warrior");
					GameObject ui_ready = Util.Find(item, "iconReadyLogo");

					GameObject bg = Util.Find(item, "BG");
					GameObject ui_indicate = Util.Find(item, "indicate");
					GameObject image = Util.Find(item, "WarriorImage");
					ui_info.SetActive(false);
					ui_ready.SetActive(false);
					bg.SetActive(true);
					ui_indicate.SetActive(false);
					GameObject charaImage = Util.Find(image, "charaImage");
					charaImage.SetActive(false);
					GameObject silhouette = Util.Find(image, "silhouette");
					silhouette.SetActive(true);
					Util.GetComponent<UIButtonScale>(bg, true).enabled = false;
					Util.Find(item, "btn_warriorDetail").SetActive(false);
				}
                return;
			}

			GameObject ui_warrior = Util.Find(item, "warrior");
			{
				// HPゲージ
				UISprite HPgauge = Util.FindAndGetComponent<UISprite>(ui_warrior, "HP/gauge");
				UILabel HPvalue = Util.FindAndGetComponent<UILabel>(ui_warrior, "HP/name");
				GameObject HPrecover = Util.Find(item, "HPrecorver");
				UILabel RecoverTime = Util.FindAndGetComponent<UILabel>(ui_warrior, "HPrecorver/def");

				// 英雄アイコン
				UITexture icon = Util.FindAndGetComponent<UITexture>(ui_warrior, "icon_warrior/charface");
				
				// 祈り
				GameObject Prayers = Util.Find(ui_warrior, "Prayer");

				// Four prayer slots. Slots with an entry in slot_list are filled, slots up to
				// warrior_slot_max show an empty frame, and the rest are hidden. With one prayer
				// and a maximum of 3, slot 1 is filled, slots 2 and 3 are empty, and slot 4 is
				// hidden.
				for (int i = 0; i < 4; i++)
				{
					PrayerIcon prayer = Util.FindAndAddComponentIfNotExist<PrayerIcon>(Prayers, "Prayer" + (i+1) + "/char_icon");
					if (data.param.slot_list != null && i < data.param.slot_list.Count)
					{
						GameData.PrayerParam prayerParam = GameData.GetPrayerParam(data.param.slot_list[i].user_prayers_id);
						prayer.SetPrayerParam(prayerParam);
						prayer.gameObject.SetActive(true);
					}
					else if (i < data.param.warrior_slot_max)
					{
						prayer.SetPrayerParam(null);
						prayer.gameObject.SetActive(true);
					}
					else
					{
						prayer.gameObject.SetActive(false);
					}
				}

                // ウォリアー名前
                UILabel name = Util.FindAndGetComponent<UILabel>(ui_warrior, "warrior/name");
                // ウォリアーレベル
                UILabel level = Util.FindAndGetComponent<UILabel>(ui_warrior, "warrior/lv");
                // ウォリアー攻撃力
                UILabel atk = Util.FindAndGetComponent<UILabel>(ui_warrior, "warrior/atk");
                // ウォリアー防御力
                UILabel def = Util.FindAndGetComponent<UILabel>(ui_warrior, "warrior/def");
				// 準備済み
				GameObject ready = Util.Find(item, "iconReadyLogo");
				// ボタン登録
				UIButton bt_edit = Util.FindAndGetComponent<UIButton>(item, "BG");
				// 選択させる
				GameObject indicate = Util.Find(item, "indicate");

				// 立絵
				UITexture image = Util.FindAndGetComponent<UITexture>(item, "WarriorImage/charaImage");

				// 回復ゲージ
				EndTimer timer = Util.AddComponentIfNotExist<EndTimer>(HPrecover);
				// The callback gets the seconds remaining; 125 shows as "2:05". While sec is not
				// negative, HP is rebuilt as max minus ceil(sec / recovery_time), clamped at 0,
				// and written back into data. If recovery_time were 300, 650 seconds would give
				// max - 3.
				timer.SetTerm(data.param.warrior_hp_max_term, (sec) =>
				{
					RecoverTime.text = string.Format("{0}:{1:D02}", sec / 60, sec % 60);

					if (sec >= 0)
					{							
						int plus = Mathf.CeilToInt((float)sec / (float)GameData.WarriorParam.recovery_time);
						data.param.warrior_hp_now = data.param.warrior_hp_max - plus;
						if (data.param.warrior_hp_now < 0) data.param.warrior_hp_now = 0;
					}

					HPgauge.fillAmount = (float)data.param.warrior_hp_now / (float)data.param.warrior_hp_max;
					HPvalue.text = string.Format("{0}/{1}", data.param.warrior_hp_now, data.param.warrior_hp_max);

					// The recovery display stays visible only while time remains.
					HPrecover.SetActive(sec > 0);
				}, 60);

				// Tapping the recovery display opens the heal dialog for this warrior.
				UIButton btn_warriorHP = Util.AddComponentIfNotExist<UIButton>(HPrecover);
				GeneUtil.SetButtonScale(btn_warriorHP);
				GeneUtil.SetButtonSe(btn_warriorHP, GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(btn_warriorHP.onClick, () =>
				{
					HPRecoverDialog(data);
				});


				GameData.WarriorTotalParam total = GameData.GetWarriorTotalParam(data);
				name.text = data.param.warrior_name;
				level.text = string.Format("{0}", data.param.warrior_level);
				atk.text = string.Format("{0}", total.attack);
				def.text = string.Format("{0}", total.defense);
				// Shows the ready icon when CheckTeamWarrior returns a positive value for this
				// warrior.
				ready.SetActive(GameData.CheckTeamWarrior(data.param.user_warriors_id) > 0);

				// With an empty id, the icon, the portrait and the party-set click are skipped.
				if (data.param.user_warriors_id != string.Empty)
				{
					GeneAsset.GetWarriorIcon(icon, data);
					GeneAsset.GetWarriorImage(image, data);
					GeneUtil.SetButtonSe(bt_edit, GeneSound.SE.CLICK);
					GeneUtil._EventDelegate.Set(bt_edit.onClick, () =>
					{
						// パーティセットへ
						if (onPartySet != null) onPartySet();
					});
				}
				image.gameObject.SetActive(data.param.user_warriors_id != string.Empty);
				Util.GetComponent<UIButtonScale>(bt_edit.gameObject, true).enabled = true;
			}

			// In the tutorial the detail button is hidden and never wired.
			if (TutorialManager.IsTutorial())
			{
				Util.Find(item, "btn_warriorDetail").SetActive(false);
				return;
			}

            // 詳細ボタンを登録
            UIButton btn_warriorDetail = Util.FindAndAddComponentIfNotExist<UIButton>(item, "btn_warriorDetail");
			GeneUtil.SetButtonScale(btn_warriorDetail);
			GeneUtil.SetButtonSe(btn_warriorDetail, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_warriorDetail.onClick, () =>
			{
				// Closes the help dialog before the detail opens; the detail's onReturn shows it
				// again.
				if (!TutorialManager.IsTutorial())
					helpDialog.EndDialog();
				WarriorDetail(data);
			});
        }

		void InitParameter(GameObject obj, GameData.WarriorParam data)
		{
		}

		public void HPRecoverDialog(GameData.WarriorParam warrior)
		{
			// At full HP only a message is shown. Otherwise the item dialog opens. Using an item
			// queues the heal, the user info and the warrior info, and once all requests end it
			// copies the HP fields into this same param and redraws its item.
			if (warrior.param.warrior_hp_now == warrior.param.warrior_hp_max)
			{
				CommonMessageDialog next_dialog = CommonMessageDialog.create();
				next_dialog.SetType(CommonMessageDialog.TextType.WarriorHPMax);
				next_dialog.Show(dialogParent);
				return;
			}

			ItemUseDialog use_dialog = ItemUseDialog.create();
			use_dialog.SetType(ItemUseDialog.DialogType.WarriorRecover, false);
			use_dialog.Show(dialogParent);
			use_dialog.onUse = (item_type) =>
			{
				// 通信開始
				string user_warriors_id = warrior.param.user_warriors_id;
				WebAPI api = new WebAPI();
				api.ExecuteWarriorHeal(user_warriors_id, item_type);
				// warriorinfo更新
				api.UserInfo();
				api.WarriorInfo(user_warriors_id);
				api.RequestAllEnd(() =>
				{
					CommonMessageDialog next_dialog = CommonMessageDialog.create();
					next_dialog.SetType(CommonMessageDialog.TextType.WarriorHPRecovery);
					next_dialog.Show(dialogParent);								

					// 更新
					UserData user = UserData.userData;
					user.SetUserData(WebAPI._UserInfoData);
					var infoData = WebAPI._WarriorInfoData;
					warrior.param.warrior_hp_now = infoData.warrior_hp_now;
					warrior.param.warrior_hp_max = infoData.warrior_hp_max;
					warrior.param.warrior_hp_max_remain = infoData.warrior_hp_max_remain;
					warrior.param.warrior_hp_max_term = infoData.warrior_hp_max_term;
					
					// 表示を更新
					InitWarriorItem(_obj_list[warrior.param.user_warriors_id], warrior);
				});
			};
		}

		// 勇者枠拡張
		void WarriorExtend()
		{
			// Opens the shop for extension articles. A purchase with charge_article_type 1
			// rebuilds the list and the sort, because the capacity changed.
			DmmItemListController itemController = new DmmItemListController();
			itemController.SetCenteringArticleType(1);
			itemController.onBuy += (item) =>
			{
				if (item.charge_article_type == 1)
				{
					// 再描画
					InitWarriorList();
					InitFilterSort();
				}
			};
			itemController.Show(dialogParent);
		}

		private void Start()
        {
            // Reports scene load completion to Root from inside the debug login callback.
            _Debug.DebugWebAPI.Login(() =>
			{
				// ロード終了
				Root.Get().InvokeSceneLoadEnd(this);
			});
        }

		void Update() {
			// Allowed scroll range is from -cellWidth*(Count-1) to -cellWidth. With a cell width
			// of 200 and 15 items that is -2800 to -200. The left arrow shows below -210 and the
			// right arrow above -2790. After a drag ends, a position outside the range springs
			// back to the nearest bound; during a drag, any SpringPanel is disabled so it does not
			// pull against the finger.
			if (_warrior_list != null && _starg_flag)
			{
				Vector3 now_pos = _warrior_list.transform.localPosition;
				float cell_width = _warrior_list.uiGrid.cellWidth;
				CursolEnable(false, (now_pos.x < -cell_width - 10.0f) );
				CursolEnable(true, (now_pos.x > -cell_width*(_sort_list.Count-1) + 10.0f));
				if (!_warrior_list.uiScrollView.isDragging)
				{
					// ドラッグ終了後にスクロールを戻す
					if (now_pos.x > -cell_width)
					{
						now_pos.x = -cell_width;
						SpringPanel.Begin(_warrior_list.gameObject, now_pos, 8f);
					}
					else if (now_pos.x < -cell_width * (_sort_list.Count-1))
					{
						now_pos.x = -cell_width * (_sort_list.Count-1);
						SpringPanel.Begin(_warrior_list.gameObject, now_pos, 8f);
					}
				}
				else
				{
					SpringPanel spring = _warrior_list.GetComponent<SpringPanel>();
					if (spring != null) spring.enabled = false;
				}
			}
		}
		/// <summary>
		/// l_r false selects L and true selects R. A hidden arrow being shown copies the tween
		/// factor and direction from the opposite arrow, so both pulse in step.
		/// </summary>
		void CursolEnable(bool l_r, bool flag)
		{
			GameObject obj = Util.Find(UI_Main, "indicateLR/" + (!l_r ? "L" : "R"));
			GameObject obj1 = Util.Find(UI_Main, "indicateLR/" + (l_r ? "L" : "R"));
			if (flag) {
				if(!obj.gameObject.activeSelf) {
			       UITweener[] uitweener = obj.GetComponents<UITweener>();
			       UITweener uitweener1 = obj1.GetComponent<UITweener>();
			       foreach(UITweener tw in uitweener) {
			           tw.tweenFactor = uitweener1.tweenFactor;
			           if (tw.direction != uitweener1.direction) {
			                tw.Toggle();
			           }
			        }
			    }
			}
			obj.gameObject.SetActive(flag);
		}

		public void OnStart()
		{
            // ウォリアーリスト遷移してきた場合、
            // パーティセットで英雄に未セットであればボイスの再生。
            if (warriorList.warrior_id == string.Empty &&
				warriorList.list_type == 2)
			{
				GeneAsset.FirstPrayerVoicePlay(1200);
			}

			TweenPosition ts_warriors = Util.FindAndGetComponent<TweenPosition>(UI_Main, "WarriorsMove");
			// The tween's finish enables Update's scroll handling.
			GeneUtil._EventDelegate.Set(ts_warriors.onFinished, () =>
            {
				_starg_flag = true;
            });
			ts_warriors.ResetToBeginning();
			ts_warriors.enabled = true;
		}

		private void OnDestroy()
		{
			// Stops all voices and destroys the SortFilter object created for this screen.
			SoundUtil.StopVoiceAll();
			
			if (sortFilter != null)
				Destroy(sortFilter.gameObject);
		}

		/// <summary>
		/// Reports a tap: onPress fires on release only if no OnDrag arrived since the last press.
		/// Every press or release also updates the static _press_check.
		/// </summary>
		public class DragCheck : MonoBehaviour
		{
			public bool _drag = false;
			public System.Action onPress;

			void OnPress(bool pressed)
			{
				if (!pressed && !_drag)
				{
					if (onPress != null) onPress();
				}
				
				if (pressed)
				{
					_drag = false;
				}
				_press_check = pressed;
			}

			void OnDrag(Vector2 delta)
			{
				_drag =true;
			}
		}
	}
}
