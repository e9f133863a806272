/*
 * Drives the quest world map: Awake starts the BGM, and WebLoad fetches the quest and event lists
 * plus the day and night layout CSVs before it runs Initialize. Initialize wires the title buttons
 * and calls InitializeStage, which clones quest markers from templates onto a rotating map.
 * Clicking a marker runs coRotate to turn and zoom the pivots toward it, then hands the quest to
 * the nested QuestInfo panel for details, boss level choice, the party carousel and the start
 * checks. Billboard keeps the markers facing the camera and re-sorts NGUI widget depths every
 * frame. Nested classes reach this instance through the static _stage. Returns from other screens
 * arrive as GameData.param entries, which are read at the end of InitializeStage.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// A single live instance is assumed. Awake stores it in the static _stage, and Billboard,
	/// QuestInfo and QuestParty call back into it through that field.
	/// </summary>
	public class WorldMapStage2 : MonoBehaviour
	{
		/// <summary>
		/// Raised by the title home button, and by OnReturn when the map is not zoomed in.
		/// </summary>
		public Action onHome = null;
		public Action onReturn = null;
		/// <summary>
		/// Raised only after the party-edit paths have stored a worldmap_return entry with decide
		/// set, so the map can reopen the party panel on return.
		/// </summary>
		public Action onPartySet = null;
		/// <summary>
		/// Raised last in coQuestStart, after every start check has passed and a worldmap_return
		/// entry with decide false has been stored.
		/// </summary>
		public Action<MasterQuestData.RowData> onQuestStart = null;

		/// <summary>
		/// Tab of the event dialog that was chosen last. LimitedQuest and YubaQuest reset it to 0,
		/// dialog selections overwrite it, and return handling restores it from ReturnParam.
		/// </summary>
		private int select_tab_index = 0;

		/// <summary>
		/// Set in the inspector. It decides how type-0 billboards (marker icons, lock and banner
		/// textures) are turned in Billboard.LateUpdate.
		/// </summary>
		[HeaderAttribute("ビルボードタイプ")]
		[SerializeField] private BillBoardType billboard_type;
		/// <summary>
		/// ToCamera points each widget at the camera. ToScreen copies the rotation the pyramid
		/// computes in each Update. The YAxis variants keep only a turn around the map normal and
		/// stand the widget up with a -90 degree tilt.
		/// </summary>
		private enum BillBoardType
		{
			ToCamera,
			ToScreen,
			ToCameraYAxis,
			ToScreenYAxis,
		}

		//#####################################################################
		// 初期化
		//#####################################################################
		#region 初期化

		private AssetHolder asset = null;
		/// <summary>
		/// When the scene is started on its own, the task system is not yet set up, so it is
		/// initialized with WorldMapTask2 and the debug web layer is switched on. _stage is set
		/// here, before any Billboard reads it.
		/// </summary>
		void Awake()
		{
			//---------------------------------------------------------
			// Debug
			//---------------------------------------------------------
			if(!Root.isInitialized)
			{
				Root.Initialize(typeof(WorldMapTask2));
				_Debug.DebugWebAPI.SetWebMode(true);
			}

			//---------------------------------------------------------
			// BGM再生
			//---------------------------------------------------------
			_stage = this;
			LoadBGM();
		}
		/// <summary>
		/// Loads the BGM folder asynchronously. Once both the intro clip and the loop clip resolve,
		/// it starts them as a separated intro-plus-loop pair, unless that same pair is already
		/// playing, so re-entering the map does not restart the music.
		/// </summary>
		void LoadBGM()
		{
			string path  = "/Archive/Sound/BGM/BGM_03/";
			string file1 = "BGM_03_intro";
			string file2 = "BGM_03";
			// The holder is kept in a field because the load callback below reads the clips back
			// from it.
			this.asset = AssetResource.MakeAssetHolder();
			this.asset.AddLoadAsset(path);
			this.asset.StartLoadAsset(delegate ()
			{
				AudioClip sepalated1 = this.asset.GetAudioClip(path+file1);
				AudioClip sepalated2 = this.asset.GetAudioClip(path+file2);
				// If either clip failed to resolve, nothing is played and any current BGM keeps
				// running.
				if(sepalated1 && sepalated2)
				{
					if(!SoundUtil.IsPlayingSeparatedAudioClipBGM(sepalated1,sepalated2))
					{
						SoundUtil.NextSeparatedBGM(sepalated1,sepalated2);
					}
				}
			});
		}

		/// <summary>
		/// Shared boss level. SetParam and SetParamEventVersion reset it to 1, SelectBoss sets the
		/// chosen level, and SetStage replaces it with the quest's own level while a challenge is
		/// under way. SetStage then uses it to pick the HP row.
		/// </summary>
		public static int boss_level = 1;
		
		/// <summary>
		/// Assigned in Awake. The nested classes use it to reach this instance's fields and
		/// methods.
		/// </summary>
		public static WorldMapStage2 _stage;
		/// <summary>
		/// Layout CSV text from the server: index 0 comes from message 20 and index 1 from message
		/// 21. InitializeStage picks the entry by _day_night, so the day layout must be added
		/// first.
		/// </summary>
		List<string> map_list = null;
		/// <summary>
		/// Fetches master data in two chained batches. Both text messages land in the same static
		/// WebAPI._TextMessageData, so message 20 is copied out before message 21 is requested.
		/// After the second batch the quest tables are built, Initialize builds the screen, and
		/// only then is end called.
		/// </summary>
		public void WebLoad(Action end)
		{
			// Recreated on every call, so a second WebLoad starts from an empty layout list.
			map_list = new List<string>();

			WebAPI api = new WebAPI();
			api.QuestList(0, 1000);
			api.EventList(0, 1000);
			api.TextMessage(20);
			api.RequestAllEnd(
				delegate ()
				{
					map_list.Add(WebAPI._TextMessageData.message);
					api.TextMessage(21);
					api.RequestAllEnd(
						delegate ()
						{
							map_list.Add(WebAPI._TextMessageData.message);
							// Normal quests go in first, then event quests are merged in, then the
							// night quests are split out. InitializeStage reads that split result
							// from MasterQuestData._YubaQuest.
							MasterQuestData.SetQuestData(WebAPI._QuestListData);
							MasterQuestData.AddEventQuestData(WebAPI._EventListData);
							MasterQuestData.SplitYubaQuest();
							Initialize();
							if(end != null) {
								end();
							}
						}
					);
				}
			);
		}
		/// <summary>
		/// Builds the screen once the master data exists. It caches the UI roots, wires the title
		/// buttons, resets the map to day mode and builds the quest stage.
		/// </summary>
		private void Initialize()
		{
			UI_Main = Prirerex.Util.Find(this.gameObject, "UI Main");
			UI_Effect = Prirerex.Util.Find( this.gameObject, "UI Effect" );
			// ModalPanel is the input blocker. It is switched on while fades, camera moves and
			// panel animations run, and it starts hidden.
			ModalPanel		= Prirerex.Util.Find(UI_Effect, "ModalPanel");
			ModalPanel.SetActive(false);
			
			//---------------------------------------------------------
			// ホーム
			//---------------------------------------------------------
			GameObject title = Prirerex.Util.Find(UI_Main, "title");
			// The home button is required. The buttons below are looked up with false and are
			// wired only when present.
			UIButton button = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn/btn_home");
			GeneUtil.SetButtonScale(button);
			GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(button.onClick,
				delegate() {
					if(onHome != null) {
						onHome();
					}
				}
			);
			//---------------------------------------------------------
			// 戦士一覧
			//---------------------------------------------------------
			UIButton button_war = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_warrior_list", false);
			if(button_war != null)
			{
				GeneUtil.SetButtonScale(button_war);
				GeneUtil.SetButtonSe(button_war, GeneSound.SE.CLICK, false);
				GeneUtil._EventDelegate.Set(button_war.onClick,
					delegate() {
						// Creates or reuses the warrior list task, records the current task as its
						// return target, and fades to it. The prayer list button below does the
						// same with PrayerListTask2.
						Prirerex.TaskRootNode task_root_node = Root.Get().taskRootNode;
						WarriorListTask3 nextTask = task_root_node.GetChild<WarriorListTask3>(true);
						GameData.SetReturnTask(nextTask, task_root_node.currentTask);
						task_root_node.GetChild<FadeTask>(true).SetCurrentTo(nextTask);
					}
				);
			}
			//---------------------------------------------------------
			// 祈祷師一覧
			//---------------------------------------------------------
			UIButton button_inori = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_inori_list", false);
			if(button_inori != null)
			{
				GeneUtil.SetButtonScale(button_inori);
				GeneUtil.SetButtonSe(button_inori, GeneSound.SE.CLICK, false);
				GeneUtil._EventDelegate.Set(button_inori.onClick,
					delegate() {
						Prirerex.TaskRootNode task_root_node = Root.Get().taskRootNode;
						PrayerListTask2 nextTask = task_root_node.GetChild<PrayerListTask2>(true);
						GameData.SetReturnTask(nextTask, task_root_node.currentTask);
						task_root_node.GetChild<FadeTask>(true).SetCurrentTo(nextTask);
					}
				);
			}
			//---------------------------------------------------------
			// 昼夜切り替え
			//---------------------------------------------------------
			UIButton button_day = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_change_day", false);
			// Both toggle buttons must exist. Each one switches to its mode through ChangeMap,
			// which fades only when the mode actually changes.
			UIButton button_night = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_change_night", false);
			if( button_day != null && button_night != null )
			{
				GeneUtil.SetButtonScale(button_day);
				GeneUtil.SetButtonSe(button_day, GeneSound.SE.CLICK, false);
				GeneUtil._EventDelegate.Set(button_day.onClick,
					delegate() {
						ChangeMap(0);
					}
				);
				GeneUtil.SetButtonScale(button_night);
				GeneUtil.SetButtonSe(button_night, GeneSound.SE.CLICK, false);
				GeneUtil._EventDelegate.Set(button_night.onClick,
					delegate() {
						ChangeMap(1);
					}
				);
				// Every Initialize starts in day mode, with only the night button visible.
				_day_night = 0;
				ChangeButtton(0, true);
			}

			// Builds the markers from the layout chosen by _day_night, so the mode must be set
			// first.
			InitializeStage();
		}
		/// <summary>
		/// Current map mode, shared with QuestInfo and ReturnParam. 0 is the day layout; any other
		/// value selects the night layout and overlays.
		/// </summary>
		public static int _day_night = 0;
		/// <summary>
		/// Switching to a new mode rebuilds the stage through FadeJob; asking for the current mode
		/// only refreshes the buttons and overlays. For example, at day, clicking night calls
		/// ChangeMap(1): _day_night becomes 1, and FadeJob fades to black, rebuilds from
		/// map_list[1] and fades back in.
		/// </summary>
		void ChangeMap(int day_night, bool disp = true)
		{
			if( _day_night != day_night )
			{
				_day_night = day_night;
				FadeJob(disp);
			}
			else
			{
				ChangeButtton(day_night, disp);
			}
		}
		/// <summary>
		/// Each toggle shows the button for the other mode, and disp false hides both, which
		/// coRotate uses while zoomed in. With day_night 1 and disp true, only the day button is
		/// visible. The midnight quad and night fog are active for any nonzero mode, regardless of
		/// disp.
		/// </summary>
		private void ChangeButtton(int day_night, bool disp)
		{
				GameObject title = Prirerex.Util.Find(UI_Main, "title");
				UIButton button_day = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_change_day", false);
				UIButton button_night = Prirerex.Util.FindAndGetComponent<UIButton>(title, "btn_change_night", false);
				if( button_day != null && button_night != null )
				{
					button_day.gameObject.SetActive( disp && day_night != 0 );
					button_night.gameObject.SetActive( disp && day_night == 0 );
				}

				GameObject landscape_night = Prirerex.Util.Find(UI_Main, "Quad_Midnight", false);
				if(landscape_night != null) landscape_night.SetActive(day_night!=0);

				GameObject fog_night = Prirerex.Util.Find(UI_Main, "bg_night", false);
				if(fog_night != null) 	fog_night.   SetActive(day_night!=0);
		}
		/// <summary>
		/// Without disp, the stage is rebuilt at once with no fade. Otherwise input is blocked and
		/// a black drawer is set to fade-in and skipped to its end. A job then waits 5 frames,
		/// fades out over 1 second, rebuilds, waits again, fades in and unblocks input.
		/// </summary>
		private void FadeJob(bool disp)
		{
			if(!disp)
			{
				ChangeButtton(_day_night, disp);
				InitializeStage();
				return;
			}
			ModalPanel.SetActive(true);
			FadeInOutDrawer drawer = Prirerex.Util.AddComponentIfNotExist<FadeInOutDrawer>(this.gameObject);
			drawer.SetColor(0, 0, 0);
			drawer.SetFadeIn();
			drawer.Skip();
			JobFadeInOut.Initialize(drawer);

			JobLinear job = new JobLinear();
			job.Add(new JobWaitFrame(5));
			job.Add(new JobFadeInOut(FadeInOutDrawer.FadeType.FadeOut, 1f));
			// The rebuild runs only once the screen has gone black. The second wait, the fade-in
			// and the unblocking step are appended from inside this action, so they are queued
			// only after the rebuild has run.
			job.Add(new JobAction(delegate() {
				ChangeButtton(_day_night, disp);
				InitializeStage();
				job.Add(new JobWaitFrame(5));
				job.Add(new JobFadeInOut(FadeInOutDrawer.FadeType.FadeIn, 1f));
				job.Add(new JobAction(delegate() {
					ModalPanel.SetActive(false);
				}));
			}));
			job.Start();
		}

		//---------------------------------------------------------------------
		// クローン生成
		//---------------------------------------------------------------------
		public GameObject CloneItem(GameObject item)
		{
			// The clone gets the same parent and local transform as its template and is activated.
			// InitializeStage destroys every active child of item1's parent, so clones placed
			// there are removed on each rebuild, and templates there survive only while inactive.
			GameObject clone = (GameObject)GameObject.Instantiate(item);
			clone.transform.parent = item.transform.parent;
			clone.transform.localPosition = item.transform.localPosition;
			clone.transform.localRotation = item.transform.localRotation;
			clone.transform.localScale = item.transform.localScale;
			clone.SetActive(true);
			return clone;
		}

		//---------------------------------------------------------------------
		// 教団のお告げ
		//---------------------------------------------------------------------
		private void InitConversation()
		{
			// Shows the first-prayer conversation bubble. Tapping its modal stops the voice and
			// cancels the bubble. When a first-prayer parameter exists, Speak gets one callback
			// that cancels a conversation still running, and another that starts the prayer voice
			// and coConversation, which closes the bubble after that voice ends.
			GameObject obj = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conv = Prirerex.Util.AddComponentIfNotExist<Conversation>(obj);
			conv.gameObject.SetActive(true);
			UIEventListener uiel = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener>(obj.gameObject, "modal");
			uiel.onClick = 
				delegate(GameObject go)
				{
					GeneAsset.FirstPrayerVoiceStop();
					conv.Cancel(delegate()
						{
							conv.gameObject.SetActive(false);
						}
					);
				};
			uiel.gameObject.SetActive(true);

			GameData.PrayerParam param = GameData.GetFirstPrayerParam();
			if( param != null )
			{
				conv.Speak(true, false, param.param.user_prayers_id, delegate() {
					if(conv.isRunning) {
						GeneAsset.FirstPrayerVoiceStop();
						conv.Cancel(
							delegate() {
								conv.gameObject.SetActive(false);
							}
						);
					}
				},
				delegate()
				{
					GeneAsset.FirstPrayerVoicePlay(1040);
					StartCoroutine(coConversation());
				}, false);
			}
		}
		/// <summary>
		/// Polls each frame until the first-prayer voice stops, then cancels the bubble. Nothing
		/// happens when the conversation has already ended or no voice serial was recorded (0).
		/// </summary>
		private IEnumerator coConversation()
		{
			GameObject fukidashi = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conv = Prirerex.Util.AddComponentIfNotExist<Conversation>(fukidashi);
			if(conv.isRunning)
			{
				if(GeneAsset.first_prayer_serial != 0)
				{
					while(SoundUtil.IsPlaying(GeneAsset.first_prayer_serial)) {
						yield return 0;
					}
					conv.Cancel(
						delegate() {
							conv.gameObject.SetActive(false);
						}
					);
				}
			}
		}
		/// <summary>
		/// Opens the event quest dialog at tab 0, optionally preselecting quest_id. Choosing a
		/// stage stores its tab and opens the party panel for that event quest directly, skipping
		/// the normal quest select panel.
		/// </summary>
		public void LimitedQuest(int quest_id = 0)
		{
			select_tab_index = 0;
			DialogParent parent = Prirerex.Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");
			LimitedQuestDialog dialog = LimitedQuestDialog.create();
			dialog.onSelectStage = delegate(WebAPIData.EventQuestList view, int _select) {
				select_tab_index = _select;
				questinfo.SetParamEventVersion(view, select_tab_index);
			};
			dialog.onReturn = delegate() {
			};
			dialog.SetParam(select_tab_index, quest_id);
			dialog.Show(parent);
		}
		/// <summary>
		/// Same flow as LimitedQuest, but with the night event dialog.
		/// </summary>
		public void YubaQuest(int quest_id = 0)
		{
			select_tab_index = 0;
			DialogParent parent = Prirerex.Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");
			LimitedYubaQuestDialog dialog = LimitedYubaQuestDialog.create();
			dialog.onSelectStage = delegate(WebAPIData.EventQuestList view, int _select) {
				select_tab_index = _select;
				questinfo.SetParamEventVersion(view, select_tab_index);
			};
			dialog.onReturn = delegate() {
			};
			dialog.SetParam(select_tab_index, quest_id);
			dialog.Show(parent);
		}

		//---------------------------------------------------------------------
		// クエストマップの初期化
		//---------------------------------------------------------------------
		private void InitializeStage()
		{
			// Layout rows come from the bundled worldmap CSV unless WebLoad supplied server
			// layouts; in that case the layout for the current mode replaces it. Each row yields a
			// QuestItem with quest_id, pos_x and pos_y.
			TextAsset data = Util.ResourceLoad<TextAsset>("MasterDB/table_worldmap.csv");
			List<QuestItem> list = GeneCSV.ToObject<QuestItem>(data.text);
			if(map_list != null && map_list.Count > 0)
			{
				list = GeneCSV.ToObject<QuestItem>( map_list[ _day_night ] );
			}
			UI_Camera = Prirerex.Util.FindAndGetComponent<Camera>(UI_Main, "CameraUI");
			Map_Camera = Prirerex.Util.FindAndGetComponent<Camera>(UI_Main, "questmap/Camera");
			// Title label 1 is the zoomed-out state. Label 2 means zoomed on a marker, and labels
			// 3 and 4 are the party panel for normal and night quests.
			SetLabel(1);
			//---------------
			// 親オブジェクト
			//---------------
			GameObject root = Prirerex.Util.Find(UI_Main, "questmap");
			//---------------
			// 地形
			//---------------
			GameObject map = Prirerex.Util.Find(root, "map2");
			// pyramid is the template for the centre object. item1 to item4, itemLQ and itemYubaQ
			// are the marker templates cloned below.
			GameObject pyramid = Prirerex.Util.Find(map, "pyramid");
			GameObject tree = Prirerex.Util.Find(map, "tree");
			GameObject mountain = Prirerex.Util.Find(map, "mountain");
			//---------------
			// マーク
			//---------------
			GameObject item1 = Prirerex.Util.Find(map, "item1");
			GameObject item2 = Prirerex.Util.Find(map, "item2");
			GameObject item3 = Prirerex.Util.Find(map, "item3");
			GameObject item4 = Prirerex.Util.Find(map, "item4");
			GameObject item_lq = Prirerex.Util.Find(map, "itemLQ");
			GameObject item_yq = Prirerex.Util.Find(map, "itemYubaQ");
			//---------------
			// 親オブジェクト
			//---------------
			Billboard.Init();
			// Clearing the billboard registry first drops the widgets of the clones about to be
			// destroyed. The active children are collected before any are destroyed, because
			// DestroyImmediate removes them from the parent at once, which would shift child
			// indices in the middle of the loop.
			List<GameObject> destroy_list = new List<GameObject>();
			for(int i=0; i<item1.transform.parent.childCount; i++)
			{
				GameObject obj = item1.transform.parent.GetChild(i).gameObject;
				if(obj.gameObject.activeSelf) {
					destroy_list.Add(obj);
				}
			}
			foreach(GameObject obj in destroy_list) {
				GameObject.DestroyImmediate(obj);
			}
			//---------------
			// クエスト情報
			//---------------
			questinfo = Prirerex.Util.FindAndAddComponentIfNotExist<QuestInfo>(UI_Main, "questinfo");
			//---------------
			// ビルボード
			//---------------
			Billboard.target = Prirerex.Util.FindAndGetComponent<Camera>(UI_Main, "questmap/Camera");
			// pivot_z turns the map around its normal (drag, auto-rotation and coRotate). pivot_x
			// carries the tilt and the zoom. Both are shared with every Billboard.
			pivot_x = Prirerex.Util.Find(root, "pivot_x");
			pivot_z = Prirerex.Util.Find(root, "pivot_z");
			Billboard.pivot_x = pivot_x;
			Billboard.pivot_z = pivot_z;
			//---------------
			// マップ
			//---------------
			GameObject bg = Prirerex.Util.Find(map, "map2/bg");
			Prirerex.Util.AddBoxCollider(bg);
			// Dragging the background turns pivot_z. A press resets the idle timer that drives
			// auto-rotation, and a click that was not a drag zooms back out.
			Prirerex.Util.AddComponentIfNotExist<UIDragRotate>(bg).target = pivot_z.transform;
			ClickCheck cc = Prirerex.Util.AddComponentIfNotExist<ClickCheck>(bg);
			cc.onPress = delegate()
			{
				idol_time = 0;
			};
			cc.onClick = delegate()
			{
				OnZoomOut();
			};
			//---------------
			// メニューボタン
			//---------------
			UIButton button1 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn1");
			UIButton button_sel2 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn2");
			UIButton button3 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn3");
			UIButton button4 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn4");
			UIButton button5 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn5");
			UIButton button6 = Prirerex.Util.FindAndGetComponent<UIButton>(this.gameObject, "selecter/btn6");
			// group_btn index i holds the button for quest group i+1, and each button passes its
			// group number to OnSelectGroup.
			group_btn = new List<UIButton>();
			group_btn.Add(button1);
			group_btn.Add(button_sel2);
			group_btn.Add(button3);
			group_btn.Add(button4);
			group_btn.Add(button5);
			group_btn.Add(button6);
			GeneUtil.SetButtonScale(button1);
			GeneUtil.SetButtonScale(button_sel2);
			GeneUtil.SetButtonScale(button3);
			GeneUtil.SetButtonScale(button4);
			GeneUtil.SetButtonScale(button5);
			GeneUtil.SetButtonScale(button6);
			GeneUtil.SetButtonSe(button1, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(button_sel2, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(button3, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(button4, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(button5, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(button6, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(button1.onClick,
				delegate() {
					OnSelectGroup(1);
				}
			);
			GeneUtil._EventDelegate.Set(button_sel2.onClick,
				delegate() {
					OnSelectGroup(2);
				}
			);
			GeneUtil._EventDelegate.Set(button3.onClick,
				delegate() {
					OnSelectGroup(3);
				}
			);
			GeneUtil._EventDelegate.Set(button4.onClick,
				delegate() {
					OnSelectGroup(4);
				}
			);
			GeneUtil._EventDelegate.Set(button5.onClick,
				delegate() {
					OnSelectGroup(5);
				}
			);
			GeneUtil._EventDelegate.Set(button6.onClick,
				delegate() {
					OnSelectGroup(6);
				}
			);
			//---------------
			// Bossクエスト判定
			//---------------
			bool boss_mode = false;
			//---------------
			// クエスト
			//---------------
			quest_map = new Dictionary<int, List<MasterQuestData.RowData>>();
			// list2 gathers the markers to clone. quest_map groups the same quests by group
			// number, for the selector buttons and for quest_index.
			List<MapItem> list2 = new List<MapItem>();
			foreach(QuestItem qi in list)
			{
				// Rows with both coordinates zero are skipped, and so are quests missing from
				// master data.
				if(qi.pos_x!= 0 || qi.pos_y != 0)
				{
					int id = qi.quest_id;
					// The id packs several fields. For 9030012, quest_number is 9030012/1000000 =
					// 9, quest_group is (9030012/10000)%100 = 3, and quest_mission_id is
					// 9030012%10000 = 12. Any row with number 9 turns on boss_mode, which is the
					// only way the event and night skull markers get added.
					int quest_mission_id = id % 10000;		// クエストID
					int quest_number     = id / 1000000;	// クエスト番号
					int quest_group      = (id / 10000) % 100;	// クエストグループ
					MasterQuestData.RowData quest = MasterQuestData.ByQuestID(id);	// クエスト情報
					if(quest_number == 9)
					{
						boss_mode = true;
					}
					//--------------------------------------
					// クエスト情報あり
					//--------------------------------------
					if( quest != null )
					{
						//--------------------------------------
						// クエスト情報登録
						//--------------------------------------
						MapItem item = new MapItem();
						item.item_id = quest.master_quest_id;
						item.pos_x = qi.pos_x;
						item.pos_y = qi.pos_y;
						item.type = (quest.quest_type == 1) ? ((quest.is_boss > 0) ? 2 : 1) : quest.quest_type+1;
						// The type picks both the template and the rank suffix of the icon. For
						// open or cleared quests, clear rank 1 maps to 4, rank 2 to 3 and anything
						// else to 2. Locked quests (status and rank both 0) get 1, and daily
						// quests (quest_type 2) are forced to 3. Example: status 1 with rank 0
						// gives 2, so the item2 template and the RankB suffix.
						if(quest.quest_status > 0 || quest.quest_clear_rank > 0)
						{
							switch(quest.quest_clear_rank)
							{
							case 1:
								item.type = 4;
								break;
							case 2:
								item.type = 3;
								break;
							default:
								item.type = 2;
								break;
							}
						}
						else
						{
							item.type = 1;
						}
						if(quest.quest_type == 2) {
							item.type = 3;
						}
						list2.Add(item);

						//--------------------------------------
						// グループ情報登録
						//--------------------------------------
						List<MasterQuestData.RowData> group = quest_map.ContainsKey(quest_group) ? quest_map[quest_group] : null;
						if(group == null) {
							group = new List<MasterQuestData.RowData>();
							quest_map.Add(quest_group, group);
						}
						group.Add(quest);
					}
				}
			}
			// Each group is sorted by ascending quest_id, and the groups are concatenated in
			// dictionary enumeration order. OnMoveQuest steps through this flat list, and
			// OnSelectGroup zooms to the first entry of a group.
			quest_index = new List<MasterQuestData.RowData>();
			foreach(List<MasterQuestData.RowData> group in quest_map.Values)
			{
				group.Sort(delegate(MasterQuestData.RowData a, MasterQuestData.RowData b) {
					return a.quest_id - b.quest_id;
				});
				quest_index.AddRange(group);
			}
			for(int i=0; i<group_btn.Count; i++)
			{
				UIButton btn = group_btn[i];
				// A selector button is enabled only when group i+1 has at least one quest on this
				// layout. Its name label and sprite are greyed to match.
				btn.isEnabled = quest_map.ContainsKey(i+1);
				GameObject parent = Prirerex.Util.Find(this.gameObject, "selecter");
				UIWidget W1 = Prirerex.Util.FindAndGetComponent<UIWidget>(parent, "name"+(i+1));
				UIWidget W2 = Prirerex.Util.FindAndGetComponent<UIWidget>(W1.gameObject, "Sprite");
				W1.color = btn.isEnabled ? Color.white : Color.gray;
				W2.color = btn.isEnabled ? Color.white : Color.gray;
			}
			//---------------
			// クエストマーク
			//---------------
			mark_list = new Dictionary<int, GameObject>();
			Billboard.Init();

			//----------
			// イベド
			//----------
			int cnt = WebAPI._EventListData.total;
			string event_bg = string.Empty;
			if(cnt > 0 )
			{
				List<WebAPIData.EventList> list3 = WebAPI._EventListData.event_list;
				foreach(WebAPIData.EventList event_list in list3)
				{
					switch(event_list.event_deliver_type)
					{
						case 2:
							if(event_bg == string.Empty)
							{
								event_bg = event_list.event_term_image_url;
							}
							break;
						default:
							break;
					}
				}
				if(boss_mode)
				{
					MapItem item = new MapItem();
					item.item_id = 0;
					item.pos_x = 75;
					item.pos_y = 100;
					item.type = 99;
					list2.Add(item);
				}
			}
			//----------
			// 夜ド
			//----------
			List<WebAPIData.EventList> yuba_list = MasterQuestData._YubaQuest.event_list;
			string yuba_bg = string.Empty;
			// The night skull uses the first night event's term image. It is added at (-75,100)
			// with type 98 under the same boss_mode rule.
			if(yuba_list.Count > 0 )
			{
				foreach(WebAPIData.EventList event_list in yuba_list)
				{
					if(yuba_bg == string.Empty)
					{
						yuba_bg = event_list.event_term_image_url;
					}
				}
				if(boss_mode)
				{
					MapItem item = new MapItem();
					item.item_id = 1;
					item.pos_x = -75;
					item.pos_y = 100;
					item.type = 98;
					list2.Add(item);
				}
			}

			// mark0 is indexed by quest_group, with index 0 used for bosses, and mark by
			// item.type-1. Quest marker types must therefore stay in 1..4.
			string[] mark0 = new string[]{"Boss", "Glassland", "Forest", "Canyon", "Island", "HighMountain", ""};
			string[] mark  = new string[]{"Close", "RankB", "RankA", "RankS"};
			// Running index given to every billboard of a marker as no. cut uses it as a tie-break
			// when two widgets are equally far from the camera. It advances even when no object is
			// cloned.
			int depth = 0;
			foreach(MapItem item in list2)
			{
				int item_type = item.type;
				MasterQuestData.RowData quest = null;
				bool bDecide = true;
				// Skull markers have no quest and are always clickable. Quest markers open their
				// info only when the quest is open or cleared; otherwise a click just zooms.
				if(item.type != 99 && item.type != 98)
				{
					quest = MasterQuestData.ByQuestID(item.item_id);
					bDecide = (quest.quest_status > 0 || quest.quest_clear_rank > 0);
				}
				GameObject obj = null;
				switch(item.type)
				{
				case 1: // 未クリア
					obj = CloneItem(item1);
					break;
				case 2: // 未クリアBOSS
					obj = CloneItem(item2);
					break;
				case 3: // クリア済み
					obj = CloneItem(item3);
					break;
				case 4: // クリア済みBOSS
					obj = CloneItem(item4);
					break;
				case 98:// 夜ドクロ
					obj = CloneItem(item_yq);
					yuba_obj = obj;
					// The banner child is hidden when no image URL was found. Otherwise the
					// texture is fetched in a coroutine, and the UITexture is looked up again and
					// given the texture when it arrives.
					if(yuba_bg == string.Empty)
					{
						GameObject tex_eventpr = Prirerex.Util.Find(obj, "tex_eventpr");
						tex_eventpr.SetActive(false);
					}
					else
					{
						GameObject tex_eventpr = Prirerex.Util.Find(obj, "tex_eventpr");
						tex_eventpr.SetActive(true);
						StartCoroutine(GeneUtil.coTextureLoad(yuba_bg, delegate(Texture2D tex) {
							UITexture utex = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "tex_eventpr", false);
							if(utex != null) {
								utex.mainTexture = tex;
							}}
						));
					}
					break;
				case 99:// イベドクロ
					obj = CloneItem(item_lq);
					event_obj = obj;
					if(event_bg == string.Empty)
					{
						GameObject tex_eventpr = Prirerex.Util.Find(obj, "tex_eventpr");
						tex_eventpr.SetActive(false);
					}
					else
					{
						GameObject tex_eventpr = Prirerex.Util.Find(obj, "tex_eventpr");
						tex_eventpr.SetActive(true);
						StartCoroutine(GeneUtil.coTextureLoad(event_bg, delegate(Texture2D tex) {
							UITexture utex = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "tex_eventpr", false);
							if(utex != null) {
								utex.mainTexture = tex;
							}}
						));
					}
					break;
				default:
					break;
				}
				// Markers are placed at (pos_x, -pos_y), so a positive CSV y moves down the map
				// plane. For example, (75,100) becomes (75,-100,0).
				if(obj != null)
				{
					// 位置
					obj.transform.localPosition = new Vector3(item.pos_x, -item.pos_y, 0);

					// ビルボード情報
					Billboard base_st = Prirerex.Util.FindAndAddComponentIfNotExist<Billboard>(obj, "base");
					// base, base_side and shadow share one no for the tie-break in cut and are
					// given depths 2, 1 and 0 here. Billboard.Start later copies its found
					// widget's depth into that field.
					base_st.type = 1;
					base_st.depth = 2;
					base_st.no = depth;

					Billboard base_side = Prirerex.Util.FindAndAddComponentIfNotExist<Billboard>(obj, "base_side");
					base_side.type = 1;
					base_side.depth = 1;
					base_side.no = depth;

					Billboard base_sh = Prirerex.Util.FindAndAddComponentIfNotExist<Billboard>(obj, "shadow");
					base_sh.type = 1;
					base_sh.depth = 0;
					base_sh.no = depth;

					if(item.type != 99 && item.type != 98) {
						GameObject obj2 = Prirerex.Util.Find(obj, "EfDeathWind", false);
						if(obj2 != null) {
							//------------------
							// UIWidgetが必要
							//------------------
							Prirerex.Util.AddComponentIfNotExist<UIWidget>(obj2);
							// Billboard.Start registers a UIWidget found on the object or a child,
							// so the effect object gets one added first in order to join the depth
							// sort.
							Billboard base_ef = Prirerex.Util.AddComponentIfNotExist<Billboard>(obj2);
							base_ef.type = 1;
							base_ef.depth = 2;
							base_ef.no = depth;
						}
					}

					//---------------
					// 当たり判定1
					//---------------
					GameObject base0 = Prirerex.Util.Find(obj, "base");
					// A collider sized from the base widget bounds makes the marker clickable.
					AddBoxCollider(base0.gameObject, true);
					//---------------
					// クリック判定1
					//---------------
					UIButton button = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(obj, "base");
					// Locked markers keep a plain button: no press scaling and no click sound, but
					// a click still zooms to them.
					if(bDecide) {
						GeneUtil.SetButtonScale(button);
						GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK, false);
						Prirerex.Util.AddComponentIfNotExist<UIButtonScale>(button.gameObject).tweenTarget = obj.transform;
					}
					// Every captured local (obj, quest, bDecide, item_type) is declared inside the
					// loop body, so each delegate sees its own marker. On click the map turns to
					// the marker and then opens the event dialog, night dialog or quest info
					// according to type. A quest marker also highlights its group button.
					GeneUtil._EventDelegate.Set(button.onClick,
						delegate() {
							idol_time = 0;
							if(bDecide) {
								OnZoom(obj, true, delegate() {
									if(item_type == 99) {
										LimitedQuest();
									}
									else if(item_type == 98) {
										YubaQuest();
									}
									else {
										questinfo.SetParam(quest.master_quest_id);
									}});
							}
							else {
								OnZoom(obj, true, null, false);
							}
							if(item.type != 99 && item.type != 98) {
								SetGroupButton(quest.quest_group);
							}
						}
					);
					// Presses and drags that begin on the marker are forwarded to the background,
					// so the map can still be rotated from a marker.
					Prirerex.Util.AddComponentIfNotExist<ButtonDrag>(button.gameObject).item = bg;
					//---------------
					// 当たり判定2
					//---------------
					if(item.type == 98) {
						UISprite icon = Prirerex.Util.FindAndGetComponent<UISprite>(obj, "icon", true);
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).type = 0;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).depth = 3;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).no = depth;
						UITexture tex = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "icon/tex_eventpr", true);
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).type = 0;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).depth = 3;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).no = depth;
						AddBoxCollider(icon.gameObject, true);
						//---------------
						// クリック判定2
						//---------------
						UIButton button2 = Prirerex.Util.AddComponentIfNotExist<UIButton>(icon.gameObject);
						if(bDecide) {
							GeneUtil.SetButtonScale(button2);
							GeneUtil.SetButtonSe(button2, GeneSound.SE.CLICK, false);
							Prirerex.Util.AddComponentIfNotExist<UIButtonScale>(button2.gameObject).tweenTarget = obj.transform;
						}
						GeneUtil._EventDelegate.Set(button2.onClick,
							delegate() {
								idol_time = 0;
								if(bDecide) {
									OnZoom(obj, true, delegate() {
										YubaQuest();
									});
								}
								else {
									OnZoom(obj, true, null, false);
								}
								if(item.type != 99 && item.type != 98) {
									SetGroupButton(quest.quest_group);
								}
							}
						);
						Prirerex.Util.AddComponentIfNotExist<ButtonDrag>(button2.gameObject).item = bg;
					}
					if(item.type == 99) {
						UISprite icon = Prirerex.Util.FindAndGetComponent<UISprite>(obj, "icon", true);
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).type = 0;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).depth = 3;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).no = depth;
						UITexture tex = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "icon/tex_eventpr", true);
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).type = 0;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).depth = 3;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(tex.gameObject).no = depth;
						AddBoxCollider(icon.gameObject, true);
						//---------------
						// クリック判定2
						//---------------
						UIButton button2 = Prirerex.Util.AddComponentIfNotExist<UIButton>(icon.gameObject);
						if(bDecide) {
							GeneUtil.SetButtonScale(button2);
							GeneUtil.SetButtonSe(button2, GeneSound.SE.CLICK, false);
							Prirerex.Util.AddComponentIfNotExist<UIButtonScale>(button2.gameObject).tweenTarget = obj.transform;
						}
						GeneUtil._EventDelegate.Set(button2.onClick,
							delegate() {
								idol_time = 0;
								if(bDecide) {
									OnZoom(obj, true, delegate() {
										LimitedQuest();
									});
								}
								else {
									OnZoom(obj, true, null, false);
								}
								if(item.type != 99 && item.type != 98) {
									SetGroupButton(quest.quest_group);
								}
							}
						);
						Prirerex.Util.AddComponentIfNotExist<ButtonDrag>(button2.gameObject).item = bg;
					}
					//---------------
					// 錠前
					//---------------
					if(quest != null) {
						// The lock icon is shown when is_quest_release_prayer is positive.
						UISprite lock_icon = Prirerex.Util.FindAndGetComponent<UISprite>(obj, "lock", false);
						if(lock_icon != null) {
							Prirerex.Util.AddComponentIfNotExist<Billboard>(lock_icon.gameObject).type = 0;
							Prirerex.Util.AddComponentIfNotExist<Billboard>(lock_icon.gameObject).depth = 4;
							Prirerex.Util.AddComponentIfNotExist<Billboard>(lock_icon.gameObject).no = depth;
							lock_icon.gameObject.SetActive(quest.is_quest_release_prayer > 0);
						}
						UISprite icon = Prirerex.Util.FindAndGetComponent<UISprite>(obj, "icon", true);
						//---------------
						// マーク
						//---------------
						string mark0_cnv = quest.is_boss > 0 ? mark0[0] : mark0[quest.quest_group];
						// The icon sprite name combines area and rank. A non-boss group 3 quest of
						// type 3 becomes Icon_Canyon_RankA, a boss of type 4 becomes
						// Icon_Boss_RankS, and daily quests use Icon_Daily.
						string mark_cnv  = mark [item.type-1];
						if(quest.quest_type == 2) {
							icon.spriteName = "Icon_Daily";
						}
						else {
							icon.spriteName = string.Format("Icon_{0}_{1}", mark0_cnv, mark_cnv);
						}
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).type = 0;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).depth = 3;
						Prirerex.Util.AddComponentIfNotExist<Billboard>(icon.gameObject).no = depth;
						//---------------
						// 当たり判定2
						//---------------
						AddBoxCollider(icon.gameObject, true);
						//---------------
						// クリック判定2
						//---------------
						UIButton button2 = Prirerex.Util.AddComponentIfNotExist<UIButton>(icon.gameObject);
						if(bDecide) {
							GeneUtil.SetButtonScale(button2);
							GeneUtil.SetButtonSe(button2, GeneSound.SE.CLICK, false);
							Prirerex.Util.AddComponentIfNotExist<UIButtonScale>(button2.gameObject).tweenTarget = obj.transform;
						}
						GeneUtil._EventDelegate.Set(button2.onClick,
							delegate() {
								idol_time = 0;
								if(bDecide) {
									OnZoom(obj, true, delegate() {
										questinfo.SetParam(quest.master_quest_id);
									});
								}
								else {
									OnZoom(obj, true, null, false);
								}
								// Unlike the base button, the icon click highlights the group
								// without a type check, since a quest marker always has a quest.
								SetGroupButton(quest.quest_group);
							}
						);
					Prirerex.Util.AddComponentIfNotExist<ButtonDrag>(button2.gameObject).item = bg;
					}
					//---------------
					// マークリスト
					//---------------
					mark_list.Add(item.item_id, obj);

					//---------------
					// イベントでは非表示
					//---------------
					if(quest != null && quest.master_event_quest_id != 0)
					{
						// Event quests still get a marker and a mark_list entry keyed by item_id,
						// but they stay hidden and are reached through the skull dialogs.
						// Dictionary.Add throws on a repeated key, so each quest may appear only
						// once per layout.
						obj.SetActive(false);
					}
				}
				depth ++;
			}
			//---------------
			// ピラミッド
			//---------------
			List<MapItem> pyramid_list = new List<MapItem>();
			// A single pyramid clone sits at the origin. Only type 1 in the switch below creates
			// an object.
			MapItem pyramid_item = new MapItem();
			pyramid_item.item_id = 1;
			pyramid_item.pos_x = 0;
			pyramid_item.pos_y = 0;
			pyramid_item.type = 1;
			pyramid_list.Add(pyramid_item);
			foreach(MapItem item0 in pyramid_list)
			{
				GameObject obj0 = null;
				switch(item0.type)
				{
				case 1: // ピラミッド
					obj0 = CloneItem(pyramid);
					break;
				case 2: // 門
					break;
				case 3: // 未定
					break;
				default:
					break;
				}
				if(obj0 != null)
				{
					// ビルボード情報
					Billboard b0 = Prirerex.Util.AddComponentIfNotExist<Billboard>(obj0);
					if(item0.type == 1) {
						// Type -1 marks the pyramid, whose Update computes the shared rotation
						// used by ToScreen billboards. Setting Billboard.obj lets this class's
						// Update run the billboarding and depth sorting, which it skips while obj
						// is null.
						Billboard.obj = b0.gameObject;
						b0.type = -1;
						b0.depth = 3;
						b0.no = depth;
					}
					obj0.transform.localPosition = new Vector3(item0.pos_x, -item0.pos_y);
				}
				depth ++;
			}

			//========================================
			// 限定クエストへの内部遷移
			//========================================
			if(GameData.param.ContainsKey("InternalTransition_LimitedQuest"))
			{
				// The entry is removed before use, so it is handled only once. Its last character
				// is the tab index and the character before it is the night flag. For example, the
				// value 13 gives index 3 and yuba 1, so the map zooms to the night skull and opens
				// that dialog at tab 3. The value 5 gives index 5 on the event skull.
				string param = GameData.param["InternalTransition_LimitedQuest"];
				GameData.param.Remove("InternalTransition_LimitedQuest");

				int index = param.Length > 0 ? int.Parse(param.Substring(param.Length-1, 1)) : 0;
				int yuba  = param.Length > 1 ? int.Parse(param.Substring(param.Length-2, 1)) : 0;

				GameObject obj = yuba > 0 ? yuba_obj : event_obj;
				OnZoom(obj, true, delegate() {
					questinfo.InternalTransition_LimitedQuest(index, null, yuba);}, true
				);
				// A non-null return_param makes OnStart skip the first-prayer conversation.
				return_param = new ReturnParam();
				return;
			}
			if(GameData.param.ContainsKey("worldmap_return"))
			{
				// Handles a return from another screen. Only values starting with @ are parsed, as
				// JSON after that character.
				string param = GameData.param["worldmap_return"];
				GameData.param.Remove("worldmap_return");
				if(param.Length > 0 && param[0] == '@')
				{
					return_param = JsonUtil.ToObject<ReturnParam>(param.Substring(1), true);
					MasterQuestData.RowData quest = MasterQuestData.ByQuestID(return_param.quest_id);
					// If the saved mode differs, the entry is put back and the map switches mode.
					// The rebuild calls InitializeStage again, which now finds a matching mode and
					// continues. For a saved quest (quest_id nonzero), disp is false, so the
					// rebuild happens immediately without a fade.
					if(_day_night != return_param.day_night)
					{
						GameData.param["worldmap_return"] = param;
						ChangeMap(return_param.day_night, return_param.quest_id==0);
						return; // 戻ると/ありに変わる事があるので、いったんここで終わる。
					}
					else
					{
						// A saved quest that is no longer in master data ends the handling here.
						if(quest == null)
						{
							return;
						}
						if(quest.master_event_quest_id != 0) // イベント(優先)
						{
							// With decide set, the day event list and then the night list are
							// searched for the quest. A match zooms to that list's skull, with a
							// callback that opens the party panel with the saved tab.
							if(return_param.decide)
							{
								int _eve;
								int _qid;
								//---------------
								// 昼
								//---------------
								for(_eve=0; _eve<WebAPI._EventListData.count; _eve++) {
									if(quest.master_event_id == WebAPI._EventListData.event_list[_eve].master_event_id) {
										for(_qid=0; _qid<WebAPI._EventListData.event_list[_eve].event_quest_list.Count; _qid++) {
											if(quest.master_quest_id == WebAPI._EventListData.event_list[_eve].event_quest_list[_qid].master_quest_id) {
												OnZoom(event_obj, true, delegate() {
													questinfo.SetParamEventVersion(WebAPI._EventListData.event_list[_eve].event_quest_list[_qid], return_param.select_tab_index);
												}, true);
												break;
											}
										}
									}
								}
								//---------------
								// 夜
								//---------------
								foreach(WebAPIData.EventList event0 in yuba_list) {
									if(quest.master_event_id == event0.master_event_id) {
										foreach(WebAPIData.EventQuestList q in event0.event_quest_list) {
											if(quest.master_quest_id == q.master_quest_id) {
												OnZoom(yuba_obj, true, delegate() {
													questinfo.SetParamEventVersion(q, return_param.select_tab_index);
												}, true);
												break;
											}
										}
									}
								}
							}
							else
							{
								// Without decide, the tab is recomputed: q counts events in list
								// order, and select_tab_index becomes the position of the event
								// holding the quest, so a quest in the third day event gives 2.
								// event_flag becomes 1 when a day event has the quest's event id
								// and 2 for a night event. It stays 0 when neither matches, which
								// falls back to the event skull.
								select_tab_index = return_param.select_tab_index;
								//---------------
								// 昼ドクロ
								//---------------
								int q=0;
								int event_flag = 0;
								WebAPI._EventListData.event_list.ForEach(delegate(WebAPIData.EventList e) {
									if(e.master_event_id == quest.master_event_id) {
										e.event_quest_list.ForEach(delegate(WebAPIData.EventQuestList quest2) {
											if(quest2.master_quest_id == quest.master_quest_id) {
												select_tab_index = q;
											}
										});
										event_flag = 1;
									}
									q++;
								});
								//---------------
								// 夜ドクロ
								//---------------
								if(event_flag == 0) {
									q = 0;
									yuba_list.ForEach(delegate(WebAPIData.EventList e) {
										if(e.master_event_id == quest.master_event_id) {
											e.event_quest_list.ForEach(delegate(WebAPIData.EventQuestList quest2) {
												if(quest2.master_quest_id == quest.master_quest_id) {
													select_tab_index = q;
												}
											});
											event_flag = 2;
										}
										q++;
									});
								}
								GameObject obj = event_flag == 2 ? yuba_obj : event_obj;
								OnZoom(obj, true, delegate() {
									questinfo.InternalTransition_LimitedQuest(select_tab_index, quest);}, true
								);
							}
						}
						else // 通常クエスト
						{
							// Normal quests zoom to their marker and reopen quest info, and with
							// decide set they go on to the party panel. A quest without a marker
							// on this layout only refreshes the toggle buttons.
							if(mark_list.ContainsKey(return_param.quest_id))
							{
								GameObject obj = mark_list[return_param.quest_id];
								OnZoom(obj, true, delegate()
									{
										questinfo.SetParam(return_param.quest_id);
										if(return_param.decide)
										{
											questinfo.SelectParty();
										}
									}, true);
							}
							else
							{
								ChangeButtton(_day_night, true);
							}
						}
					}
				}
			}
		}
		#endregion

		//#####################################################################
		// その他
		//#####################################################################
		#region レベル
		private void SetLabel(int no)
		{
			// Shows exactly one of the four title labels. A number outside 1..4 hides them all.
			GameObject title = Prirerex.Util.Find(UI_Main, "title");
			UILabel label1 = Prirerex.Util.FindAndGetComponent<UILabel>(title, "Label1");
			UILabel label2 = Prirerex.Util.FindAndGetComponent<UILabel>(title, "Label2");
			UILabel label3 = Prirerex.Util.FindAndGetComponent<UILabel>(title, "Label3");
			UILabel label4 = Prirerex.Util.FindAndGetComponent<UILabel>(title, "Label4");
			label1.gameObject.SetActive(no == 1);
			label2.gameObject.SetActive(no == 2);
			label3.gameObject.SetActive(no == 3);
			label4.gameObject.SetActive(no == 4);
		}
		/// <summary>
		/// Lights only button no and, when that group has quests, zooms to the marker of its first
		/// quest in sorted order.
		/// </summary>
		private void OnSelectGroup(int no)
		{
			for(int i=0; i<group_btn.Count; i++)
			{
				UIButton btn = group_btn[i];
				Prirerex.Util.Find(btn.gameObject, "on").SetActive(no == i+1);
				if(no == i+1 && quest_map.ContainsKey(no))
				{
					MasterQuestData.RowData quest = quest_map[no][0];
					OnZoom(mark_list[quest.quest_id], true);
				}
			}
		}
		#endregion

		//#####################################################################
		// 画面構成
		//#####################################################################
		#region ステージ
		public Dictionary<int, GameObject> mark_list;

		/// <summary>
		/// Static so that the nested QuestInfo can find dialogs, the prayer message and the boss
		/// image under it.
		/// </summary>
		private static GameObject UI_Main;
		private static GameObject UI_Effect;
		public float[] group_angle = new float[]{
			  0,
			 60,
			120,
			180,
			240,
			300,
		};
		private GameObject pivot_x;
		private GameObject pivot_z;

		private GameObject ModalPanel;
		public Camera UI_Camera;
		public Camera Map_Camera;
		private int _map;
		private List<UIButton> group_btn;
		private int select_group;
		/// <summary>
		/// Seconds without input while zoomed out. Above 5, Update starts auto-rotation; presses on
		/// the map or on markers reset it.
		/// </summary>
		private float idol_time;
		/// <summary>
		/// Read by Billboard.LateUpdate. While true, type-1 billboards are left alone and type-2
		/// billboards get an identity rotation.
		/// </summary>
		private bool Parse = true;
		//---------------------------------------
		// ズーム
		//---------------------------------------
		private Vector3 ZoomOutPos   = new Vector3(   0f,    0f,    0f);
		private Vector3 ZoomOutAngle = new Vector3(50.0f, 0.0f, 0.0f);
		/// <summary>
		/// coRotate moves pivot_x between these two targets. Both keep a 50 degree tilt, so zooming
		/// changes only the pivot's position.
		/// </summary>
		private Vector3 ZoomInPos    = new Vector3(   0f, -145, -270f);
		private Vector3 ZoomInAngle  = new Vector3(50.0f, 0.0f, 0.0f);
		//---------------------------------------
		// 委譲
		//---------------------------------------
		private UIButton btn_back;
		#endregion
		#region クエストインフォ
		private Dictionary<int, List<MasterQuestData.RowData>> quest_map;
		/// <summary>
		/// Target type for GeneCSV.ToObject when reading a layout row. Only quest_id and the
		/// position are read here.
		/// </summary>
		private class QuestItem : Dictionary<string, string>
		{
			public int quest_id;
			public int pos_x;
			public int pos_y;
		}
		/// <summary>
		/// A marker to build. item_id is the master quest id, or 0 and 1 for the event and night
		/// skulls. Type 1 to 4 selects a quest template, 98 the night skull and 99 the event skull.
		/// </summary>
		private class MapItem : Dictionary<string, string>
		{
			public int item_id;
			public int pos_x;
			public int pos_y;
			public int type;
		}
		private QuestInfo questinfo;
		private GameObject pickup_panel;
		private List<MasterQuestData.RowData> quest_index;
		/// <summary>
		/// Zoom targets for return handling. Each is assigned only when its skull is cloned.
		/// </summary>
		private GameObject event_obj;
		private GameObject yuba_obj;

		public class InternalTransitionLimitedQuest
		{
			public int select_tab;
			public int yuba;
		}

		/// <summary>
		/// Serialized into the worldmap_return entry of GameData.param before leaving the map, and
		/// read back in InitializeStage. decide true reopens the party panel; false reopens only
		/// the quest info.
		/// </summary>
		public class ReturnParam
		{
			public int quest_id;
			public bool decide;
			public int select_tab_index;
			public int day_night;
		}
		/// <summary>
		/// Null on a fresh entry. Either return path sets it, and OnStart checks it.
		/// </summary>
		private ReturnParam return_param;

		/// <summary>
		/// Turns marker widgets and keeps NGUI draw order by distance. The statics are shared by
		/// all instances: the camera, both pivots, the registry of widgets to sort and the pyramid
		/// object. The per-instance type selects the behaviour: -1 for the pyramid, 0 for facing
		/// icons, and 1 and 2 for parts that follow the map pivots.
		/// </summary>
		public class Billboard : MonoBehaviour
		{
			public static Camera target = null;
			public static GameObject pivot_x = null;
			public static GameObject pivot_z = null;
			static public List<UIWidget> widgets;
			public static GameObject obj = null;
			public int type;
			public static bool floaton = true;
			public static bool parse = false;
			public int depth;
			public int no;
			private UIWidget widget;
			/// <summary>
			/// Starts a fresh registry, so widgets from earlier builds are dropped all at once.
			/// </summary>
			public static void Init()
			{
				widgets = new List<UIWidget>();
			}
			/// <summary>
			/// Sorts every registered widget with cut, far to near, and renumbers their depths from
			/// 1, so the nearest widget draws on top. Three widgets at distances 300, 200 and 100
			/// get depths 1, 2 and 3.
			/// </summary>
			public static void zsort()
			{
				//--------------
				// ソート
				//--------------
				widgets.Sort(cut);
				//--------------
				// 設定
				//--------------
				int depth = 1;
				widgets.ForEach(delegate(UIWidget w)
				{
					w.depth = depth ++;
				});
			}
			/// <summary>
			/// Written by the pyramid in Update and read by ToScreen billboards in LateUpdate,
			/// which Unity runs after all Updates of the frame.
			/// </summary>
			static Quaternion qt;
			/// <summary>
			/// Falls back to the main camera when no target was set. It then registers the widget
			/// on this object or, failing that, on a child, and copies that widget's depth into
			/// depth. Without a widget the billboard still turns but is not depth sorted.
			/// </summary>
			void Start()
			{
				//---------------------------------------------------------------------
				// カメラ
				//---------------------------------------------------------------------
				if(target == null) {
					target = Camera.main;
				}
				//---------------------------------------------------------------------
				// ウィジェット
				//---------------------------------------------------------------------
				widget = this.GetComponent<UIWidget>();
				if(widget == null) {
					widget = this.GetComponentInChildren<UIWidget>();
				}
				//---------------------------------------------------------------------
				// ウィジェット登録
				//---------------------------------------------------------------------
				if(widget != null) {
					depth = widget.depth;
					Billboard.widgets.Add(widget);
				}
			}
			void Update()
			{
				if( type == -1 )
				{
					// LookAt aims the local forward axis at the camera, and the 180 degree turn
					// about y then shows the widget's front to the camera.
					transform.LookAt(target.transform.position);
					transform.Rotate(0,180,0);
					Quaternion y = new Quaternion();
					// The pyramid also builds the inverse of the map rotation: minus pivot_z's z
					// angle, then minus pivot_x's x angle. It stores the result in qt.
					y.eulerAngles = new Vector3(0, 0, -pivot_z.transform.eulerAngles.z);
					Quaternion x = new Quaternion();
					x.eulerAngles = new Vector3(-pivot_x.transform.eulerAngles.x, 0, 0);
					qt = y * x;
				}
			}
			void LateUpdate()
			{
				//---------------
				// 今日のお告げ
				//---------------
				if(type == -1) {
					transform.LookAt(target.transform.position);
					transform.Rotate(0,180,0);
				}
				//---------------
				// 通常
				//---------------
				else if(type == 0)
				{
					switch(_stage.billboard_type)
					{
						case BillBoardType.ToCamera: // カメラへ
							transform.LookAt(target.transform.position);
							transform.Rotate(0,180,0);
							break;
						case BillBoardType.ToScreen: // スクリーンへ 
							transform.localRotation = qt;
							break;
						case BillBoardType.ToCameraYAxis: // カメラへ(Y軸のみ)
						{
							// 地形対応(カメラへ)
							transform.LookAt(target.transform.position);
							transform.Rotate(0,180,0);
							// 地形対応解除
							Quaternion qtz = new Quaternion();
							// Of the camera-facing rotation only the z angle is kept. A -90 degree
							// x tilt then stands the sprite up, so it turns around the map normal
							// but does not lean toward the camera.
							qtz.eulerAngles = new Vector3(0, 0, transform.localRotation.eulerAngles.z);
							Quaternion qtx = new Quaternion();
							qtx.eulerAngles = new Vector3(-90, 0, 0);
							Quaternion qty = qtz * qtx;
							transform.localRotation = qty;
							break;
						}
						case BillBoardType.ToScreenYAxis: // スクリーンへ(Y軸のみ)
						{
							// 地形対応(カメラへ)
							Quaternion qtz = new Quaternion();
							// Same upright pose as above, but the z turn cancels pivot_z's
							// rotation instead of following the camera.
							qtz.eulerAngles = new Vector3(0, 0, -pivot_z.transform.eulerAngles.z);
							Quaternion qtx = new Quaternion();
							qtx.eulerAngles = new Vector3(-90, 0, 0);
							Quaternion qty = qtz * qtx;
							transform.localRotation = qty;
							break;
						}
					}
				}
				//---------------
				// 門
				//---------------
				else if(type == 1) {
					if( !_stage.Parse )
					{
						Quaternion y = new Quaternion();
						// Type 1 cancels the map's z turn and applies pivot_x's tilt, but only
						// while _stage.Parse is false.
						y.eulerAngles = new Vector3(0, 0, -pivot_z.transform.eulerAngles.z);
						Quaternion x = new Quaternion();
						x.eulerAngles = new Vector3(pivot_x.transform.eulerAngles.x, 0, 0);
						Quaternion qt = y * x;
						transform.localRotation = qt;
					}
				}
				//---------------
				// 影
				//---------------
				else if(type == 2) {
					if( _stage.Parse )
					{
						transform.localRotation = new Quaternion();
					}
					else
					{
						Vector3 rotate = pivot_x.transform.eulerAngles;
						// Shadows are flattened by the cosine of the tilt: at 50 degrees the y
						// scale is about 0.64. They copy the pyramid's rotation and are tinted
						// black at half alpha.
						transform.localScale = new Vector3(1, Mathf.Cos(rotate.x * Mathf.PI / 180));
						transform.localRotation = obj.transform.localRotation;
					}
					widget.color = Color.black;
					widget.alpha = 0.5f;
				}
			}
			/// <summary>
			/// Comparator for zsort. The primary key is the screen-space z (distance) of each
			/// widget's parent: with a at 300 and b at 200, rs is -100, so a sorts first and gets
			/// the lower depth. Exact ties fall back to the Billboard's no, where a lower no sorts
			/// later, and then to depth, where a higher depth sorts later.
			/// </summary>
			static int cut(UIWidget a, UIWidget b)
			{
				//---------------
				// 遠近
				//---------------
				float rs = target.WorldToScreenPoint(b.transform.parent.position).z;
				rs      -= target.WorldToScreenPoint(a.transform.parent.position).z;
				//---------------
				// 同じ遠さか
				//---------------
				if(rs == 0)
				{
					// A widget found on a child has its Billboard on an ancestor, which is why the
					// parent is searched.
					Billboard b0 = a.GetComponent<Billboard>();
					Billboard b1 = b.GetComponent<Billboard>();
					if(b0 == null) {
						b0 = a.GetComponentInParent<Billboard>();
					}
					if(b1 == null) {
						b1 = b.GetComponentInParent<Billboard>();
					}
					//---------------
					// 条件
					//---------------
					if(rs == 0) {
						rs = b1.no - b0.no;
					}
					if(rs == 0) {
						rs = b0.depth - b1.depth;
					}
				}
				return rs > 0 ? 1 : rs < 0 ? -1 : 0;
			}
		}

		//-------------------------------
		// クリック判定
		//-------------------------------
		class ClickCheck : MonoBehaviour
		{
			/// <summary>
			/// Background click detector. _press and _drag are static, so one press state is shared
			/// by every ClickCheck.
			/// </summary>
			public static bool _press = false;
			public Action onPress = null;
			public Action onClick = null;
			public static bool _drag = false;
			/// <summary>
			/// A press fires onPress and clears the drag flag. A release fires onClick only if a
			/// press was seen and no drag happened since. Any OnDrag, even with zero delta, marks
			/// the gesture as a drag.
			/// </summary>
			void OnPress(bool pressed)
			{
				if(pressed)
				{
					if(onPress != null) {
						onPress();
					}
					_drag = false;
				}
				//--------------------
				// 離したときにクリック
				//--------------------
				if(!pressed && _press && !_drag) {
					if(onClick != null) {
						onClick();
					}
				}
				_press = pressed;
			}
			void OnDrag(Vector2 delta)
			{
				_drag = true;
			}
		}
		//-------------------------------
		// ドラッグ判定
		//-------------------------------
		public class DragCheck : MonoBehaviour
		{
			/// <summary>
			/// Placed on each party card. _press_check is static and read by QuestInfo.Update,
			/// which does not snap the carousel while a finger is down. onPress fires on a release
			/// that was not a drag.
			/// </summary>
			public static bool _press_check = false;
			public bool _drag = false;
			public Action onPress = null;
			void OnPress(bool pressed)
			{
				//--------------------
				// ドラッグしてない
				//--------------------
				if(!pressed && !_drag)
				{
					//--------------------
					// プレスしたとき
					//--------------------
					if(onPress != null) {
						onPress();
					}
				}
				if(pressed)
				{
					_drag = false;
				}
				_press_check = pressed;
			}
			void OnDrag(Vector2 delta)
			{
				_drag = true;
			}
		}
		#endregion

		//#####################################################################
		// ショートカット
		//#####################################################################
		#region クリック
		class ButtonDrag : MonoBehaviour
		{
			/// <summary>
			/// Sits on marker buttons and forwards their input to the background item. The
			/// zero-delta OnDrag sent with every press and release sets ClickCheck's drag flag, so
			/// releasing on a marker never also triggers the background's zoom-out click.
			/// </summary>
			public static bool _press = false;
			public GameObject item;
			public static bool _drag = false;
			void OnPress(bool pressed)
			{
				if(pressed) {
					_drag = false;
				}
				_press = pressed;
				//----------
				// 送る
				//----------
				item.SendMessage("OnPress", pressed);
				item.SendMessage("OnDrag", Vector2.zero);
			}
			void OnDrag(Vector2 delta)
			{
				_drag = true;
				//--------------------
				// ドラッグ時はドラッグ
				//--------------------
				UICamera.currentTouch.dragged = item;
				// Once a real drag starts, NGUI's current touch is redirected to the background,
				// so the rest of the gesture rotates the map instead of pressing the marker.
				UICamera.currentTouch.pressed = item;
			}
		}
		/// <summary>
		/// Quest panel logic. SetParam (normal quests) or SetParamEventVersion (event quests) loads
		/// _quest and fills the panels through SetStage. SelectParty switches to the party
		/// carousel, whose Update tracks the centred card, and coQuestStart runs the start checks.
		/// Before leaving it writes worldmap_return entries so the map can restore this state on
		/// return.
		/// </summary>
		public class QuestInfo : MonoBehaviour
		{
			private int _quest_id;
			private MasterQuestData.RowData _quest;
			private GameObject _questselect;
			private GameObject _partyselect;
			/// <summary>
			/// Frame counter for the revival countdown. Update refreshes the label every 60 frames.
			/// </summary>
			private int timer = 0;
			/// <summary>
			/// Non-null only while a boss revival countdown is shown. Update clears it when the
			/// countdown ends.
			/// </summary>
			private UILabel _label_timer;
			/// <summary>
			/// Set when the panel was opened from an event dialog. The party panel's return button
			/// then reopens that dialog instead of the quest select panel.
			/// </summary>
			private bool bEvent = false;
			private int select_tab_index = 0;
			private UIButton _btn_goquest;
			private GameObject _btn_goquest_effect;
			private UIButton _btn_partyedit;
			private UIButton _btn_recovery;
			/// <summary>
			/// True while the quest header slides in. The go button stays disabled meanwhile.
			/// </summary>
			private bool anim_flag;
			/// <summary>
			/// False for night quests when the user's night team check fails. The go button stays
			/// disabled then.
			/// </summary>
			private bool quest_flag;
			private GridScrollView _partylist;
			/// <summary>
			/// Index of the card centred in the carousel. Update sets it, and it is copied into
			/// UserData when a quest starts.
			/// </summary>
			private int selectSlot;
			/// <summary>
			/// Event quests skip quest select: only the party panel is filled and shown, and
			/// SelectParty runs immediately.
			/// </summary>
			public void SetParamEventVersion(WebAPIData.EventQuestList event_quest, int _select_tab_index)
			{
				bEvent = true;
				select_tab_index = _select_tab_index;
				//---------------
				// パネル
				//---------------
				_quest_id = event_quest.master_quest_id;
				_quest = MasterQuestData.ByQuestID(_quest_id);
				_label_timer = null;
				boss_level = 1;
				//---------------
				// システム
				//---------------
				GameObject go = Prirerex.Util.Find(this.gameObject, "bg_black");
				GeneUtil.AddCollider(go);
				_partyselect = Prirerex.Util.Find(this.gameObject, "partyselect");
				SetStage(_partyselect);
				//---------------
				// 全体表示
				//---------------
				_partyselect.gameObject.SetActive(true);
				SelectParty();
				FadeSetActive fade = FadeSetActive.Get(this.gameObject);
				fade.duration = 0.5f;
				fade.SetActive(true);

				_stage.ShowBackButton(false);
			}
			/// <summary>
			/// Normal quests open on quest select, with the party panel prepared but hidden. Boss
			/// quests that are open, not in a challenge and have more than one level show the
			/// three-level picker instead. The marker is also copied as a blinking highlight.
			/// </summary>
			public void SetParam(int quest_id)
			{
				//---------------
				// パネル
				//---------------
				_quest_id = quest_id;
				_quest = MasterQuestData.ByQuestID(quest_id);
				_label_timer = null;
				boss_level = 1;
				//---------------
				// システム
				//---------------
				GameObject go = Prirerex.Util.Find(this.gameObject, "bg_black");
				GeneUtil.AddCollider(go);
				_questselect = Prirerex.Util.Find(this.gameObject, "questselect");
				SetStage(_questselect);
				_partyselect = Prirerex.Util.Find(this.gameObject, "partyselect");
				SetStage(_partyselect);
				//---------------
				// 全体表示
				//---------------
				_questselect.gameObject.SetActive(true);
				_partyselect.gameObject.SetActive(false);
				FadeSetActive fade = FadeSetActive.Get(this.gameObject);
				fade.duration = 0.5f;
				fade.SetActive(true);
				//---------------
				// ボス
				//---------------
				if(_quest.is_boss > 0 && _quest.quest_status > 0 && _quest.quest_boss_challenge_num == 0 && _quest.quest_level_max > 1) {
					BossSelectSet();
				}
				//---------------
				// ピカピカ
				//---------------
				MarkSet(quest_id, true);

				_stage.ShowBackButton(false);
			}
			/// <summary>
			/// Shows the quest guide through the quest's prayer, if one is assigned. The text
			/// depends on the prayer evolution level 0 to 2; other levels keep quest_detail. The
			/// message fades in and then the typewriter starts. Tapping skips the typing, and the
			/// tap button is disabled again when typing ends.
			/// </summary>
			void SetPrayer()
			{
				GameData.PrayerParam param = GameData.GetQuestPrayer( _quest.master_quest_id );
				if(param == null) {
					return;
				}

				GameObject obj = Prirerex.Util.Find(WorldMapStage2.UI_Main, "UI Main/conversation");
				Conversation conv = Prirerex.Util.AddComponentIfNotExist<Conversation>(obj);
				conv.Reset();
				conv.gameObject.SetActive(true);
				UIEventListener uiel = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener>(obj.gameObject, "modal");
				uiel.gameObject.SetActive(false);

				GameObject message = Prirerex.Util.Find(WorldMapStage2.UI_Main, "PrayerMessage");
				TweenAlpha m_alpha = Prirerex.Util.FindAndGetComponent<TweenAlpha>(message, "MessageArea");
				m_alpha.from = 0f;
				m_alpha.to = 1f;
				m_alpha.ResetToBeginning();
				m_alpha.enabled = true;

				UILabelKinsokuText label_text = Prirerex.Util.FindAndGetComponent<UILabelKinsokuText>(message, "label_text");
				TypewriterLabel typewriter = Prirerex.Util.AddComponentIfNotExist<TypewriterLabel>(label_text.gameObject);
				//-----------
				// 進化段階
				//-----------
				string guide = _quest.quest_detail;
				switch(param.param.prayer_evolution_level)
				{
					case 0: guide = param.master.quest_guide_evolution0; break;
					case 1: guide = param.master.quest_guide_evolution1; break;
					case 2: guide = param.master.quest_guide_evolution2; break;
				}

				label_text.text = string.Empty;
				if(typewriter.label != null) {
					typewriter.Show(string.Empty, false, ()=>{return;});
				}
				UIButton button = Prirerex.Util.AddComponentIfNotExist<UIButton>(label_text.gameObject);
				button.isEnabled = false;
				GeneUtil._EventDelegate.Set(button.onClick,
					delegate() {
						typewriter.ShowSkip();
					}
				);
				GeneUtil._EventDelegate.Set(m_alpha.onFinished, delegate() {
					button.isEnabled = true;
					typewriter.Show(guide, true, delegate(){button.isEnabled = false;});
				});
				
				conv.Speak(true, false, param.param.user_prayers_id,delegate(){
				},
				delegate()
				{
					message.SetActive(true);
				}, false);
			}
			/// <summary>
			/// Fades the message out. If the conversation is running, it cancels it and hides the
			/// bubble and the message when done. The fade's finish handler is replaced, so the
			/// typewriter does not start again.
			/// </summary>
			void ResetPrayer()
			{
				GameObject message = Prirerex.Util.Find(WorldMapStage2.UI_Main, "PrayerMessage");
				TweenAlpha m_alpha = Prirerex.Util.FindAndGetComponent<TweenAlpha>(message, "MessageArea");
				m_alpha.from = 1f;
				m_alpha.to = 0f;
				m_alpha.ResetToBeginning();
				m_alpha.enabled = true;
				GeneUtil._EventDelegate.Set(m_alpha.onFinished, delegate() {});

				GameObject obj = Prirerex.Util.Find(WorldMapStage2.UI_Main, "UI Main/conversation");
				Conversation conv = Prirerex.Util.AddComponentIfNotExist<Conversation>(obj);
				if(conv.isRunning)
				{
					conv.gameObject.SetActive(true);
					conv.Cancel(
						delegate() {
							conv.gameObject.SetActive(false);
							message.SetActive(false);
						}
					);
				}
			}
			public void Cancel()
			{
				// The title goes back to the zoomed label while the map is still zoomed in, and to
				// the overview label otherwise.
				WorldMapStage2._stage.SetLabel(WorldMapStage2._stage._zoom ? 2 : 1);
				GameObject go0 = Prirerex.Util.Find(this.gameObject, "questselect");
				GameObject go1 = Prirerex.Util.Find(this.gameObject, "partyselect");
				go0.gameObject.SetActive(false);
				go1.gameObject.SetActive(false);
				FadeSetActive fade = FadeSetActive.Get(this.gameObject);
				fade.SetActive(false);
				MarkSet(0, false);
			}
			GameObject markClone = null;
			/// <summary>
			/// With flag true, the quest's marker is cloned into the pickup layer, its billboards,
			/// colliders and buttons are disabled so it is display only, and it pulses between
			/// alpha 1 and 0.5 each second. With flag false, that clone is destroyed and the prayer
			/// message reset. Boss quests also slide the boss image in or out.
			/// </summary>
			void MarkSet(int quest_id, bool flag)
			{
				if(flag)
				{
					// mark_list must contain the quest id, so only quests with a marker on the
					// current layout can be highlighted.
					GameObject obj = _stage.mark_list[quest_id];
					GameObject clone = GeneUtil.CloneItem(obj);
					Billboard b1 = clone.GetComponent<Billboard>();
					if(b1 != null) {
						b1.enabled = false;
					}
					Billboard[] b1s = clone.GetComponentsInChildren<Billboard>();
					foreach(Billboard b2 in b1s) {
						b2.enabled = false;
					}
					BoxCollider bcol = clone.GetComponent<BoxCollider>();
					if(bcol != null) {
						bcol.enabled = false;
					}
					BoxCollider[] bcols = clone.GetComponentsInChildren<BoxCollider>();
					foreach(BoxCollider bco in bcols) {
						bco.enabled = false;
					}
					UIButton ubtn = clone.GetComponent<UIButton>();
					if(ubtn != null) {
						ubtn.enabled = false;
					}
					UIButton[] ubtns = clone.GetComponentsInChildren<UIButton>();
					foreach(UIButton ub in ubtns) {
						ub.enabled = false;
					}
					//---------------
					// 点滅
					//---------------
					UIWidget UW = Prirerex.Util.AddComponentIfNotExist<UIWidget>(clone);
					UW.color = Color.white;
					TweenAlpha TA = Prirerex.Util.AddComponentIfNotExist<TweenAlpha>(clone);
					TA.from  = 1f;
					TA.to    = 0.5f;
					TA.duration = 1f;
					TA.style    = UITweener.Style.PingPong;
					TA.enabled  = true;
					TA.ResetToBeginning();
					//---------------
					// 親オブジェクト
					//---------------
					GameObject obj1 = Prirerex.Util.Find(WorldMapStage2.UI_Main, "pickup");
					// The pickup layer has its own pivots. Copying the map pivots' pose onto them
					// puts the clone exactly over its marker.
					GameObject obj_qst = Prirerex.Util.Find(obj1, "map2/quest");
					GameObject x = Prirerex.Util.Find(obj1, "pivot_x");
					GameObject z = Prirerex.Util.Find(obj1, "pivot_z");
					x.transform.localPosition = WorldMapStage2._stage.pivot_x.transform.localPosition;
					x.transform.localRotation = WorldMapStage2._stage.pivot_x.transform.localRotation;
					z.transform.localPosition = WorldMapStage2._stage.pivot_z.transform.localPosition;
					z.transform.localRotation = WorldMapStage2._stage.pivot_z.transform.localRotation;
					//---------------
					// クローン生成
					//---------------
					clone.transform.parent = obj_qst.transform;
					clone.transform.localPosition = obj.transform.localPosition;
					clone.transform.localRotation = obj.transform.localRotation;
					clone.transform.localScale    = obj.transform.localScale;
					markClone = clone;
				}
				else
				{
					if(markClone != null) {
						GameObject.Destroy(markClone);
						markClone = null;
					}
					ResetPrayer();
				}
				//---------------
				// ボス発現
				//---------------
				if(_quest != null && _quest.is_boss > 0) {
					BossAppear(flag);
				}
			}

			public void InternalTransition_LimitedQuest(int _select_tab_index, MasterQuestData.RowData _quest=null, int yuba=0)
			{
				select_tab_index = _select_tab_index;
				// A positive yuba argument or a night quest opens the night dialog. Everything
				// else opens the event dialog.
				if(yuba > 0 || MasterQuestData.checkYubaQuest(_quest)) {
					_YubaQuest(_quest);
				}
				else {
					_LimitedQuest(_quest);
				}
			}
			private void _LimitedQuest(MasterQuestData.RowData quest)
			{
				DialogParent parent = Prirerex.Util.FindAndGetComponent<DialogParent>(WorldMapStage2.UI_Effect, "DialogParent");
				LimitedQuestDialog dialog = LimitedQuestDialog.create();
				dialog.onSelectStage = delegate(WebAPIData.EventQuestList view, int _select) {
					select_tab_index = _select;
					SetParamEventVersion(view, select_tab_index);
				};
				dialog.onReturn = delegate() {
				};
				// The quest panel hides itself when the dialog appears.
				dialog.onShow = delegate()
				{
					gameObject.SetActive(false);
				};
				dialog.SetParam(select_tab_index, quest != null ? quest.master_quest_id : 0);
				dialog.Show(parent);
			}
			private void _YubaQuest(MasterQuestData.RowData quest)
			{
				DialogParent parent = Prirerex.Util.FindAndGetComponent<DialogParent>(WorldMapStage2.UI_Effect, "DialogParent");
				LimitedYubaQuestDialog dialog = LimitedYubaQuestDialog.create();
				dialog.onSelectStage = delegate(WebAPIData.EventQuestList view, int _select) {
					select_tab_index = _select;
					SetParamEventVersion(view, select_tab_index);
				};
				dialog.onReturn = delegate() {
				};
				dialog.onShow = delegate()
				{
					gameObject.SetActive(false);
				};
				dialog.SetParam(select_tab_index, quest != null ? quest.master_quest_id : 0);
				dialog.Show(parent);
			}
			/// <summary>
			/// Fills one panel, quest select or party select, for _quest, which must be set. Normal
			/// and boss quests use different subpanels, and the nation background follows the
			/// day/night mode and group. An active btn_deside tells quest select (close, decide,
			/// cursors and prayer) apart from the party panel (go, edit, return and recovery).
			/// </summary>
			public void SetStage(GameObject obj)
			{
				MasterQuestData.RowData quest = _quest;
				GameObject questinfo1 = Prirerex.Util.Find(obj, "questinfo_normal");
				GameObject questinfo2 = Prirerex.Util.Find(obj, "questinfo_boss");
				GameObject questinfo3 = Prirerex.Util.Find(obj, "questinfo_3boss", false); // nullあり

				GameObject questinfo = quest.is_boss == 0 ? questinfo1 : questinfo2;
				UISprite _base       = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "base");
				UISprite bg          = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "bg");
				UILabel label_title  = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo, "label_title");
				UILabel label_num    = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo, "label_num");
				UISprite mark        = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "mark");
				UISprite rank        = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "rank");
				UISprite rNew        = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "new");
				UIButton btn_close   = Prirerex.Util.FindAndGetComponent<UIButton>(questinfo, "btn_close", false);
				UIButton btn_deside  = Prirerex.Util.FindAndGetComponent<UIButton>(questinfo, "btn_deside", false);
				UITexture bg_nation  = Prirerex.Util.FindAndGetComponent<UITexture>(this.gameObject, "questinfo/bg_nation"      , true);
				UITexture bg_nationN = Prirerex.Util.FindAndGetComponent<UITexture>(this.gameObject, "questinfo/bg_nation_night", true);
				UITexture TEX        = WorldMapStage2._day_night == 0 ? bg_nation : bg_nationN;
				bg_nation .gameObject.SetActive( WorldMapStage2._day_night == 0);
				bg_nationN.gameObject.SetActive(!(WorldMapStage2._day_night == 0));
				// Loads bg_nation followed by the group number, so each group needs a matching
				// resource.
				Texture2D bg_nation_tex = Util.ResourceLoad<Texture2D>("bg_nation/bg_nation"+quest.quest_group);
				TEX.mainTexture = bg_nation_tex;
				questinfo1.gameObject.SetActive(quest.is_boss == 0);
				questinfo2.gameObject.SetActive(quest.is_boss != 0);
				if(questinfo3 != null) {
					questinfo3.gameObject.SetActive(false);
				}

				_base.spriteName      = "home_worldmap_qestbase_"+(quest.is_boss==0 ? "normal" : "boss");
				bg.spriteName         = "home_worldmap_questbg"+quest.quest_group;
				label_title.text      = quest.name;
				label_num.text        = quest.quest_number;
				mark.spriteName       = quest.is_boss == 0 ? "home_worldmap_questmark"+quest.quest_group : "home_worldmap_questmarkboss";
				rank.spriteName       = quest.quest_clear_rank > 0 ? "home_worldmap_rank"+quest.quest_clear_rank : string.Empty;
				rank.gameObject.SetActive(quest.quest_clear_rank > 0);
				// The new badge appears only for open, unranked quests without a boss challenge.
				rNew.gameObject.SetActive(quest.quest_clear_rank == 0 && quest.quest_status > 0 && quest.quest_boss_challenge_num == 0);

				UILabel label_caption = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo, "label_caption");
				label_caption.text = quest.quest_detail;

				if(quest.is_boss > 0)
				{
					GameObject obj0 = Prirerex.Util.Find(questinfo, "boss_charanging");
					UILabel label_timer = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo, "timer/label_timer", false);
					if(label_timer != null) {
						_label_timer = label_timer;
					}
					// The boss HP block is shown during a challenge or on the party panel. Outside
					// a challenge, HP shows as full for the level in boss_level, or as the quest's
					// own maximum when that level has no row. During a challenge the current HP is
					// used, clamped at 0.
					if(quest.quest_boss_challenge_num > 0 || !btn_deside.gameObject.activeSelf)
					{
						GameObject obj1 = Prirerex.Util.Find(obj0, "boss_hp", false);
						UISlider gauge      = Prirerex.Util.FindAndGetComponent<UISlider>(obj1, "gauge");
						UILabel  label_hp   = Prirerex.Util.FindAndGetComponent<UILabel>(obj1, "label_hp");
						UISprite charange_  = Prirerex.Util.FindAndGetComponent<UISprite>(obj0, "charange");
						charange_.gameObject.SetActive(quest.quest_boss_challenge_num > 0);
						if(quest.quest_boss_challenge_num > 0) {
							boss_level = quest.quest_level;
						}
						WebAPIData.QuestLevelList level = quest.quest_level_list.Find(delegate(WebAPIData.QuestLevelList a) {
							return a.quest_level == boss_level;
						});

						int hpmax = quest.quest_boss_hp_max;
						int hpnow = quest.quest_boss_hp;
						if(hpnow <= 0) {
							hpnow =0;
						}
						//==========================
						// チャレンジ状態
						//==========================
						if(quest.quest_boss_challenge_num == 0)
						{
							if(level != null)
							{
								hpmax = level.quest_boss_hp_max;
								hpnow = level.quest_boss_hp_max;
							}
							else
							{
								hpnow = hpmax;
							}
						}
						label_hp.text      = string.Format("{0}", hpnow);
						// For a level row with a maximum of 5000 and no challenge, the label reads
						// 5000 and the gauge is 1.
						gauge.value        = (float)hpnow / hpmax;
						if(label_timer != null) {
							label_timer.transform.parent.gameObject.SetActive(false);
						}
						label_caption.gameObject.SetActive(false);
						obj0.SetActive(true);
					}
					else
					{
						// Between challenges, a boss with revival time left shows the countdown.
						// timer is set to 60, so the direct Update call refreshes the label at
						// once.
						if(quest.boss_revival_remain > 0) {
							if(_label_timer != null) {
								_label_timer.transform.parent.gameObject.SetActive(true);
							}
							timer = 60;
							Update();
							label_caption.gameObject.SetActive(false);
						}
						else {
							if(_label_timer != null) {
								_label_timer.transform.parent.gameObject.SetActive(false);
							}
							label_caption.gameObject.SetActive(true);
						}
						obj0.SetActive(false);
					}
					//------------------
					// 復活時間切れたので
					//------------------
					if(quest.boss_revival_remain == 0) {
                        // With no revival time left, the timer label is released so that Update
                        // stops counting.
                        _label_timer = null;
					}
				}
				GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL, false);
				GeneUtil.SetButtonScale(btn_close);
				GeneUtil.SetButtonSe(btn_deside, GeneSound.SE.CLICK, false);
				GeneUtil.SetButtonScale(btn_deside);

				if(btn_deside.gameObject.activeSelf)
				{
					SetPrayer();
					//---------------
					// クリック
					//---------------
					GeneUtil._EventDelegate.Set(btn_close.onClick,
						delegate() {
							gameObject.SetActive(false);
							MarkSet(quest.quest_id, false);
							_stage.OnBackPyramid();
						}
					);
					GeneUtil._EventDelegate.Set(btn_deside.onClick,
						delegate() {
							SelectParty();
							ResetPrayer();
						}
					);
					// Decide works for open quests or while a boss challenge is in progress.
					// Locked quests can be viewed but not chosen.
					btn_deside.isEnabled = quest.quest_status > 0 || quest.quest_boss_challenge_num > 0;

					CursolSet(obj);
				}
				else
				{
					UIButton btn_goquest = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "btn_goquest", false);
					UIButton btn_partyedit = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "btn_partyedit", false);
					UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "partyselect/btn_return", false);
					GeneUtil.SetButtonSe(btn_goquest, GeneSound.SE.CLICK, false);
					GeneUtil.SetButtonScale(btn_goquest);
					GeneUtil.SetButtonSe(btn_partyedit, GeneSound.SE.CLICK, false);
					GeneUtil.SetButtonScale(btn_partyedit);
					GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL, false);
					GeneUtil.SetButtonScale(btn_return);
					//---------------
					// クリック
					//---------------
					GeneUtil._EventDelegate.Set(btn_goquest.onClick,
						delegate() {
							UserData user = UserData.userData;
							user.selectSlot = selectSlot;
							QuestStart();
						}
					);
					GeneUtil._EventDelegate.Set(btn_partyedit.onClick,
						delegate() {
							// Saves a return entry with decide true, the current tab and the mode,
							// so the map reopens this party panel after the edit screen.
							ReturnParam param = new ReturnParam();
							param.quest_id = quest.quest_id;
							param.decide = true;
							param.select_tab_index = select_tab_index;
							param.day_night = WorldMapStage2._day_night;
							string json = JsonUtil.ToJson<ReturnParam>(param, false, true);
							GameData.param["worldmap_return"] = json;
							if(_stage.onPartySet != null) {
								_stage.onPartySet();
							}
						}
					);
					GeneUtil._EventDelegate.Set(btn_return.onClick,
						delegate() {
							// For an event quest the return button clears bEvent and reopens its
							// dialog. Otherwise it goes back to quest select and replays the
							// prayer.
							if(bEvent) {
								bEvent = false;
								WorldMapStage2._stage.SetLabel(2);
								if(MasterQuestData.checkYubaQuest(quest)) {
									_YubaQuest(quest);
								}
								else {
									_LimitedQuest(quest);
								}
							}
							else {
								CancelParty();
								SetPrayer();
							}
						}
					);

					UIButton btn_recovery = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "btn_recovery", false);
					if(btn_recovery != null)
					{
						GeneUtil.SetButtonSe(btn_recovery, GeneSound.SE.CLICK, false);
						GeneUtil.SetButtonScale(btn_recovery);
						GeneUtil._EventDelegate.Set(btn_recovery.onClick,
							delegate() {
								// With no prayers to cure, a message is shown instead, with -1
								// passed as the minute count.
								int prayer_num = PrayerItemUseDialog.countPrayer();
								if (prayer_num > 0) {
									CureDialog();
								} else {
									CommonMessageDialog dialog_common = CommonMessageDialog.create();
									dialog_common.PrayerRemainRecover(-1, prayer_num);
									dialog_common.Show();
								}
							}
						);
					}
					//------------------
					// 編集画面で使う
					//------------------
					_btn_goquest = btn_goquest;
					// Kept for SelectParty and Update, which toggle these buttons. SelectParty
					// therefore needs this party-panel setup to have run first.
					_btn_partyedit = btn_partyedit;
					_btn_recovery = btn_recovery;
					_btn_goquest_effect = Prirerex.Util.Find(btn_goquest.gameObject, "effect");
				}
			}
			/// <summary>
			/// After a cure, the server result gives the minutes recovered, shown with the
			/// remaining prayer count. OK reopens this dialog so that several cures can follow.
			/// </summary>
			private void CureDialog()
			{
				PrayerItemUseDialog dialog = PrayerItemUseDialog.create();
				dialog.SetType(false);
				dialog.onUse = delegate(int use_type)
				{
					CureGroup(use_type, delegate() {
						int prayer_num = PrayerItemUseDialog.countPrayer();
						int minute = WebAPI._ExecutePrayerCureGroupData.count;
						CommonMessageDialog dialog_common = CommonMessageDialog.create();
						dialog_common.PrayerRemainRecover(minute, prayer_num);
						dialog_common.onOK = () => { CureDialog(); };
						dialog_common.Show();
					});
				};
				dialog.Show();
			}
			/// <summary>
			/// The cure and a fresh prayer list go in one batch. Tiredness is updated from the list
			/// first and then from the cure result, so the cure result wins for a prayer found in
			/// both. The currency fields are copied and the party cards rebuilt before end runs.
			/// </summary>
			private void CureGroup(int use_type, System.Action end=null)
			{
				WebAPI api = new WebAPI();
				api.ExecutePrayerCureGroup(use_type);
				api.PrayerList(0, 0, 1000);
				api.RequestAllEnd(delegate() {
					
					foreach(WebAPIData.PrayerList pl in WebAPI._PrayerListData.prayer_list) {
						GameData.UpdatePrayerTired(pl.user_prayers_id, pl);
					}
					foreach(WebAPIData.PrayerList pl in WebAPI._ExecutePrayerCureGroupData.prayer_list) {
						GameData.UpdatePrayerTired(pl.user_prayers_id, pl);
					}
					UserData.userData.data.user_dokuro_gold = WebAPI._ExecutePrayerCureGroupData.user_dokuro_gold;
					UserData.userData.data.user_dokuro_gold_charge = WebAPI._ExecutePrayerCureGroupData.user_dokuro_gold_charge;
					UserData.userData.data.user_dokuro_gold_free = WebAPI._ExecutePrayerCureGroupData.user_dokuro_gold_free;
					UserData.userData.data.user_ticket5 = WebAPI._ExecutePrayerCureGroupData.user_ticket5;
					UpdateQuestParty();

					if(end != null) {
						end();
					}
				});
			}
			/// <summary>
			/// Saves a return entry with decide true, so the map reopens this party panel, then
			/// fades to the task.
			/// </summary>
			private void GoTask(Prirerex.TaskNode task)
			{
				ReturnParam param = new ReturnParam();
				param.quest_id = _quest.quest_id;
				param.decide = true;
				param.select_tab_index = select_tab_index;
				param.day_night = WorldMapStage2._day_night;
				string json = JsonUtil.ToJson<ReturnParam>(param, false, true);
				GameData.param["worldmap_return"] = json;
				Prirerex.TaskRootNode task_root_node = Root.Get().taskRootNode;
				task_root_node.GetChild<FadeTask>(true).SetCurrentTo(task);
			}
			private void QuestStart()
			{
				StartCoroutine(coQuestStart());
			}
			/// <summary>
			/// Runs the start checks in a fixed order, and the first failure shows a dialog and
			/// ends the coroutine. The order is entry cost, prayer capacity, then one pass over the
			/// party that gathers pregnancy, low HP and tiredness, reported in that order.
			/// Tiredness is the only check the user can override.
			/// </summary>
			private IEnumerator coQuestStart()
			{
				DialogParent dialogParent = Prirerex.Util.FindAndGetComponent<DialogParent>(WorldMapStage2.UI_Effect, "DialogParent");
				UserData user = UserData.userData;
				user.selectSlot = selectSlot;
				int wait = 0;

				//------------
				// コストチェック
				//------------
				if(user.data.user_dokuro_gold < _quest.entry_cost_num) {
					// The entry cost is compared with the user's dokuro gold; having less than
					// entry_cost_num blocks the start.
					int cost = _quest.entry_cost_num;
					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.DokuroGoldShortage(cost);
					dialog.Show(dialogParent);
					yield break;
				}
				//------------
				// 祈祷枠
				//------------
				int prayer_max = user.data.user_prayer_max + user.data.user_prayer_charge_add;
				// Capacity is the base maximum plus the charged addition. With 20 and 5, a 26th
				// prayer blocks the start, and OK leads to the prayer list.
				if (user.prayerList.Count > prayer_max) {
					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.PrayerOver();
					dialog.onOK = delegate() {
						GoTask(Root.Get().taskRootNode.GetChild<PrayerListTask2>(true));
					};
					dialog.Show(dialogParent);
					yield break;
				}
				//------------
				// 戦士
				//------------
				bool warrior_flag = false;
				//------------
				// 疲労度
				//------------
				bool prayer_flag = false;
				//------------
				// 妊娠
				//------------
				bool pregnancy_flag = false;
				//------------
				// チェック
				//------------
				System.DateTime now = GameData.GetNow();
				List<UserData.PartySlot> partySlot = user.partySlot;
				// partySlot must have an entry for selectSlot, which the carousel clamps to its
				// card count.
				UserData.PartySlot slot = partySlot[selectSlot];
				GameData.Setting setting = GameData.GetSetting();
				foreach(UserData.PartyTeam team in slot.partyTeam)
				{
					//------------
					// 戦士情報
					//------------
					GameData.WarriorParam warrior = GameData.GetWarriorParam(team.warrior);
					if(warrior != null)
					{
						//-----------
						// HP計算
						//-----------
						System.DateTime rest_time = GameData.StringToDate( warrior.param.warrior_hp_max_term );
						// The warrior's HP is recomputed from the time it will be full: remaining
						// seconds divided by recovery_time, rounded up, is the missing HP. If
						// recovery_time were 60, 250 seconds left would give ceil(4.17) = 5
						// missing HP. A time already past gives 0, and HP below 0 is clamped.
						System.TimeSpan diff = rest_time - now;
						int sec = Mathf.FloorToInt((float)diff.TotalSeconds);
						if(sec < 0) {
							sec = 0;
						}
						int damage = Mathf.CeilToInt((float)sec / GameData.WarriorParam.recovery_time);
						warrior.param.warrior_hp_now = warrior.param.warrior_hp_max - damage;
						if(warrior.param.warrior_hp_now < 0) {
							warrior.param.warrior_hp_now = 0;
						}
						//-----------
						// 判定
						//-----------
						float parcent = (float)warrior.param.warrior_hp_now / warrior.param.warrior_hp_max;
						// Blocks when HP is at or below the hp_quest_entry percentage. With a
						// setting of 30, a warrior at 30 of 100 HP blocks the start.
						if(parcent <= setting.hp_quest_entry / 100f) {
							warrior_flag = true;
						}
						// Prayers are checked only in teams with a known warrior. A tiredness
						// level of 5 or higher sets the tired flag, and status 2 sets the
						// pregnancy flag.
						foreach(string id in team.prayer)
						{
							//------------------
							// 祈祷師情報
							//------------------
							GameData.PrayerParam prayer = GameData.GetPrayerParam(id);
							if(prayer != null) 
							{
								//------------------
								// 疲労度
								//------------------
								if(prayer.param.prayer_tiredness_level >= 5)
								{
									prayer_flag = true;
								}
								//------------------
								// 妊娠
								//------------------
								if(prayer.param.status == 2)
								{
									pregnancy_flag = true;
								}
							}
						}
					}
				}
				//------------
				// 妊娠
				//------------
				if(pregnancy_flag)
				{
					CommonMessageDialog dialog2 = CommonMessageDialog.create();
					dialog2.PrayerPregnancy();
					// Both choices first save a return entry with decide true. Choice 1 raises
					// onPartySet; any other choice opens the gravida list task.
					dialog2.onSelect = delegate(int sel)
					{
						ReturnParam ret = new ReturnParam();
						ret.quest_id = _quest.quest_id;
						ret.decide = true;
						ret.select_tab_index = select_tab_index;
						ret.day_night = WorldMapStage2._day_night;
						string json = JsonUtil.ToJson<ReturnParam>(ret, false, true);
						GameData.param["worldmap_return"] = json;
						if(sel == 1) {
							if(_stage.onPartySet != null) {
								_stage.onPartySet();
							}
						}
						else {
							Prirerex.TaskRootNode task_root_node = Root.Get().taskRootNode;
							GravidaListTask2 task = task_root_node.GetChild<GravidaListTask2>(true);
							task_root_node.GetChild<FadeTask>(true).SetCurrentTo(task);
						}
					};
					dialog2.Show(dialogParent);
					yield break;
				}
				//------------
				// ＨＰ
				//------------
				if(warrior_flag)
				{
					CommonMessageDialog dialog2 = CommonMessageDialog.create();
					string text = "残りHPの少ない戦士が部隊に含まれているため\n出撃できません。";
					dialog2.SetType(CommonMessageDialog.TextType.CommonText, text);
					dialog2.Show(dialogParent);
					yield break;
				}
				//------------
				// 疲労度
				//------------
				if(prayer_flag)
				{
					// wait stays 0 while the dialog is open. OK sets 1 and continues; cure or
					// cancel set -1 and end here, and cure also opens the cure dialog.
					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.PrayerTired();
					dialog.onOK = delegate() {
						wait = 1;
					};
					dialog.onSelect = delegate(int no) {
						CureDialog();
						wait = -1;
					};
					dialog.onCancel = delegate() {
						wait = -1;
					};
					dialog.Show(dialogParent);
					while(wait == 0) {
						yield return 0;
					}
					if(wait < 0) {
						yield break;
					}
					wait = 0;
				}
				//------------
				// ジャンプ
				//------------
				ReturnParam param = new ReturnParam();
				// decide false means the map reopens quest info without the party panel after the
				// quest.
				param.quest_id = _quest.quest_id;
				param.decide = false;
				param.select_tab_index = select_tab_index;
				param.day_night = WorldMapStage2._day_night;
				string json2 = JsonUtil.ToJson<ReturnParam>(param, false, true);
				GameData.param["worldmap_return"] = json2;
				if(_stage.onQuestStart != null) {
					_stage.onQuestStart(_quest);
				}
			}
			/// <summary>
			/// Wires quest-to-quest navigation on the quest select panel: the cursor buttons and
			/// horizontal flicks on the base. For boss panels the base collider is moved down by
			/// half its height.
			/// </summary>
			private void CursolSet(GameObject obj)
			{
				GameObject questinfo1 = Prirerex.Util.Find(obj, "questinfo_normal");
				GameObject questinfo2 = Prirerex.Util.Find(obj, "questinfo_boss");
				GameObject questinfo3 = Prirerex.Util.Find(obj, "questinfo_3boss", false); // nullあり

				GameObject questinfo = _quest.is_boss == 0 ? questinfo1 : questinfo2;
				UISprite _base = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo, "base");
				BoxCollider box = GeneUtil.AddCollider(_base.gameObject, true);
				box.center = _quest.is_boss == 0 ? Vector3.zero : new Vector3(0, -box.size.y / 2, 0);
				FlickObject flk = Prirerex.Util.AddComponentIfNotExist<FlickObject>(_base.gameObject);
				GeneUtil._EventDelegate.Set(flk.onFlick,
					delegate() {
						if(System.Math.Abs(flk.flick_move.x) > System.Math.Abs(flk.flick_move.y))
						{
							// Only flicks wider than they are tall count. A leftward flick
							// (negative x) goes to the next quest.
							OnMoveQuest(flk.flick_move.x < 0 ? 1 : -1);
						}
					}
				);

				UIButton btn_cursol_l = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "cursol_l");
				UIButton btn_cursol_r = Prirerex.Util.FindAndGetComponent<UIButton>(obj, "cursol_r");
				btn_cursol_l.gameObject.SetActive(true);
				btn_cursol_r.gameObject.SetActive(true);
				GeneUtil.SetButtonScale(btn_cursol_l);
				GeneUtil.SetButtonScale(btn_cursol_r);
				GeneUtil.SetButtonSe(btn_cursol_l, GeneSound.SE.CLICK, false);
				GeneUtil.SetButtonSe(btn_cursol_r, GeneSound.SE.CLICK, false);
				GeneUtil._EventDelegate.Set(btn_cursol_l.onClick,
					delegate() {
						OnMoveQuest(-1);
					}
				);
				GeneUtil._EventDelegate.Set(btn_cursol_r.onClick,
					delegate() {
						OnMoveQuest(+1);
					}
				);
			}

			/// <summary>
			/// Steps through quest_index in direction dir, wrapping at either end and skipping
			/// locked quests (status and rank both 0). With five quests, index 4 and dir +1 give 5,
			/// which is out of range, so index becomes -1 and the next step lands on 0. The panel
			/// and highlight are then closed, and the map zooms to the new marker and opens it.
			/// </summary>
			private void OnMoveQuest(int dir)
			{
				MasterQuestData.RowData next_quest = null;
				int index = WorldMapStage2._stage.quest_index.FindIndex(q => q.quest_id == _quest.quest_id);
				while(next_quest == null || (next_quest.quest_status == 0 && next_quest.quest_clear_rank == 0)) {
					index += dir;
					if(index >= 0 && index < WorldMapStage2._stage.quest_index.Count) {
						next_quest = WorldMapStage2._stage.quest_index[index];
					}
					else {
						index = dir > 0 ? -1 : WorldMapStage2._stage.quest_index.Count;
					}
				}
				gameObject.SetActive(false);
				MarkSet(_quest.quest_id, false);
				WorldMapStage2._stage.OnZoom(WorldMapStage2._stage.mark_list[next_quest.quest_id], true,
					delegate() {
						WorldMapStage2._stage.questinfo.SetParam(next_quest.master_quest_id);
					}, false
				);
			}
			/// <summary>
			/// Slides the boss picture in or out. The picture path comes from stage info for the
			/// quest at its current level, or at its highest level when none is set. Sliding in,
			/// the image moves from x -32 to 0 and fades in over 0.25 s, then the shadow moves to
			/// (8,-8). Sliding out reverses this in 0.2 s, with the shadow moving at the same time,
			/// and the boss object is hidden when done.
			/// </summary>
			private void BossAppear(bool inout)
			{
				GameObject boss  = Prirerex.Util.Find(WorldMapStage2.UI_Main, "boss");
				UITexture image  = Prirerex.Util.FindAndGetComponent<UITexture>(boss, "bossimage");
				TweenPosition tp = Prirerex.Util.FindAndAddComponentIfNotExist<TweenPosition>(boss, "bossimage");
				TweenAlpha ta    = Prirerex.Util.FindAndAddComponentIfNotExist<TweenAlpha>(boss, "bossimage");
				TweenPosition ts = Prirerex.Util.FindAndAddComponentIfNotExist<TweenPosition>(boss, "bossshadow");

				if(inout)
				{
					ValriNex.ActionPartDataMaker factory = new ValriNex.ActionPartDataMaker();
					ValriNex.StageInfo stage_info = factory.MakeStageInfo((uint)_quest.quest_id);
					int level = _quest.quest_level > 0 ? _quest.quest_level : _quest.quest_level_max;
					string imagePath = stage_info.GetBossImageAssetPath(level);
					GeneAsset.GetBossImage(image, imagePath);
				}
				if(inout)
				{
					float time = 0.25f;
					//---------------
					// イメージ
					//---------------
					tp.from  = new Vector3(-32,-70);
					tp.to    = new Vector3(  0,-70);
					tp.duration = time;
					tp.delay = 0;

					ta.from  = 0f;
					ta.to    = 1f;
					ta.duration = time;
					ta.delay = 0;
					//---------------
					// 影
					//---------------
					ts.from  = new Vector3(0, 0);
					ts.to    = new Vector3(8,-8);
					ts.duration = time;
					ts.delay = time;

					boss.gameObject.SetActive(true);
					GeneUtil._EventDelegate.Set(tp.onFinished, delegate() {return;});
				}
				else
				{
					float time = 0.2f;
					//---------------
					// イメージ
					//---------------
					tp.from = new Vector3(  0,-70);
					tp.to   = new Vector3(-32,-70);
					tp.duration = time;
					tp.delay = 0;

					ta.from = 1f;
					ta.to   = 0f;
					ta.duration = time;
					ta.delay = 0;
					//---------------
					// 影
					//---------------
					ts.from = new Vector3(8,-8);
					ts.to   = new Vector3(0, 0);
					ts.duration = time;
					ts.delay = 0;

					GeneUtil._EventDelegate.Set(tp.onFinished, delegate(){boss.gameObject.SetActive(false);});
				}

				tp.ResetToBeginning();
				tp.enabled = true;
				ta.ResetToBeginning();
				ta.enabled = true;
				ts.ResetToBeginning();
				ts.enabled = true;
			}
			/// <summary>
			/// Fills the three-level boss picker with one row per level entry. Levels above
			/// quest_level_max show an unlock note and a disabled button. The others show full HP,
			/// cost and reward, and their button picks that level.
			/// </summary>
			private void BossSelectSet()
			{
				GameObject selectnormal = Prirerex.Util.Find(this.gameObject, "questselect");
				GameObject questinfo1 = Prirerex.Util.Find(selectnormal, "questinfo_normal");
				GameObject questinfo2 = Prirerex.Util.Find(selectnormal, "questinfo_boss");
				GameObject questinfo3 = Prirerex.Util.Find(selectnormal, "questinfo_3boss");
				UISprite _base       = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo3, "base");
				UISprite bg          = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo3, "bg");
				UILabel label_title  = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo3, "label_title");
				UILabel label_num    = Prirerex.Util.FindAndGetComponent<UILabel>(questinfo3, "label_num");
				UISprite mark        = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo3, "mark");
				UISprite rank        = Prirerex.Util.FindAndGetComponent<UISprite>(questinfo3, "rank");
				UIButton btn_close   = Prirerex.Util.FindAndGetComponent<UIButton>(questinfo3, "btn_close");
				questinfo1.gameObject.SetActive(false);
				questinfo2.gameObject.SetActive(false);
				questinfo3.gameObject.SetActive(true);

				_base.height          = 519;
				bg.spriteName         = "home_worldmap_questbg"+_quest.quest_group;
				label_title.text      = _quest.name;
				label_num.text        = _quest.quest_number;
				mark.spriteName       = "home_worldmap_questmarkboss";
				rank.spriteName       = _quest.quest_clear_rank > 0 ? "home_worldmap_rank"+_quest.quest_clear_rank : string.Empty;
				GeneUtil._EventDelegate.Set(btn_close.onClick,
					delegate() {
						gameObject.SetActive(false);
						MarkSet(_quest_id, false);
						_stage.OnBackPyramid();
					}
				);
				
				foreach(WebAPIData.QuestLevelList level in _quest.quest_level_list)
				{
					GameObject obj0          = Prirerex.Util.Find(questinfo3, "boss"+level.quest_level);
					UILabel label_unlock     = Prirerex.Util.FindAndGetComponent<UILabel>(obj0, "label_unlock", false);
					GameObject boss_hp       = Prirerex.Util.Find(obj0, "boss_hp");
					UISlider gauge           = Prirerex.Util.FindAndGetComponent<UISlider>(boss_hp, "boss_hp/gauge");
					UILabel label_hp         = Prirerex.Util.FindAndGetComponent<UILabel>(boss_hp, "label_hp");
					GameObject obj_cost      = Prirerex.Util.Find(boss_hp, "cost");
					UILabel label_cost       = Prirerex.Util.FindAndGetComponent<UILabel>(obj_cost, "label_cost");
					GameObject obj_aim       = Prirerex.Util.Find(boss_hp, "reward");
					UILabel label_aim        = Prirerex.Util.FindAndGetComponent<UILabel>(obj_aim, "label_cost");
					UIButton btn_deside      = Prirerex.Util.FindAndGetComponent<UIButton>(obj0, "btn_deside");

					obj0.transform.localPosition = new Vector3(0, -282 + (level.quest_level-1)*124);

					// Rows were placed at y = -282 + (level-1)*124, so level 1 sits at -282, level
					// 2 at -158 and level 3 at -34. SelectBoss later slides the chosen row to -34.
					if(label_unlock != null) {
						label_unlock.gameObject.SetActive(level.quest_level > _quest.quest_level_max);
					}
					boss_hp.gameObject.SetActive(level.quest_level <= _quest.quest_level_max);

					if(level.quest_level <= _quest.quest_level_max)
					{
						gauge.value     = 1f;
						label_hp.text   = string.Format("{0}", level.quest_boss_hp_max);
						label_cost.text = string.Format("{0}", level.entry_cost_num);
						label_aim.text  = string.Format("{0}", level.quest_reward_aim);
						// no is copied so that each button's closure keeps its own level.
						int no = level.quest_level;
						GeneUtil._EventDelegate.Set(btn_deside.onClick,
							delegate() {
								SelectBoss(no);
							}
						);
					}
					btn_deside.isEnabled = level.quest_level <= _quest.quest_level_max;

					// Alpha is restored here because SelectBoss fades out the rows not chosen.
					obj0.GetComponent<UIPanel>().alpha = 1f;
				}
			}
			/// <summary>
			/// Animates the chosen level. The other rows fade out, the chosen one slides to y -34
			/// after 0.2 s, and the base shrinks from 519 to 254. When the shrink finishes, the
			/// party panel is filled and SelectParty runs with the three-boss start position.
			/// </summary>
			private void SelectBoss(int no)
			{
				boss_level = no;
				_stage.ModalPanel.SetActive(true);
				MarkSet(0, false);
				GameObject selectnormal = Prirerex.Util.Find(this.gameObject, "questselect");
				GameObject obj0 = Prirerex.Util.Find(selectnormal, "questinfo_3boss");
				for(int i=1; i<=3; i++)
				{
					GameObject obj1 = Prirerex.Util.Find(obj0, "boss"+i);
					if(i == no) {
						TweenPosition tp = Prirerex.Util.AddComponentIfNotExist<TweenPosition>(obj1);
						tp.from = tp.transform.localPosition;
						tp.to   = new Vector3(0,-34);
						tp.duration = 0.2f;
						tp.delay    = 0.2f;
						tp.enabled  = true;
						tp.ResetToBeginning();
					}
					else {
						TweenAlpha ta = Prirerex.Util.AddComponentIfNotExist<TweenAlpha>(obj1);
						ta.from = 1;
						ta.to   = 0;
						ta.duration = 0.2f;
						ta.delay    = 0;
						ta.enabled = true;
						ta.ResetToBeginning();
					}
				}
				TweenHeight th = Prirerex.Util.FindAndAddComponentIfNotExist<TweenHeight>(obj0, "base");
				th.from    = 519;
				th.to      = 254;
				th.duration = 0.2f;
				th.delay    = 0.2f;
				th.enabled  = true;
				th.ResetToBeginning();
				GeneUtil._EventDelegate.Set(th.onFinished, delegate(){
					SetStage(_partyselect);
					SelectParty(true);
				});
			}

			/// <summary>
			/// Builds one card per party slot (base maximum plus charged addition), each 1136 wide.
			/// The panel is moved to x 1500 and its clip offset by -1500, which keeps the visible
			/// region in place. Update then sees an unaligned position (idx -1500, card 0) and
			/// springs the panel to x 0, so the cards slide in.
			/// </summary>
			public void InitQuestParty()
			{
				GameObject obj = Prirerex.Util.Find(this.gameObject, "partylist");
				GameObject grid = Prirerex.Util.Find(obj, "grid");
				GridScrollView partylist = obj.GetComponent<GridScrollView>();
				obj.SetActive(true);

				int no = 0;
				partylist.Clear();
				partylist.uiGrid.cellWidth = 1136;
				GameData.Setting setting = GameData.GetSetting();
				UserData user = UserData.userData;
				int party_max = user.data.user_party_max + user.data.user_party_charge_add;
				for(; no<party_max; no++)
				{
					GameObject clone = partylist.CloneSourceItem();
					QuestParty party = Prirerex.Util.AddComponentIfNotExist<QuestParty>(clone);
					clone.name = "party"+(no+1);
					party.SetParam(no+1, _quest.quest_id);
					partylist.AddItem(clone);
				}
				partylist.Reposition();
				_partylist = partylist;
				_max = party_max;

				UIPanel p = obj.GetComponent<UIPanel>();
				Vector3 pos = p.transform.localPosition;
				pos.x = +1500;
				p.transform.localPosition = pos;
				p.clipOffset = new Vector2(-pos.x, 0f);
				partylist.uiScrollView.restrictWithinPanel = false;
			}
			/// <summary>
			/// Rebuilds the cards in place after a cure, leaving the panel position and scroll as
			/// they are.
			/// </summary>
			private void UpdateQuestParty()
			{
				GameObject obj = Prirerex.Util.Find(this.gameObject, "partylist");
				GameObject grid = Prirerex.Util.Find(obj, "grid");
				GridScrollView partylist = obj.GetComponent<GridScrollView>();
				obj.SetActive(true);

				int no = 0;
				partylist.Clear();
				partylist.uiGrid.cellWidth = 1136;
				GameData.Setting setting = GameData.GetSetting();
				UserData user = UserData.userData;
				int party_max = user.data.user_party_max + user.data.user_party_charge_add;
				for(; no<party_max; no++)
				{
					GameObject clone = partylist.CloneSourceItem();
					QuestParty party = Prirerex.Util.AddComponentIfNotExist<QuestParty>(clone);
					clone.name = "party"+(no+1);
					party.SetParam(no+1, _quest.quest_id);
					partylist.AddItem(clone);
				}
				partylist.Reposition();
			}
			/// <summary>
			/// Switches to party select. It hides the go, edit and recovery buttons and the card
			/// list, then slides the quest header from (292,-24), or from (292,79) after the boss
			/// picker, to (0,64) in 0.2 s with input blocked. Afterwards it shows label 3 or 4,
			/// builds the cards and restores the buttons.
			/// </summary>
			public void SelectParty(bool boss3 = false)
			{
				MarkSet(0, false);
				GameObject selectnormal = Prirerex.Util.Find(this.gameObject, "questselect");
				GameObject startinfo  = Prirerex.Util.Find(this.gameObject, "partyselect");
				selectnormal.gameObject.SetActive(false);
				startinfo.gameObject.SetActive(true);
				//----------
				// ボタン
				//----------
				_btn_goquest.isEnabled = false;
				_btn_goquest_effect.SetActive(false);
				_btn_goquest.gameObject.SetActive(false);
				_btn_partyedit.gameObject.SetActive(false);
				_btn_recovery.gameObject.SetActive(false);
				//----------
				// リスト
				//----------
				GameObject obj = Prirerex.Util.Find(this.gameObject, "partylist");
				obj.SetActive(false);
				//----------
				// クエスト情報
				//----------
				MasterQuestData.RowData quest = MasterQuestData.ByQuestID(_quest_id);
				String questinfo = quest.is_boss == 0 ? "questinfo_normal" : "questinfo_boss";
				TweenPosition tp = Prirerex.Util.FindAndAddComponentIfNotExist<TweenPosition>(startinfo, questinfo);
				tp.from = boss3 ? new Vector3(292,79) : new Vector3(292,-24);
				tp.to   = new Vector3(0,64);
				tp.duration = 0.2f;
				tp.ResetToBeginning();
				tp.enabled = true;
				WorldMapStage2._stage.ModalPanel.SetActive(true);
				//-----------------
				// クリック不可
				//-----------------
				anim_flag = true;
				//-----------------
				// クリック不可
				//-----------------
				quest_flag = MasterQuestData.checkYubaQuest(quest) ? UserData.userData.CheckYubaTeam() : true;
				// quest_flag, set just above, requires a valid night team for night quests. Update
				// combines it with anim_flag and the slot check to enable the go button.
				GeneUtil._EventDelegate.Set(tp.onFinished, delegate() {
					anim_flag = false;
					if(MasterQuestData.checkYubaQuest(quest)) {
						WorldMapStage2._stage.SetLabel(4);
					}
					else {
						WorldMapStage2._stage.SetLabel(3);
					}
					InitQuestParty();
					_btn_goquest.gameObject.SetActive(true);
					_btn_partyedit.gameObject.SetActive(true);
					_btn_recovery.gameObject.SetActive(true);
					WorldMapStage2._stage.ModalPanel.SetActive(false);
				});
			}
			/// <summary>
			/// Goes back from party select to quest select, restoring the boss picker when it
			/// applies, and the blinking highlight.
			/// </summary>
			public void CancelParty()
			{
				WorldMapStage2._stage.SetLabel(2);
				GameObject selectnormal = Prirerex.Util.Find(this.gameObject, "questselect");
				GameObject startinfo  = Prirerex.Util.Find(this.gameObject, "partyselect");
				selectnormal.gameObject.SetActive(true);
				startinfo.gameObject.SetActive(false);
				if(_quest.is_boss > 0 && _quest.quest_status > 0 && _quest.quest_boss_challenge_num == 0 && _quest.quest_level_max > 1) {
					BossSelectSet();
				}
				//---------------
				// ピカピカ
				//---------------
				MarkSet(_quest_id, true);
			}

			private int _max;
			/// <summary>
			/// Runs the revival countdown and the party carousel every frame.
			/// </summary>
			void Update()
			{
				//-----------------
				// 依頼板更新
				//-----------------
				if(_label_timer != null)
				{
					// Refreshes every 60 frames. The label shows hours, minutes and seconds, so
					// 3725 seconds left gives min 62 and the text 01:02:05. At zero the boss is
					// marked revived (status 1), and the quest select panel is rebuilt, possibly
					// as the boss picker.
					if(++timer >= 60)
					{
						timer = 0;
						System.DateTime now = GameData.GetNow();
						System.DateTime rest_time = GameData.StringToDate(_quest.boss_revival_term);
						System.TimeSpan diff = rest_time - now;
						int sec = Mathf.FloorToInt((float)diff.TotalSeconds);
						if(sec < 0) {
							sec = 0;
						}
						int min = sec / 60;
						_label_timer.text = string.Format("{0:D02}:{1:D02}:{2:D02}", min/60, min%60, sec%60);
						_label_timer.transform.parent.gameObject.SetActive(sec > 0);
						if(sec == 0) {
							_label_timer = null;
							_quest.boss_revival_remain = 0;
							_quest.quest_status = 1;
							SetStage(_questselect);
							//---------------
							// ボス
							//---------------
							if(_quest.is_boss > 0 && _quest.quest_status > 0 && _quest.quest_boss_challenge_num == 0 && _quest.quest_level_max > 1) {
								BossSelectSet();
							}
						}
					}
				}
				//------------
				// リストあり
				//------------
				if(_partylist != null)
				{
					Vector3 pos = _partylist.transform.localPosition;
					int idx = Mathf.FloorToInt(-pos.x);
					// Finds the nearest card: idx is -x, and adding half a card (568) before
					// dividing by 1136 rounds to the nearest card. At x -1700, idx is 1700 and
					// (1700+568)/1136 = 1, the second card. The result is clamped to 0.._max-1.
					int num = (idx + 568) / 1136;
					if(num < 0) {
						num = 0;
					}
					if(num >= _max) {
						num = _max - 1;
					}
					//------------
					// 途中で停止
					//------------
					if(idx % 1136 != 0)
					{
						// While the panel sits between cards and no finger is down on a card, it
						// springs to the nearest card unless a spring is already running. The go
						// button stays disabled until it settles.
						if(!DragCheck._press_check)
						{
							SpringPanel spring = _partylist.GetComponent<SpringPanel>();
							if(spring == null || !spring.enabled) {
								pos.x = -num * 1136;
								SpringPanel.Begin(_partylist.gameObject, pos, 8);
							}
						}
						_btn_goquest.isEnabled = false;
						_btn_goquest_effect.SetActive(_btn_goquest.isEnabled);
					}
					else
					{
						//------------
						// チーム有り
						//------------
						selectSlot = num;
						// Once aligned, the centred card becomes selectSlot. The go button is
						// enabled only after the header animation, for a slot with a warrior, and
						// when quest_flag allows.
						_btn_goquest.isEnabled = !anim_flag && CheckParty(num) && quest_flag;
						_btn_goquest_effect.SetActive(!anim_flag && _btn_goquest.isEnabled);
					}
				}
			}
			/// <summary>
			/// A slot is usable when any team has a warrior id other than empty or 0.
			/// </summary>
			private bool CheckParty(int selectSlot)
			{
				UserData user = UserData.userData;
				UserData.PartySlot slot = user.partySlot[selectSlot];
				bool check = false;
				foreach(UserData.PartyTeam team in slot.partyTeam)
				{
					if(team.warrior != string.Empty && team.warrior != "0") {
						check = true;
						break;
					}
				}
				return check;
			}
		}
		/// <summary>
		/// One party card. It finds the party whose party_id equals the 1-based no and shows up to
		/// three warriors; a tap on any warrior goes to party edit with a return entry for
		/// quest_id. A slot without a party shows no warriors, and the number sprite is
		/// warrior_base_num followed by no.
		/// </summary>
		public class QuestParty : MonoBehaviour
		{
			List<WarriorView> warrior_list;
			public int _no;
			public void SetParam(int no, int quest_id)
			{
				_no = no;
                UnityEngine.GameObject obj0 = Prirerex.Util.Find(this.gameObject, "bg");
				UISprite number = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "num");
				GameObject obj1 = Prirerex.Util.Find(this.gameObject, "warrior_base01");
				GameObject obj2 = Prirerex.Util.Find(this.gameObject, "warrior_base02");
				GameObject obj3 = Prirerex.Util.Find(this.gameObject, "warrior_base03");
				GeneUtil.AddCollider(this.gameObject);
				// DragCheck lets QuestInfo.Update know when a finger is down on a card.
				Prirerex.Util.AddComponentIfNotExist<DragCheck>(this.gameObject);
				//---------------
				// 戦士
				//---------------
				WarriorView view0 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(obj1, "warrior");
				WarriorView view1 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(obj2, "warrior");
				WarriorView view2 = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorView>(obj3, "warrior");
				WebAPIData.PartyList party = UserData.userData.partyList.Find(delegate(WebAPIData.PartyList p)
				{
					return p.party_id == no;
				});
				if(party != null)
				{
					GameData.WarriorParam warrior0 = GameData.GetWarriorParam(party.warrior1_serial_id);
					GameData.WarriorParam warrior1 = GameData.GetWarriorParam(party.warrior2_serial_id);
					GameData.WarriorParam warrior2 = GameData.GetWarriorParam(party.warrior3_serial_id);
					view0.SetParam(warrior0, 1, false);
					view1.SetParam(warrior1, 2, false);
					view2.SetParam(warrior2, 3, false);
					view0.gameObject.SetActive(warrior0 != null);
					view1.gameObject.SetActive(warrior1 != null);
					view2.gameObject.SetActive(warrior2 != null);
					//---------------
					// イベント
					//---------------
					GameObject bg  = Prirerex.Util.Find(view0.gameObject, "bg");
					GameObject bg2 = Prirerex.Util.Find(view1.gameObject, "bg");
					GameObject bg3 = Prirerex.Util.Find(view2.gameObject, "bg");
                    GeneUtil.AddListiner(bg).onClick  += delegate(UnityEngine.GameObject go) { OnPartyEdit(quest_id); };
                    GeneUtil.AddListiner(bg2).onClick += delegate(UnityEngine.GameObject go) { OnPartyEdit(quest_id); };
                    GeneUtil.AddListiner(bg3).onClick += delegate(UnityEngine.GameObject go) { OnPartyEdit(quest_id); };
				}
				else
				{
					view0.gameObject.SetActive(false);
					view1.gameObject.SetActive(false);
					view2.gameObject.SetActive(false);
				}
				warrior_list = new List<WarriorView>();
				warrior_list.Add(view0);
				warrior_list.Add(view1);
				warrior_list.Add(view2);
				//---------------
				// チームNO
				//---------------
				number.spriteName = string.Format("warrior_base_num{0:D}", no);
			}
			//---------------
			// 編集
			//---------------
			private void OnPartyEdit(int quest_id)
			{
				// The entry has no tab index, so select_tab_index comes back as 0.
				ReturnParam param = new ReturnParam();
				param.quest_id = quest_id;
				param.decide = true;
				param.day_night = WorldMapStage2._day_night;
				string json = JsonUtil.ToJson<ReturnParam>(param, false, true);
				GameData.param["worldmap_return"] = json;
				if(WorldMapStage2._stage.onPartySet != null) {
					WorldMapStage2._stage.onPartySet();
				}
			}
		}
		#endregion
		//#####################################################################
		// 移動・回転など
		//#####################################################################
		#region ズーム
		bool _zoom = false;
		/// <summary>
		/// _zoom, declared just above, records whether the map is zoomed on a marker. Zooming out
		/// also clears the group highlights. The move runs as the coRotate coroutine, so end is
		/// called later, not before OnZoom returns.
		/// </summary>
		void OnZoom(GameObject obj, bool zoom, Action end=null, bool immediate=false)
		{
			if(!zoom)
			{
				for(int i=0; i<group_btn.Count; i++)
				{
					UIButton btn = group_btn[i];
					Prirerex.Util.Find(btn.gameObject, "on").SetActive(false);
				}
			}
			StartCoroutine(coRotate(obj, zoom, end, immediate));
		}
		
		/// <summary>
		/// Turns pivot_z so that the target marker comes to the front and moves pivot_x to the zoom
		/// pose. The move takes about 0.48 s, because the curve spans 8 units and delta*1000/60
		/// advances about 16.7 units per second; with immediate set it happens at once. Input is
		/// blocked throughout. Afterwards _zoom, the title label and the toggle buttons are
		/// updated, and end is called.
		/// </summary>
		IEnumerator coRotate(GameObject obj, bool zoom, Action end, bool immediate = false)
		{
			ModalPanel.SetActive(true);
			Vector3 pivot  = pivot_z.transform.localEulerAngles;
			float r_from = pivot.z;
			float r_to = r_from;
			//---------------------------------------
			// 目標角度
			//---------------------------------------
			if(obj != null) {
				Vector3 pos = obj.transform.localPosition;
				// The target angle brings the marker to 90 degrees from the x axis. A marker at
				// (75,-100) has an atan2 of about -53.13 degrees, so r_to is about 143.13.
				r_to = 90 - Mathf.Atan2(pos.y , pos.x) * Mathf.Rad2Deg;
			} else {
				r_to = r_from;
			}
			//---------------------------------------
			// 最短距離を
			//---------------------------------------
			if((r_to - r_from) > 180) {
				// Keeps the turn under 180 degrees: going from 10 to 350, the difference of 340
				// becomes a target of -10.
				r_to -= 360;
			}
			if((r_to - r_from) < -180) {
				r_to += 360;
			}
			//---------------------------------------
			// するーじんぐpos
			//---------------------------------------
			Vector3 p_from  = pivot_x.transform.localPosition;
			Vector3 p_to    = zoom ? ZoomInPos : ZoomOutPos;
			//---------------------------------------
			// するーじんぐangle
			//---------------------------------------
			Vector3 a_from  = pivot_x.transform.localEulerAngles;
			Vector3 a_to    = zoom ? ZoomInAngle : ZoomOutAngle;
			//---------------------------------------
			// するーじんぐpos
			//---------------------------------------
			Vector3 c_from  = pivot_z.transform.localPosition;
			Vector3 c_to    = c_from;
			float length = obj != null ? obj.transform.localPosition.magnitude : 0;
			// The pivot_z offset matters only for far markers. When already zoomed with an offset,
			// the new offset -(length-100) is blended in during the turn and the second phase is
			// skipped. Otherwise the offset returns to 0 during the turn, and for markers further
			// than 100 a second phase after three frames shifts pivot_z to -(length-100); a marker
			// at 250 ends at y -150.
			if(_zoom && zoom && c_to.y != 0)
			{
				//---------------------------------------
				// どーなっつは覆わない感じ
				//---------------------------------------
				length = length > 100 ? length - 100 : 0;
				c_to.y = -length ;
				length = 0;
			}
			else
			{
				c_to.y = 0;
			}
			if(!immediate)
			{
				//---------------------------------------
				// べーしっく
				//---------------------------------------
				float frame = 8f;
				AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, frame, frame);
				float delta = 0f;
				for(int i=0; ; ++i)
				{
					float x = delta * 1000f / 60f;
					if(x > frame) {
						x = frame;
					}
					float value = curve.Evaluate(x);
					// A linear blend weighted by the eased value: 0 gives r_from, 8 gives r_to and
					// 4 gives the midpoint.
					float rotate = (r_from * (frame-value) + r_to * value) / frame;
					pivot.z = rotate;
					pivot_z.transform.localRotation = Quaternion.Euler(pivot);

					Vector3 pos = (p_from * (frame-value) + p_to * value) / frame;
					pivot_x.transform.localPosition = pos;
					Vector3 rotate_x = (a_from * (frame-value) + a_to * value) / frame;
					pivot_x.transform.localRotation = Quaternion.Euler(rotate_x);

					Vector3 cpos = (c_from * (frame-value) + c_to * value) / frame;
					pivot_z.transform.localPosition = cpos;

					yield return 0;
					// x is clamped to frame, so the final pose is always applied and rendered once
					// before the loop ends.
					if(x == frame) {
						break;
					}
					delta += Time.deltaTime;
				}
				yield return 0;
				//---------------------------------------
				// ずーむあうと＠追加
				//---------------------------------------
				if(zoom && length > 100)
				{
					yield return 0;
					yield return 0;
					yield return 0;

					c_from = c_to;
					length = length > 100 ? length - 100 : 0;
					c_to.y = zoom ? -length : 0;
					frame = 8f;
					curve = AnimationCurve.EaseInOut(0, 0, frame, frame);
					delta = 0f;
					for(int i=0; ; ++i)
					{
						float x = delta * 1000f / 60f;
						if(x > frame) {
							x = frame;
						}
						float value = curve.Evaluate(x);

						Vector3 cpos = (c_from * (frame-value) + c_to * value) / frame;
						pivot_z.transform.localPosition = cpos;

						yield return 0;
						if(x == frame) {
							break;
						}
						delta += Time.deltaTime;
					}
				}
			}
			else
			{
				// The immediate path applies the far-marker offset directly, so its end pose
				// matches the animated one for a first zoom.
				length = length > 100 ? length - 100 : 0;
				c_to.y = zoom ? -length : 0;
				//---------------------------------------
				// 即時セット
				//---------------------------------------
				pivot.z = r_to;
				pivot_z.transform.localRotation = Quaternion.Euler(pivot);
				pivot_x.transform.localPosition = p_to;
				pivot_x.transform.localRotation = Quaternion.Euler(a_to);
				pivot_z.transform.localPosition = c_to;
			}
			//---------------------------------------
			// 最終設定
			//---------------------------------------
			_zoom = zoom;
			if(zoom)
			{
				SetLabel(2);
				// Zoomed in, the toggle buttons are hidden (disp false); zooming out shows them
				// again. The mode is unchanged, so ChangeMap only refreshes the buttons.
				ChangeMap(_day_night, false);
			}
			else
			{
				SetLabel(1);
				ChangeMap(_day_night, true);
			}
			ModalPanel.SetActive(false);
			if(end != null) {
				end();
			}
		}
		/// <summary>
		/// The back action zooms out when zoomed in, and raises onHome otherwise.
		/// </summary>
		void OnReturn()
		{
			if(_zoom)
			{
				OnZoomOut();
			}
			else
			{
				if(onHome != null) {
					onHome();
				}
			}
		}
		/// <summary>
		/// Closes the quest panel and animates back to the overview pose.
		/// </summary>
		void OnZoomOut()
		{
			questinfo.Cancel();
			OnZoom(null, false, null, false);
		}
		void OnBackPyramid()
		{
			ShowBackButton(true);
		}
		void ShowBackButton(bool flag)
		{
		}
		/// <summary>
		/// Lights only the selector for group no. Unlike OnSelectGroup, it does not zoom.
		/// </summary>
		void SetGroupButton(int no)
		{
			for(int i=0; i<group_btn.Count; i++)
			{
				UIButton btn = group_btn[i];
				Prirerex.Util.Find(btn.gameObject, "on").SetActive(no == i+1);
			}
		}

		IEnumerator coBackPyramid(Action end = null)
		{
			ModalPanel.SetActive(true);

			//----------------------------
			// 元にもどす
			//----------------------------
			Vector3 c_from  = pivot_z.transform.localPosition;
			Vector3 c_to    = c_from;
			if(c_to.y != 0)
			{
				c_to.y = 0;
				int frame = 8;
				AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, frame, frame);
				float delta = 0f;
				for(int i=0; ; ++i)
				{
					float x = delta * 1000f / 60f;
					if(x > frame) {
						x = frame;
					}
					float value = curve.Evaluate(x);

					Vector3 cpos = (c_from * (frame-value) + c_to * value) / frame;
					pivot_z.transform.localPosition = cpos;

					yield return 0;
					if(x == frame) {
						break;
					}
					delta += Time.deltaTime;
				}
			}
			ModalPanel.SetActive(false);
			if(end != null) {
				end();
			}
		}
		#endregion
		//#####################################################################
		// 判定
		//#####################################################################
		#region 判定
		public static BoxCollider AddBoxCollider(GameObject gameobject, bool istrigger=true)
		{
			// Adds a box collider only when none exists, fitted to the NGUI widget bounds of the
			// object and its children in the object's own space. An existing collider is returned
			// unchanged, and istrigger is then ignored.
			BoxCollider col = gameobject.GetComponent<BoxCollider>();
			if(col == null)
			{
				col = Prirerex.Util.AddComponentIfNotExist<BoxCollider>(gameobject);
				col.isTrigger = istrigger;
				//-----------------------------
				// 生成判定
				//-----------------------------
				Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(gameobject.transform, gameobject.transform);
				col.center = bounds.center;
				col.size = bounds.size;
			}
			return col;
		}
		#endregion

		/// <summary>
		/// Logs in through the debug web layer, then tells Root that the scene has finished
		/// loading.
		/// </summary>
		void Start()
		{
			//------------------
			// DebugLoggin
			//------------------
			_Debug.DebugWebAPI.Login(
				delegate ()
				{
					Root.Get().InvokeSceneLoadEnd(this);
				}
			);
		}

		/// <summary>
		/// Does nothing until InitializeStage has created the pyramid. After that, the pyramid
		/// faces the camera and all billboard widgets are depth sorted. After 5 idle seconds while
		/// zoomed out, the map turns by Time.deltaTime degrees per frame, about one degree per
		/// second.
		/// </summary>
		void Update()
		{
			if(Billboard.obj == null)
			{
				return;
			}
			Billboard.obj.transform.LookAt(Billboard.target.transform.position);
			Billboard.zsort();
			//------------------
			// 放置時は自動回転
			//------------------
			float delta = Time.deltaTime;
			if(!_zoom)
			{
				idol_time += delta;
				if(idol_time > 5f)
				{
					Vector3 angle = pivot_z.transform.localEulerAngles;
					angle.z += delta;
					pivot_z.transform.localEulerAngles = angle;
				}
			}
		}

		/// <summary>
		/// Plays the first-prayer conversation only on a fresh entry; return handling sets
		/// return_param, which suppresses it.
		/// </summary>
		public void OnStart()
		{
			if(return_param == null)
			{
				//-------------
				// 教団のお告げ
				//-------------
				InitConversation();
			}
		}

		/// <summary>
		/// Stops all voices, including a first-prayer voice that is still playing, and clears
		/// cached assets through GeneAsset.Clear.
		/// </summary>
		private void OnDestroy()
		{
			SoundUtil.StopVoiceAll();
			//---------------------
			// アセットクリア
			//---------------------
			GeneAsset.Clear(GeneAsset.HolderType.BOSS_IMAGE, GeneAsset.HolderType.ALL);
		}
	}
}
