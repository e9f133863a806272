/*
 * Drives a horizontally scrolling list of pending child entries. After a web request for the
 * pregnancy list, it builds grid items: two empty items at each end, one item per entry, and dummy
 * items that fill the remaining slots up to the user's capacity. When zoomed, it snaps the scroll
 * position to slot boundaries. BirthChild checks warrior capacity and queues a childbearing
 * request plus refresh requests, then shows a start dialog and a birth dialog in turn, rebuilding
 * the list between them. A jingle plays during the demo; when it ends, onPlayWater fires and
 * looped BGM loads. The static flags _zoom, _anim_zoom and _press_check are shared with the nested
 * input components and GravidaListView2.
 */
using UnityEngine;
using _Debug;
using Prirerex;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Game
{
	public class GravidaListStage2 : MonoBehaviour
	{
		public Action onHome;
		public Action onReturn;
		public Action onSort;
		public Action onSacrifice;
		public Action onChigiri;
		public Action onPlayWater;

		private UIButton _btn_movel;
		private UIButton _btn_mover;

		private GameObject UI_Main;
		private GameObject UI_Effect;
		private GameObject _ModalPanel;
		private List<GameData.GravidaParam> _sort_list;
		private Dictionary<string, GameObject> _obj_list;
		/// <summary>
		/// Static, so the sort and filter choices outlive this object and carry over to the next
		/// instance.
		/// </summary>
		public static int _sort_dir;
		public static int _sort_type = (int)SORT_TYPE.LEVEL;
		public static int _filter_type;
		/// <summary>
		/// Set by PressCheck and DragCheck on every press and release; while true, Update will not
		/// snap the list.
		/// </summary>
		public static bool _press_check;
		public GridScrollView _gravida_list;
		/// <summary>
		/// When true, cells are 260 wide instead of 130, and the scrollbar code uses that width for
		/// its limits.
		/// </summary>
		public static bool _zoom;
		/// <summary>
		/// True only while AnimZoom runs; it blocks snapping in Update during the animation.
		/// </summary>
		public static bool _anim_zoom;
		/// <summary>
		/// Assigned in AnimZoom; Update snaps only when this exists and is disabled, meaning no
		/// spring is moving the panel.
		/// </summary>
		private SpringPanel spanel;
		private AssetHolder asset;
		private AssetHolder asset2;
		/// <summary>
		/// Zero means no jingle is tracked; set by PlayJingle and reset to 0 by
		/// JingleEndCheckCoroutine.
		/// </summary>
		private int jingleSerial;
		private FrameCoroutine frameCoroutine;
		/// <summary>
		/// Set by the birth dialog's skip. If the jingle finishes loading after a skip, it is not
		/// played.
		/// </summary>
		private bool skipFlg = false;
		//modal
		private DialogParent dialogParent;
		private WarriorList warriorList;

		/// <summary>
		/// When the scene starts without an initialized Root, initializes it with GravidaListTask2
		/// as the task type and puts the debug web API in web mode.
		/// </summary>
		void Awake()
		{
			if (!Root.isInitialized)
			{
				Root.Initialize(typeof(GravidaListTask2));
				DebugWebAPI.SetWebMode(true);
			}
		}

		/// <summary>
		/// Initialize runs only inside the completion callback, so building the list can read the
		/// filled WebAPI._PregnancyListData; the caller's end runs after that.
		/// </summary>
		public void WebLoad(Action end)
		{
			WebAPI web = new WebAPI();
			web.PregnancyList(0, 1000);
			web.RequestAllEnd(() =>
				{
					Initialize();
					if (end != null)
						end();
				});
		}

		private void Initialize()
		{
			UI_Main = Util.Find(gameObject, "UI Main");
			UIButton btn_home = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_home");
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_return");
			GameObject deco = Util.Find(UI_Main, "title/deco");
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonScale(btn_return);

			GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL, false);


			GeneUtil._EventDelegate.Set(btn_home.onClick, () =>
			{
				if (onHome != null)
					onHome();
			});

			GeneUtil._EventDelegate.Set(btn_return.onClick, () =>
			{
				if (onReturn != null)
					onReturn();
			});

			UI_Effect = Util.Find(gameObject, "UI Effect");
			_ModalPanel = Util.Find(UI_Effect, "ModalPanel");
			dialogParent = Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");
			// The zoom flags are reset before the list is built, so a rebuilt list always starts
			// unzoomed.
			_zoom = false;
			_anim_zoom = false;
			InitGravidaList();

		}

		/// <summary>
		/// Shows entries over capacity, where capacity is base slots plus purchased slots. Example:
		/// 3 entries, pregnant_max 5, pregnant_charge_add 2 gives "3/7".
		/// </summary>
		void SetGravidaNum()
		{
			//プレイヤー情報
			UILabel _num = Prirerex.Util.FindAndGetComponent<UILabel>(UI_Main, "pregnantMax");
			UIButton _expand = Util.FindAndGetComponent<UIButton>(UI_Main, "btn_expand");
			UserData userData = UserData.userData;
			int max = userData.data.pregnant_max + userData.data.pregnant_charge_add;
			int warriorCount = WebAPI._PregnancyListData.count;
			_num.text = string.Format("{0}/{1}", warriorCount, max);

			GeneUtil.SetButtonScale(_expand);
			GeneUtil.SetButtonSe(_expand, GeneSound.SE.CLICK, false);

			GeneUtil._EventDelegate.Set(_expand.onClick, () =>
				{
					PregnantExpand();
				});
		}

		/// <summary>
		/// If purchased slots have reached extend_max, shows a message and stops. Otherwise opens
		/// the item shop centred on article type 4. Buying an item of that type rebuilds the list
		/// so the new empty slots appear.
		/// </summary>
		void PregnantExpand()
		{
			UserData userData = UserData.userData;
			GameData.Setting gameSetting = GameData.GetSetting();

			if (userData.data.pregnant_charge_add >= gameSetting.CEPregnant.extend_max)
			{
				CommonMessageDialog dialog = CommonMessageDialog.create();
				string message = "授かり人の枠は最大です。\nこれ以上増やすことはできません。";
				dialog.SetType(CommonMessageDialog.TextType.CommonText, message);
				dialog.Show(dialogParent);
				return;
			}
			DmmItemListController dmmItemListController = new DmmItemListController();
			dmmItemListController.SetCenteringArticleType(4);
			dmmItemListController.onBuy += delegate(WebAPIData.MasterArticleList item)
			{
				if (item.charge_article_type == 4)
				{
					InitGravidaList();
				}
			};
			dmmItemListController.Show(dialogParent);
		}


		/// <summary>
		/// Rebuilds the whole grid and the id-to-item map from current data. Ids must be unique,
		/// since Dictionary.Add throws on a duplicate key.
		/// </summary>
		void InitGravidaList()
		{
			SetGravidaNum();

			_zoom = false;
			_anim_zoom = false;
			_sort_list = GameData.MakeGravidaParamList();
			_obj_list = new Dictionary<string, GameObject>();
			GameObject nogravida = Util.Find(UI_Main, "nogravida");
			nogravida.SetActive(_sort_list.Count == 0);

			UserData userData = UserData.userData;
			// Pads the list with dummies up to capacity. Example: 3 real entries and capacity 7
			// append dummy_0003 to dummy_0006; nothing is added when the count already meets
			// capacity.
			for (int max = userData.data.pregnant_max + userData.data.pregnant_charge_add, i = _sort_list.Count; i < max; ++i)
			{
				GameData.GravidaParam param = GameData.DummyGravidaParam();
				param.user_child_warriors_id = string.Format("dummy_{0:D04}", i);
				_sort_list.Add(param);
			}

			GameObject p = Util.Find(UI_Main, "list_gravidalist");
			GameObject sc = Util.Find(p, "gravida_list");
			GameObject grid_base = Util.Find(sc, "grid");
			// Static back-reference that lets the item views reach this stage.
			GravidaListView2._stage = this;
			GridScrollView gs = Util.AddComponentIfNotExist<GridScrollView>(sc);
			// Clearing first stops a rebuild from appending onto the old items.
			gs.Clear();

			// Empty items with a null param frame the real entries, two before and two after; the
			// scroll limits elsewhere count them as cells.
			for (int i = 0; i < 2; ++i)
			{
				GameObject item = gs.CloneSourceItem();
				GravidaListView2 g = Util.AddComponentIfNotExist<GravidaListView2>(item);
				g.SetParam(null);
				item.name = string.Format("warrior_a_{0:D04}", i);
				gs.AddItem(item);
			}
			int wi = 1;
			foreach (GameData.GravidaParam param in _sort_list)
			{
				GameObject item = gs.CloneSourceItem();
				GravidaListView2 g = Util.AddComponentIfNotExist<GravidaListView2>(item);
				g.SetParam(param);
				item.name = string.Format("warrior_w_{0:D04}", wi++);
				gs.AddItem(item);
				// Real and dummy entries are mapped by id, so Move can later find an entry's item
				// after a rebuild.
				_obj_list.Add(param.user_child_warriors_id, item);
			}
			for (int i = 0; i < 2; ++i)
			{
				GameObject item = gs.CloneSourceItem();
				GravidaListView2 g = Util.AddComponentIfNotExist<GravidaListView2>(item);
				g.SetParam(null);
				item.name = string.Format("warrior_z_{0:D04}", i);
				gs.AddItem(item);
			}
			_gravida_list = gs;
			gs.Reposition();
		}

		/// <summary>
		/// Centres an item by setting the list x to minus the item's x, sprung at strength 8.
		/// Example: item at 390 gives target -390. It does nothing if the list is already there.
		/// </summary>
		public void Move(GameObject item)
		{
			Vector3 v1 = _gravida_list.transform.localPosition;
			Vector3 v2 = item.transform.localPosition;
			if (v1.x + v2.x != 0f)
			{
				v1.x = -v2.x;
				SpringPanel.Begin(_gravida_list.gameObject, v1, 8f);
			}
		}

		public void ChangeZoom(GameObject item)
		{
		}

		/// <summary>
		/// Disables clamping and the spring, and shows the modal panel to block input during the
		/// animation. After waiting a frame, it eases cell width between 130 and 260, character
		/// scale between 1 and 2, background scale between 1 and 1.2, and title height between 0
		/// and 135, moving the list toward epos.
		/// </summary>
		IEnumerator AnimZoom(bool zoom, GameObject item)
		{
			_anim_zoom = true;
			UIScrollView scview = _gravida_list.GetComponent<UIScrollView>();
			scview.restrictWithinPanel = false;
			_ModalPanel.SetActive(true);
			GameObject list_gravidalist = Util.Find(UI_Main, "list_gravidalist");
			GameObject gravida_list = Util.Find(list_gravidalist, "gravida_list");
			UIGrid grid = Util.FindAndGetComponent<UIGrid>(gravida_list, "grid");
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_return");
			GameObject deco = Util.Find(UI_Main, "title/deco");
			UIScrollView scroll = Util.GetComponent<UIScrollView>(gravida_list);
			UIPanel panel = Util.GetComponent<UIPanel>(gravida_list);
			GameObject scrollbar = Util.Find(list_gravidalist, "scrollbar");
			GameObject bg_base = Util.Find(UI_Main, "UIMainObject/bg_base");
			GameObject title = Util.Find(UI_Main, "title/title_base");
			if (_zoom)
			{
				btn_return.gameObject.SetActive(false);
				deco.gameObject.SetActive(false);
			}
			spanel = gravida_list.GetComponent<SpringPanel>();
			if (spanel != null)
				spanel.enabled = false;
			scrollbar.SetActive(false);

			//1frame待つ
			yield return 0;

			int frame = 10;
			// Ease curve from (0,0) to (10,10), so alpha runs 0 to 10 over 10 time units.
			AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, frame, frame);
			float delta = 0f;
			Vector3 ipos = item.transform.localPosition;
			Vector3 lpos = gravida_list.transform.localPosition;
			// Zoom target is minus twice the item x, because doubling the cell width doubles the
			// item's position. Example: item at 390 gives -780.
			Vector3 epos = new Vector3(-ipos.x * 2f, 0f, 0f);
			if (!zoom)
			{
				// Unzoom target is half the current x, clamped to [-limit, -520]. Example: 12
				// children give limit 12*130-650 = 910; lpos.x -1400 halves to -700, which is
				// kept.
				float elimit = lpos.x / 2;
				if (elimit > -520)
					elimit = -520;
				int limit = grid.GetChildList().Count * 130 - 650;
				if (elimit < -limit)
					elimit = -limit;
				epos = new Vector3(elimit, 0f, 0f);
			}

			for (int i = 0; i <= frame; )
			{
				// One time unit is 60 ms (delta*1000/60), so the full 10 units take about 0.6 s.
				float t = delta * 1000f / 60f;
				if (t > frame)
					t = frame;
				float alpha = curve.Evaluate(t);
				// Progress runs forward when zooming in and reversed when zooming out; alpha
				// itself always runs 0 to 10 for the position move.
				float tpos = zoom ? alpha : frame - alpha;
				grid.cellWidth = 130 + 130 * tpos / frame;
				grid.Reposition();
				Vector3 pos = lpos + (epos - lpos) * alpha / frame;
				gravida_list.transform.localPosition = pos;
				float scale = (1 + tpos / frame);
				foreach (Transform child in grid.GetChildList())
				{
					GameObject character = Util.Find(child.gameObject, "character");
					character.transform.localScale = new Vector3(scale, scale, 0f);
				}
				float pscale = (1 + tpos / frame / 5);
				bg_base.transform.localScale = new Vector3(pscale, pscale, 0f);
				title.transform.localPosition = new Vector3(0f, 135f * tpos / frame, 0f);
				yield return 0;
				// The loop counter never advances, so the loop ends only through this break, once
				// the curve reaches its end value.
				if (alpha == frame)
					break;
				delta += Time.deltaTime;
			}
			// Moving the panel transform needs the opposite clip offset, so the visible region
			// stays aligned with the new position.
			panel.clipOffset = new Vector2(-epos.x, 0f);
			scroll.UpdateScrollbars();
			// Buttons hidden at the start for the zoomed state come back only when the result is
			// unzoomed.
			if (!_zoom)
			{
				btn_return.gameObject.SetActive(true);
				deco.gameObject.SetActive(true);
			}
			_anim_zoom = false;
			scview.restrictWithinPanel = true;
			_ModalPanel.SetActive(false);
			scrollbar.SetActive(true);
		}

		/// <summary>
		/// Runs the action one frame later.
		/// </summary>
		IEnumerator DelayAction(Action action)
		{
			yield return 0;
			action();
		}


		//起動時にloadを呼んでも読み込まれない
		private void Start()
		{
			DebugWebAPI.Login(() =>
			{
				Root.Get().InvokeSceneLoadEnd(this);
			});
		}

		/// <summary>
		/// Snaps the list while zoomed, no animation or press is active, no spring is running and
		/// momentum is near zero.
		/// </summary>
		void Update()
		{
			if (_zoom && !_anim_zoom && !ExScrollBar._pressed && _gravida_list != null)
			{
				UIScrollView scview = _gravida_list.GetComponent<UIScrollView>();
				if (spanel != null && !spanel.enabled && !_press_check)
				{
					if (Mathf.Abs(scview.currentMomentum.x) < 0.01f)
					{
						Vector3 pos = _gravida_list.transform.localPosition;
						// Checks whether x is off the 260 grid offset by -520.
						int mod = (int)Math.Abs(pos.x + 520) % 260;
						if (mod > 0 && mod < 260)
						{
							// Rounds to the nearest slot using integer truncation. Example: x -700
							// gives (-310)/260 = -1, so -780; x -600 gives (-210)/260 = 0, so
							// -520.
							pos.x = ((int)pos.x + 520 - 130) / 260 * 260 - 520;
							SpringPanel.Begin(_gravida_list.gameObject, pos, 8f);
						}
					}
				}
			}
		}

		/// <summary>
		/// Records the removed entry's index before the rebuild, then centres whatever item now
		/// sits at that index, or at the one before it if the index fell past the end.
		/// </summary>
		private void RemovePrayerList(string id)
		{
			GameData.GravidaParam find = null;
			int index = _sort_list.FindIndex(param => param.user_child_warriors_id == id);
			bool afterZoom = _zoom;
			InitGravidaList();
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_return");
			GameObject deco = Util.Find(UI_Main, "title/deco");
			// InitGravidaList has just cleared _zoom, so these are shown again.
			btn_return.gameObject.SetActive(!_zoom);
			deco.gameObject.SetActive(!_zoom);

			if (index >= _sort_list.Count)
				--index;
			if (index < _sort_list.Count)
				find = _sort_list[index];

			if (find != null)
			{
				GameObject item = _obj_list[find.user_child_warriors_id];
				Move(item);
			}
		}

		/// <summary>
		/// If the warrior count has reached capacity, shows the limit dialog; its OK moves to
		/// WarriorListTask3 with this task saved as the return target. Otherwise queues the
		/// childbearing request with force, then the refresh requests, and starts the demo once all
		/// have finished.
		/// </summary>
		public void BirthChild(GameData.GravidaParam param, int force = 0)
		{
			UserData userData = UserData.userData;
			int warrior_max = userData.data.user_warrior_max + userData.data.user_warrior_charge_add;
			if (userData.warriorList.Count >= warrior_max)
			{
				DialogParent modal = Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");
				CommonMessageDialog error = CommonMessageDialog.create();
				error.WarriorMax();
				error.Show(modal);
				error.onOK = () =>
				{
					TaskRootNode rootNode = Root.Get().taskRootNode;
					WarriorListTask3 wlt3 = rootNode.GetChild<WarriorListTask3>(true);
					GameData.SetReturnTask(wlt3, rootNode.currentTask);
					rootNode.GetChild<FadeTask>(true).SetCurrentTo(wlt3, null);
				};
				return;
			}
			WebAPI web = new WebAPI();
			web.ExecuteChildbearing(param.user_child_warriors_id, force);
			web.PregnancyList(0, 1000);
			web.UserInfo();
			web.WarriorList(1, 0, 1000);
			web.PrayerList(0, 0, 1000);
			web.RequestAllEnd(() =>
				{
					//ユーザ情報
					UserData.userData.SetUserData(WebAPI._UserInfoData);
					//戦士一覧
					UserData.userData.warriorList = WebAPI._WarriorListData.warrior_list;
					//祈り一覧
					UserData.userData.prayerList = WebAPI._PrayerListData.prayer_list;
					//変換
					GameData.MakeWarriorParamList();
					// GetWarriorParam in BirthDemo depends on these lists having been rebuilt from
					// the refreshed data.
					GameData.MakePrayerParamList();
					BirthDemo(param);
				});
		}

		/// <summary>
		/// Reads the birth result from the static response that BirthChild's request filled. The
		/// start dialog and the jingle begin together. Closing the start dialog rebuilds the list
		/// without the entry and then opens the birth dialog.
		/// </summary>
		private void BirthDemo(GameData.GravidaParam param)
		{
			WebAPIResponse.ExecuteChildbearingData result = WebAPI._ExecuteChildbearingData;

			GameData.WarriorParam warrior = GameData.GetWarriorParam(result.user_warriors_id);
			Util.Find(gameObject, "BGscreen").SetActive(true);
			DialogParent modal = Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");
			WarriorBornStartDialog start = WarriorBornStartDialog.create();
			start.SetData(result);
			start.onReturn = () =>
			{
				RemovePrayerList(param.user_child_warriors_id);
				SetGravidaNum();
				WarriorBornDialog ev = WarriorBornDialog.create();
				ev.SetBirthData(result, gameObject, warrior);
				ev.onReturn = () =>
				{
					Util.Find(gameObject, "BGscreen").SetActive(false);
					// In the tutorial only the event is raised, and sound and navigation are left
					// alone.
					if (TutorialManager.IsTutorial())
					{
						TutorialManager.OnEvent("WarriorBornDialogShowEndOk");
					}
					else
					{
						SoundUtil.StopVoiceAll();
						if (jingleSerial != 0)
						{
							SoundUtil.Stop(jingleSerial);
						}
						//妊娠数をチェック
						UserData userData = UserData.userData;
						int max = userData.data.user_warrior_max + userData.data.user_warrior_charge_add;
						int warriorCount = WebAPI._PregnancyListData.count;
						// Leaves the screen through onReturn when no pregnancies remain.
						if (warriorCount == 0)
						{
							if (onReturn != null)
							{
								onReturn();
							}
						}
					}
				};
				ev.onDetail = () =>
				{
					SoundUtil.StopVoiceAll();
					if (jingleSerial != 0)
					{
						SoundUtil.Stop(jingleSerial);
					}
				};
				ev.onSkip = () => 
				{
					SoundUtil.StopVoiceAll();
					// Marks the skip so a jingle whose load finishes later is not started.
					skipFlg = true;
					if (jingleSerial != 0)
					{
						SoundUtil.Stop(jingleSerial);
					}
				};
				ev.Show(modal);
			};
			start.Show(modal);
			PlayJingle();

		}


		void SceneChangeBeforeFlow()
		{
			
		}

		/// <summary>
		/// Releases the prayer image and voice caches and both asset holders this stage created.
		/// </summary>
		void OnDestroy()
		{
			GeneAsset.Clear(GeneAsset.HolderType.PRAYER_IMAGE, GeneAsset.HolderType.ALL);
			SoundUtil.StopVoiceAll();
			GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
			if (asset != null)
				asset.Clear();
			if (asset2 != null)
				asset2.Clear();
		}
		/// <summary>
		/// Loads the BGM_15 folder and plays the jingle unless it was skipped. The end check starts
		/// either way, using the serial as it stands, which is still 0 after a skip.
		/// </summary>
		void PlayJingle()
		{
			string path = "/Archive/Sound/BGM/BGM_15/";
			string file = "BGM_15_jingle";

			asset2 = AssetResource.MakeAssetHolder();
			asset2.AddLoadAsset(path);
			asset2.StartLoadAsset(() =>
				{
					AudioClip clip = asset2.GetAudioClip(path + file);
					if (clip)
					{
						if (!skipFlg)
						{
							jingleSerial = SoundUtil.PlayBGM(clip);
						}
						//再生待ち
						frameCoroutine = new FrameCoroutine();
						frameCoroutine.Clear();
						frameCoroutine.Start(JingleEndCheckCoroutine(jingleSerial));
					}
				});
		}

		/// <summary>
		/// Polls every frame until the serial stops playing. It then clears the serial and stops
		/// all SE, which includes the task's ambient loop started as an SE. onPlayWater lets the
		/// task restart that loop, and the normal BGM loads after.
		/// </summary>
		IEnumerator JingleEndCheckCoroutine(int serial)
		{
			bool a = SoundUtil.IsPlaying(serial);
			while (SoundUtil.IsPlaying(serial))
			{
				yield return 0;			
			}
			jingleSerial = 0;
			SoundUtil.StopSEAll();
			if (onPlayWater != null)
			{
				onPlayWater();
			}
			LoadBGM();
			if (frameCoroutine != null)
			{
				frameCoroutine.Clear();
			}
		}

		/// <summary>
		/// Starts the intro-then-loop BGM only when both clips loaded and that pair is not already
		/// playing, so an ongoing loop is not restarted.
		/// </summary>
		void LoadBGM()
		{
			string path = "/Archive/Sound/BGM/BGM_03/";
			string intro = "BGM_03_intro";
			string name = "BGM_03";

			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(() =>
				{
					AudioClip introclip = asset.GetAudioClip(path + intro);
					AudioClip clip = asset.GetAudioClip(path + name);
					if (introclip && clip && !SoundUtil.IsPlayingSeparatedAudioClipBGM(introclip, clip))
					{
						SoundUtil.NextSeparatedBGM(introclip, clip);
					}
				});
		}

		public class WarriorList
		{
			public int list_type = 1;
			public bool load = true;
			public string warrior_id = string.Empty;
		}

		/// <summary>
		/// Mirrors press state into the static _press_check; _check stays true only for a press
		/// that had no drag after it.
		/// </summary>
		public class PressCheck : MonoBehaviour
		{
			public bool _check;
			public string image = string.Empty;
			public int type = 1;

			void OnPress(bool pressed)
			{
				_press_check = pressed;
				if (pressed)
				{
					_check = true;
				}
			}

			void OnDrag(Vector2 delta)
			{
				_check = false;
			}
		}

		/// <summary>
		/// Fires onPress on release only when no drag happened since the press. The release check
		/// runs before the reset on a new press.
		/// </summary>
		public class DragCheck : MonoBehaviour
		{
			public bool _drag;
			public Action onPress;

			void OnPress(bool pressed)
			{
				if (!pressed && !_drag && onPress != null)
					onPress();
				if (pressed)
					_drag = false;
				_press_check = pressed;
			}

			void OnDrag(Vector2 delta)
			{
				_drag = true;
			}
		}

		/// <summary>
		/// Scrollbar handle that forwards presses to the scroll view and publishes _pressed so
		/// snapping waits. Dragging while the bar is at either end overscrolls the view instead.
		/// </summary>
		class ExScrollBar : MonoBehaviour
		{
			public UIScrollView scrollView;
			public GridScrollView _list;
			int dir;
			public static bool _pressed;
			float total = 0f;
			void OnPress(bool pressed)
			{
				if (scrollView && base.enabled && NGUITools.GetActive(base.gameObject))
				{
					scrollView.Press(pressed);
				}
				_pressed = pressed;
				if (!pressed)
					total = 0f;
			}

			void OnDrag(Vector2 delta)
			{
				float dpos = scrollView.horizontalScrollBar.value;
				if (dpos <= 0f || dpos >= 1f)
				{
					// dir is -1 at the start end and 1 at the far end; switching ends resets the
					// accumulated overscroll.
					int ndir = dpos <= 0f ? -1 : (dpos >= 1f ? 1 : 0);
					if (dir != ndir)
						total = 0f;
					dir = ndir;
					Vector3 preScroll = UICamera.currentCamera.ScreenToWorldPoint(Vector3.zero);
					Vector3 nowScroll = UICamera.currentCamera.ScreenToWorldPoint(new Vector3(delta.x, delta.y));
					Vector3 plus = preScroll - nowScroll;
					float x = plus.x;
					float abs = Mathf.Abs(total) > 1f ? -dir : total;
					// Caps accumulated overscroll at 1 world unit. Example: dir -1, total 0.6, x
					// 0.7 gives 1.3 >= 1, so x becomes 0.4.
					if ((total + x) * -dir >= 1f)
					{
						x = Mathf.Abs(total) >= 1f ? 0f : (1f - total * -dir) * -dir;
					}
					scrollView.MoveAbsolute(new Vector3(x, 0f, 0f));
					Vector3 pos = scrollView.transform.localPosition;
					int width = _zoom ? 260 : 130;
					// Example: 13 children unzoomed give 13*130-650 = 1040.
					int limit = _list.uiGrid.GetChildList().Count * width - 650;	//130*5
					if (pos.x > -260)
					{
						pos.x = -260;
						scrollView.transform.localPosition = pos;
						UIPanel panel = _list.GetComponent<UIPanel>();
						panel.clipOffset = new Vector2(-pos.x, 0);
					}
					else if (pos.x < -limit - 260)
					{
						pos.x = -limit - 260;
						scrollView.transform.localPosition = pos;
						UIPanel panel = _list.GetComponent<UIPanel>();
						panel.clipOffset = new Vector2(-pos.x, 0);
					}
					UIScrollBar sb = scrollView.horizontalScrollBar.GetComponent<UIScrollBar>();
					Vector3 spos = sb.foregroundWidget.transform.localPosition;
					// Shifts the bar's foreground by 50 units per 260 of overscroll. Example:
					// pos.x -390 gives -(130)*50/260 = -25.
					if (pos.x > -520)
					{
						spos.x = -(pos.x - (-520)) * 50f / 260f;
					}
					else if (pos.x < -limit)
					{
						spos.x = -(pos.x - (-limit)) * 50f / 260f;
					}
					else
						spos.x = 0f;
					sb.foregroundWidget.transform.localPosition = spos;
					total += plus.x;
				}
				else
					total = 0f;
			}

			/// <summary>
			/// Recomputes the foreground offset every frame, so positions set by springs or
			/// snapping are reflected too.
			/// </summary>
			void Update()
			{
				Vector3 pos = scrollView.transform.localPosition;
				int width = _zoom ? 260 : 130;
				int limit = _list.uiGrid.GetChildList().Count * width - 650;
				UIScrollBar sb = scrollView.horizontalScrollBar.GetComponent<UIScrollBar>();
				Vector3 spos = sb.foregroundWidget.transform.localPosition;
				float abs = Mathf.Abs(total) > 1f ? -dir : total;
				if (pos.x > -520)
				{
					spos.x = -(pos.x - (-520)) * 50f / 260f;
				}
				else if (pos.x < -limit)
				{
					spos.x = -(pos.x - (-limit)) * 50f / 260f;
				}
				else
					spos.x = 0f;
				sb.foregroundWidget.transform.localPosition = spos;
			}
		}

		/// <summary>
		/// LEVEL (0) is the default for _sort_type; the rest follow as 1 to 4.
		/// </summary>
		private enum SORT_TYPE
		{
			LEVEL = 0, GET, HP, ATK, DEF
		};
	}
}
