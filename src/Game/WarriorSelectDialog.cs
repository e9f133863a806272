/*
 * Builds and runs a modal warrior-picking dialog. create() instantiates the prefab, and Show()
 * hides the list panel and calls WebLoad. WebLoad can fetch the warrior list before Initialize
 * wires the title buttons, builds one grid item per warrior and sets up sort and filter. Tapping a
 * selectable warrior's image fires onSelect and closes the dialog, while ChangeZoom and AnimZoom
 * animate cell width, image scale and list position. Sort, filter and zoom state sit in static
 * fields read by the nested helper components. _obj_list maps user warrior IDs to grid items and
 * must be rebuilt by InitWarriorList before sort, filter, detail or HP callbacks index into it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game {
	
	/// <summary>
	/// Unity adds a Dialog next to this component; Show fetches it with AddComponentIfNotExist and
	/// keeps it in _dialog, which OnClose and Close rely on.
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class WarriorSelectDialog : MonoBehaviour {

		/// <summary>
		/// Zoomed-out and zoomed-in image scale and grid cell width; the zoomed-in width is the
		/// zoomed-out width times zoomin_scale (228 × 1.5 = 342).
		/// </summary>
		private const float zoomout_scale = 1.0f;
		private const float zoomin_scale = 1.5f;
		private const float zoomout_width = 228.0f;
		private const float zoomin_width = 342.0f;

		public System.Action onHome;
		public System.Action onReturn;
		public System.Action onSacrifice;
		public System.Action onChigiri;
		public System.Action onPartySet;
		/// <summary>
		/// Receives the tapped warrior's parameters; the tap handler nulls it right after calling,
		/// so one assignment fires at most once.
		/// </summary>
		public System.Action<GameData.WarriorParam> onSelect;
		private GameObject _ModalPanel;
		private Prirerex.DialogParent dialogParent;
		/// <summary>
		/// Built by GameData.MakeWarriorParamList and handed to sortFilter as w_sort_list;
		/// OnWarriorSort renames grid items in this list's current order.
		/// </summary>
		private List<GameData.WarriorParam> _sort_list;
		private Dictionary<string, GameObject> _obj_list;  // itemと紐付いたUser Warrior ID
		/// <summary>
		/// Options parsed in Awake from the JSON in GameData.param["warrior_list"], or defaults
		/// when that key is absent.
		/// </summary>
		private WarriorList warriorList;

		/// <summary>
		/// load decides whether WebLoad calls the server; a non-empty warrior_id makes Initialize
		/// open zoomed in on that warrior with no animation.
		/// </summary>
		public class WarriorList {
			public int list_type = 1;
			public bool load = true;
			public string warrior_id = string.Empty;
		};

		/// <summary>
		/// Sort and filter state shared through static fields; _sort_type indexes a six-entry table
		/// in OnWarriorSort, so it must stay within 0–5.
		/// </summary>
		public static int _sort_type = 0;
		public static int _sort_dir;
		public static int _filter_type;
		private SortFilter sortFilter;
		public static bool _press_check = false;
		private Prirerex.GridScrollView _warrior_list;
		/// <summary>
		/// Read every frame by ExScrollBar and CharacterMenu; ChangeZoom flips it before AnimZoom
		/// starts, and InitWarriorList resets it to false.
		/// </summary>
		public static bool _zoom;
		/// <summary>
		/// Cycles 0→1→2→0 on each tap of a parameter panel; DispParameter receives it plus one.
		/// </summary>
		private int _disp_param;
		public static bool _anim_zoom;
		public GameObject _zoom_item;
		private SpringPanel spanel;
		private static bool menu_enable;

		/// <summary>
		/// Tells a tap from a drag: pressing clears _drag, any drag sets it, and a release fires
		/// onPress only if no drag happened since the press.
		/// </summary>
		public class DragCheck : MonoBehaviour {
			public bool _drag;
			public System.Action onPress;

			void OnPress (bool pressed)
			{
				if (!pressed && !_drag && onPress != null) {
					onPress ();
				}
				if (pressed) {
					_drag = false;
				}
				// Mirrors the latest press state into the static _press_check on both press and
				// release.
				_press_check = pressed;
			}
			
			void OnDrag (Vector2 delta)
			{
				_drag = true;
			}
		}

		/// <summary>
		/// Scrollbar helper that lets the list be pulled past either end by a limited amount,
		/// clamps the list position and shifts the scrollbar foreground to show the overscroll.
		/// </summary>
		private class ExScrollBar : MonoBehaviour {
			public UIScrollView scrollView;
			public Prirerex.GridScrollView warrior_list;
			int dir = 0;
			public static bool _pressed = false;
			float total = 0;

			void OnPress (bool pressed)
			{
				if (scrollView != null && this.enabled && NGUITools.GetActive(gameObject)) {
					scrollView.Press(pressed);
				}
				_pressed = pressed;
				if (!pressed) {
					total = 0;
				}
			}

			void OnDrag (Vector2 delta)
			{
				float x = scrollView.horizontalScrollBar.value;
				// While the scrollbar is strictly between its ends, the accumulated overscroll
				// resets and the drag is left to the scroll view.
				if (x > 0 && x < 1) {
					total = 0;
					return;
				}
				// dir is -1 at the left end (value ≤ 0) and 1 at the right end (value ≥ 1).
				int d = x <= 0 ? -1 : (x >= 1) ? 1 : 0;
				if (dir != d) {
					total = 0;
				}
				dir = d;
				// Projects the screen origin and the drag delta through the UI camera to turn
				// pixels into world units; point1 − point2 flips the sign of the drag.
				Vector3 point1 = UICamera.currentCamera.ScreenToWorldPoint (Vector3.zero);
				Vector3 point2 = UICamera.currentCamera.ScreenToWorldPoint (new Vector3 (delta.x, delta.y));
				Vector3 dif = point1 - point2;
				float deltaX = dif.x;
				float total_sign = Mathf.Abs (total) > 1 ? -dir : total;
				// Trims the move so the accumulated pull stops at 1 world unit: with dir −1, total
				// 0.6 and deltaX 0.7 the sum 1.3 reaches 1, so deltaX becomes 1 − 0.6 = 0.4; once
				// |total| ≥ 1 it becomes 0.
				if ((total + deltaX) * -dir >= 1) {
					deltaX = Mathf.Abs (total) >= 1 ? 0 : (1.0f - total * -dir) * -dir;
				}
				scrollView.MoveAbsolute (new Vector3 (deltaX, 0, 0));
				Vector3 pos = scrollView.transform.localPosition;
				float width = _zoom ? zoomin_width : zoomout_width;
				// Scroll extent from item count and cell width; for 10 zoomed-out items limit is
				// 10 × 228 − 650 = 1630, so x is clamped to [−1890, −260].
				float limit = warrior_list.uiGrid.GetChildList().Count * width - 650;
				if (pos.x > -260) {
					pos.x = -260;
					scrollView.transform.localPosition = pos;
					UIPanel panel = warrior_list.GetComponent<UIPanel>();
					// The clip offset must follow the clamped position, or the panel would clip at
					// the old position.
					panel.clipOffset = new Vector2(-pos.x, 0);
				} else if (pos.x < -limit - 260) {
					pos.x = -limit - 260;
					scrollView.transform.localPosition = pos;
					UIPanel panel = warrior_list.GetComponent<UIPanel>();
					panel.clipOffset = new Vector2(-pos.x, 0);
				}
				UIScrollBar scbar = scrollView.horizontalScrollBar.GetComponent<UIScrollBar>();
				Vector3 fpos = scbar.foregroundWidget.transform.localPosition;
				// Shifts the foreground 50 units for every 260 beyond −520 or −limit; at x = −390
				// it moves by −(−390 + 520) × 50 / 260 = −25.
				if (pos.x > -520) {
					fpos.x = -(pos.x - -520) * 50.0f / 260.0f;
				} else if (pos.x < -limit) {
					fpos.x = -(pos.x - -limit) * 50.0f / 260.0f;
				} else {
					fpos.x = 0;
				}
				scbar.foregroundWidget.transform.localPosition = fpos;
				// Accumulates the untrimmed world delta, not the trimmed deltaX.
				total += point1.x - point2.x;
			}

			/// <summary>
			/// Recomputes the foreground offset each frame from the current position, so it also
			/// tracks movement that does not come through OnDrag.
			/// </summary>
			void Update ()
			{
				Vector3 spos = scrollView.transform.localPosition;
				float width = _zoom ? zoomin_width : zoomout_width;
				float limit = warrior_list.uiGrid.GetChildList().Count * width - 650;
				UIScrollBar scbar = scrollView.horizontalScrollBar.GetComponent<UIScrollBar>();
				Vector3 fpos = scbar.foregroundWidget.transform.localPosition;
				float total_sign = Mathf.Abs (total) > 1 ? -dir : total;
				if (spos.x > -520) {
					fpos.x = -(spos.x - -520) * 50.0f / 260.0f;
				} else if (spos.x < -limit) {
					fpos.x = -(spos.x - -limit) * 50.0f / 260.0f;
				} else {
					fpos.x = 0;
				}
				scbar.foregroundWidget.transform.localPosition = fpos;
			}
		};

		/// <summary>
		/// Passes presses on to the item's UIDragScrollView and, on drag, points the current
		/// touch's dragged and pressed targets at the item so the list scrolls instead of the
		/// button.
		/// </summary>
		private class MenuButtonDrag : MonoBehaviour {
			public static bool _drag = false;
			public static bool _press = false;
			public GameObject item;

			void OnPress (bool pressed)
			{
				if (pressed) {
					_drag = false;
				}
				_press = pressed;
				UIDragScrollView dragScrollView = item.GetComponent<UIDragScrollView>();
				dragScrollView.SendMessage("OnPress", pressed);
			}

			void OnDrag (Vector2 delta)
			{
				_drag = true;
				UICamera.currentTouch.dragged = item;
				UICamera.currentTouch.pressed = item;
			}
		};

		/// <summary>
		/// Shows the menu only when zoomed in, not animating, menu_enable is set and the item's
		/// combined x is within ±20 of the grid origin, which also draws the image above its
		/// outline.
		/// </summary>
		private class CharacterMenu : MonoBehaviour {
			public GameObject grid;
			public GameObject menu;
			public UITexture _image;
			public UITexture _outline;
			private bool hide;

			void Update ()
			{
				Vector3 gpos = grid.transform.localPosition;
				Vector3 mpos = transform.localPosition;
				// Grid position plus item position gives the item's x inside the list; when zoomed
				// in, this is near 0 for the item AnimZoom centered.
				float x = gpos.x + mpos.x;

				if (_zoom && !_anim_zoom
				    && x > -20 && x < 20
					&& menu_enable) {
					menu.SetActive(true);
					if (hide) {
						hide = false;
						foreach (UISprite sprite in menu.GetComponentsInChildren<UISprite>()) {
							sprite.alpha = 1;
						}
					}
					_image.depth = 2;
					_outline.depth = 1;
				} else {
					_image.depth = 0;
					_outline.depth = 0;
					_image.depth = 1;
					_outline.depth = 0;
					menu.SetActive(false);
				}
			}
		};

		void Awake ()
		{
			// The second ToObject argument is passed through unchanged; a missing key leaves load
			// true and warrior_id empty.
			if (GameData.param.ContainsKey("warrior_list")) {
				string json = GameData.param["warrior_list"];
				warriorList = Prirerex.JsonUtil.ToObject<WarriorList>(json, true);
			} else {
				warriorList = new WarriorList();
			}
		}

		public void WebLoad(Action end)
		{
			// With load set, the list is requested and UserData.warriorList is replaced before
			// Initialize runs; otherwise the cached list is used right away.
			if (warriorList.load) {
				WebAPI api = new WebAPI ();
				api.WarriorList (1, 0, 1000);
				api.RequestAllEnd (()=>{
					UserData userData = UserData.userData;
					userData.warriorList = WebAPI._WarriorListData.warrior_list;
					
					Initialize();
					// end may be null; Show passes a callback that makes the list panel visible
					// again.
					if (end != null)
						end();
				});
			} else {
				Initialize();
				if (end != null)
					end();
			}
		}

		/// <summary>
		/// Wires the title buttons, then builds the list before sort and filter, because
		/// InitFilterSort passes on _sort_list and needs _warrior_list set.
		/// </summary>
		private void Initialize ()
		{
			GameObject offensive = gameObject;
			UIButton btn_home = Prirerex.Util.FindAndGetComponent<UIButton>(offensive, "title/btn_home", true);
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(offensive, "title/btn_return", true);
			GameObject deco = Prirerex.Util.Find(offensive, "title/deco", true);
			
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonScale(btn_return);
			
			GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);
			
			GeneUtil._EventDelegate.Set(btn_home.onClick, () => {
				if (onHome != null)
					onHome();
			});
			
			// The return button closes the dialog directly instead of going through OnReturn.
			GeneUtil._EventDelegate.Set(btn_return.onClick, () => {
				OnClose();
			});
			btn_return.gameObject.SetActive(true);
			deco.SetActive(true);

			_ModalPanel = Prirerex.Util.Find(gameObject, "ModalPanel", true);

			InitWarriorList();
			InitFilterSort();

			// warrior_id must be a key of _obj_list, or the Dictionary indexer throws
			// KeyNotFoundException; _zoom is false here, so ChangeZoom turns it on and snaps.
			if (warriorList.warrior_id != string.Empty) {
				GameObject obj = _obj_list[warriorList.warrior_id];
				ChangeZoom(obj, true);
			}
		}

		private void OnReturn ()
		{
			// When zoomed in, toggling on _zoom_item zooms back out; otherwise each call adds
			// another "@" prefix to return_menu before onHome.
			if (_zoom) {
				ChangeZoom(_zoom_item);
			} else {
				if (GameData.param.ContainsKey("return_menu")) {
					GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
				}
				if (onHome != null)
					onHome();
			}
		}

		private void InitFilterSort ()
		{
			UIButton btn_sort = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_sort", true);
			
			GeneUtil.SetButtonScale(btn_sort);
			GeneUtil.SetButtonSe(btn_sort, GeneSound.SE.CLICK);
			
			// The SortFilter is created once and reused when InitWarriorList and InitFilterSort
			// run again after a sacrifice.
			if (sortFilter == null) {
				sortFilter = SortFilter.create();
			}
			
			sortFilter.w_sort_list = _sort_list;
			sortFilter.Init();
			
			// 絞込
			sortFilter.InitFilter(false);
			
			// 並び替え
			sortFilter.InitSort(false);
			
			sortFilter.onWarriorFilter = OnWarriorFilter;
			sortFilter.onWarriorSort = OnWarriorSort;
			
			// Each confirmation copies the current filter into the static _filter_type.
			sortFilter.onDecide = (state) => {
				_filter_type = sortFilter.GetFilter ();
			};
			
			// 絞込と並び替えのダイアログを表示
			GeneUtil._EventDelegate.Set(btn_sort.onClick, () => {
				
				sortFilter.OpenWarriorSort();
				sortFilter.Show(null);
				
			});
			
			// Resets the shared state: all filter bits set, direction −1, sort type 1.
			_filter_type = -1;
			_sort_dir = -1;
			_sort_type = 1;
			
			if (_warrior_list != null) {
				// XORing −1 with 256, 512, 1024 and 2048 clears bits 8–11, leaving −3841, with
				// every other filter bit on.
				_filter_type ^= 256;
				_filter_type ^= 512;
				_filter_type ^= 1024;
				_filter_type ^= 2048;
				
				// With _sort_dir −1 the first argument is true.
				sortFilter.SetSort(!(_sort_dir == 1), _sort_type);

				sortFilter.OnWarriorFilter(_filter_type);
			}
		}

		private void OnWarriorSort () {
			// A negative sort value means direction 2 and its magnitude is the type: −3 gives
			// _sort_dir 2, _sort_type 3.
			int sort = sortFilter.GetSort ();
			int dir = sort < 0 ? 2 : 1;
			sort = sort < 0 ? -sort : sort;
			_sort_type = sort;
			_sort_dir = dir;
			int i = 1;
			foreach (GameData.WarriorParam warrior in _sort_list) {
				// Renames items warrior_w_0001 onward in _sort_list order; the zero padding keeps
				// alphabetical grid order equal to numeric order up to 9999 items.
				_obj_list[warrior.param.user_warriors_id].name = string.Format("warrior_w_{0:D04}", i);
				InitParameter(_obj_list[warrior.param.user_warriors_id], warrior, _sort_type);
				i++;
			}
			_warrior_list.uiGrid.sorting = UIGrid.Sorting.Alphabetic;
			_warrior_list.uiGrid.Reposition();
			
			// Maps sort type to a parameter page: type 3 shows page 3, types 1–2 page 1, types 4–5
			// page 2, type 0 hides all pages.
			int[] data = { 0, 1, 1, 3, 2, 2 };

			DispParameter(data[_sort_type]);
		}
		
		private void OnWarriorFilter (GameData.WarriorParam warrior, bool on)
		{
			// Clamps warrior_type to at least 1, so type 0 uses the warrior01 textures.
			int type = Math.Max(warrior.master.warrior_type, 1);
			GameObject obj = _obj_list[warrior.param.user_warriors_id];
			UITexture image = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "image_s/warrior0" + type, true);
			UITexture olimage = Prirerex.Util.FindAndGetComponent<UITexture>(image.gameObject, "warrior0" + type + "_outline", true);
			GameObject param = Prirerex.Util.Find(obj, "parameter", true);

			// White marks warriors that pass the filter and gray those that fail, applied to
			// image, outline and every sprite and label under "parameter".
			Color color = (on ? Color.white : Color.gray);
			image.color = color;
			olimage.color = color;
			// The GameObject argument converts to bool through UnityEngine.Object's implicit
			// operator, so inactive children are included while param exists.
			foreach (UISprite item in param.GetComponentsInChildren<UISprite>(param)) {
				item.color = color;
			}
			foreach (UILabel item in param.GetComponentsInChildren<UILabel>(param)) {
				item.color = color;
			}
			// Entries with master_warrior_id 0 hide both textures and show the blank placeholder
			// instead.
			if (warrior.param.master_warrior_id == 0) {
				image.gameObject.SetActive(false);
				olimage.gameObject.SetActive(false);

				GameObject blank2 = Prirerex.Util.Find(obj, "warrior_blank2", true);
				blank2.SetActive(true);
			}
		}
		
		public void WarriorDetail (GameData.WarriorParam param)
		{
			WarriorDetailSet wd = WarriorDetailSet.create();
			wd.SetParam(param);
			
			wd.Show(dialogParent);
			// An update redraws only this warrior's item; a sacrifice changes the warrior set, so
			// the whole list and the sort and filter state are rebuilt.
			wd.onUpdate = () => {
				GameObject obj = _obj_list[param.param.user_warriors_id];
				InitWarriorItem(obj, param);
			};
			wd.onSacrifice = () => {
				InitWarriorList();
				InitFilterSort();
			};
		}

		private void InitWarriorList()
		{
			// Rebuilding leaves zoom off, so any earlier zoom layout must not survive the new
			// items.
			_zoom = false;
			_anim_zoom = false;

			_sort_list = GameData.MakeWarriorParamList();
			_obj_list = new Dictionary<string, GameObject>();

			GameObject offensive = gameObject;
			GameObject list = Prirerex.Util.Find(offensive, "list", true);
			GameObject wl = Prirerex.Util.Find(list, "warrior_list", true);
			GameObject grid = Prirerex.Util.Find(wl, "grid", true);
			Prirerex.GridScrollView warrior_list = Prirerex.Util.AddComponentIfNotExist<Prirerex.GridScrollView>(wl);
			// Clears the grid and fills it with one clone per warrior; Dictionary.Add throws
			// ArgumentException if two entries share a user_warriors_id.
			warrior_list.Clear();
			int i = 1;
			
			foreach (GameData.WarriorParam data in _sort_list) {
				GameObject item = warrior_list.CloneSourceItem();
				InitWarriorItem(item, data);
				item.name = string.Format("warrior_w_{0:D04}", i++);
				warrior_list.AddItem(item);
				_obj_list.Add(data.param.user_warriors_id, item);
			}
			_warrior_list = warrior_list;

			warrior_list.Reposition();
		}
		
		private void InitWarriorItem(GameObject item, GameData.WarriorParam data)
		{
			GameObject obj = Prirerex.Util.Find(item, "char", true);
			GameObject image_s = Prirerex.Util.Find(obj, "image_s", true);
			if (data != null) {
				int warrior_type = data.master.warrior_type;
				UITexture image = null, olimage = null;
				// Activates only the child matching warrior_type among warrior01–warrior07; a type
				// outside 1–7 hides all of them and leaves image null, so no asset is loaded.
				for (int i=1; i<=7; i++) {
					bool check = (i == warrior_type);
					Prirerex.Util.Find(image_s, "warrior0" + i, true).SetActive(check);
					if (check) {
						image = Prirerex.Util.FindAndGetComponent<UITexture>(image_s, "warrior0" + i, true);
						olimage = Prirerex.Util.FindAndGetComponent<UITexture>(image.gameObject, image.name + "_outline", true);
					}
				}
				image_s.SetActive(true);
				
				// Textures load only for warriors with a master ID; ID 0 keeps the prefab art.
				if (image != null && data.param.master_warrior_id > 0) {
					GeneAsset.GetWarriorImage(image, data);
					GeneAsset.GetWarriorOutline(olimage, data);
				}

				GameObject param = Prirerex.Util.Find(obj, "param", true);
				InitParameter(param, data);
				DragCheck drag = Prirerex.Util.AddComponentIfNotExist<DragCheck>(param);
				// Tapping any parameter panel moves every item to the next page through
				// DispParameter, pages 1–3 in turn.
				drag.onPress = () => {
					_disp_param = (_disp_param + 1) % 3;
					DispParameter(_disp_param + 1);
				};

				GameObject offensive = gameObject;
				GameObject list = Prirerex.Util.Find(offensive, "list", true);
				GameObject wl = Prirerex.Util.Find(list, "warrior_list", true);

				// Only warriors with attribute 0 become tappable buttons that select and close.
				if (data.param.warrior_attribute == 0) {
					UIButton button = Prirerex.Util.AddComponentIfNotExist<UIButton>(image_s);

					GeneUtil.SetButtonScale(button);
					GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK);

					UIButtonScale scale = Prirerex.Util.AddComponentIfNotExist<UIButtonScale>(image_s);
					scale.enabled = true;
					DragCheck img_drag = Prirerex.Util.AddComponentIfNotExist<DragCheck>(image_s);
					// DragCheck fires only on a release without a drag, so scrolling the list does
					// not pick a warrior.
					img_drag.onPress = () => {
						if (onSelect != null)
							onSelect(data);
						onSelect = null;
						OnClose();
					};
				}
			} else {
				// An item named warrior_x_0000 becomes the unlock slot; any other item without
				// data keeps a cell but hides its content.
				if (item.name == "warrior_x_0000") {
					
					for (int i=1; i<=7; i++) {
						Prirerex.Util.Find(image_s, "warrior0" + i, true).SetActive(false);
					}
					Prirerex.Util.Find(obj, "param", true).SetActive(false);
					GameObject blank2 = Prirerex.Util.Find(image_s, "warrior_blank2", true);
					blank2.SetActive(true);
					
					GameObject unlock = Prirerex.Util.Find(image_s, "unlock", true);
					unlock.SetActive(true);
					UIButton btn_unlock = Prirerex.Util.FindAndGetComponent<UIButton>(unlock, "btn_unlock", true);
					UILabel caption = Prirerex.Util.FindAndGetComponent<UILabel>(unlock, "caption", true);
					UserData ud = UserData.userData;
					
					// The caption shows the next level from user data and is hidden when that
					// value is 0.
					caption.text = string.Format("神様Lv.{0}\nで解放", ud.data.warrior_max_next_level);
					caption.gameObject.SetActive(ud.data.warrior_max_next_level > 0);
					
					GeneUtil.SetButtonScale(btn_unlock);
					GeneUtil.SetButtonSe(btn_unlock, GeneSound.SE.CLICK);
					
					GeneUtil._EventDelegate.Set(btn_unlock.onClick, () => {
					});
					
					GameData.Setting set = GameData.GetSetting ();
					// The unlock button stays visible only while the user's added capacity is
					// below the CEWarrior.extend_max setting.
					btn_unlock.gameObject.SetActive(ud.data.user_warrior_charge_add < set.CEWarrior.extend_max);
				} else {
					Prirerex.Util.AddComponentIfNotExist<UIWidget>(item);
					obj.SetActive(false);
				}
			}
		}
		
		/// <summary>
		/// Flips _zoom before animating, so AnimZoom receives the new state.
		/// </summary>
		private void ChangeZoom (GameObject item, bool immediate = false)
		{
			_zoom = !_zoom;
			GameObject offensive = gameObject;
			GameObject list = Prirerex.Util.Find(offensive, "list", true);
			GameObject wl = Prirerex.Util.Find(list, "warrior_list", true);
			UIGrid grid = Prirerex.Util.FindAndGetComponent<UIGrid>(wl, "grid", true);
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(offensive, "title/btn_return", true);
			GameObject deco = Prirerex.Util.Find(offensive, "title/deco", true);
			
			UIEventListener ev = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener>(offensive, "UIMainObject");
			// Replaces the background click handler on each call; a click while zoomed in and idle
			// zooms back out on the same item.
			ev.onClick = (go) => {
				if (!_anim_zoom && _zoom) {
					ChangeZoom(item);
				}
			};
			
			_zoom_item = item;

			StartCoroutine(AnimZoom(_zoom, item, immediate));
		}

		/// <summary>
		/// Blocks input with ModalPanel, disables spring movement and panel restriction so
		/// intermediate positions are not pulled back, and hides the scrollbar until the animation
		/// ends.
		/// </summary>
		private IEnumerator AnimZoom (bool zoom, GameObject item, bool immediate = false)
		{
			_anim_zoom = true;

			if (spanel != null)
				spanel.enabled = false;

			UIScrollView scview = _warrior_list.GetComponent<UIScrollView>();
			scview.restrictWithinPanel = false;

			_ModalPanel.SetActive(true);
			
			GameObject offensive = gameObject;
			GameObject list = Prirerex.Util.Find(offensive, "list", true);
			GameObject warrior_list = Prirerex.Util.Find(list, "warrior_list", true);
			UIGrid grid = Prirerex.Util.FindAndGetComponent<UIGrid>(warrior_list, "grid", true);
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(offensive, "title/btn_return", true);
			GameObject deco = Prirerex.Util.Find(offensive, "title/deco", true);
			UIScrollView scroll = Prirerex.Util.GetComponent<UIScrollView>(warrior_list, true);
			UIPanel panel = Prirerex.Util.GetComponent<UIPanel>(warrior_list, true);
			GameObject scrollbar = Prirerex.Util.Find(list, "scrollbar", true);
			GameObject bg_base = Prirerex.Util.Find(offensive, "UIMainObject/bg_base", true);
			GameObject title = Prirerex.Util.Find(offensive, "title/title_base", true);

			scrollbar.SetActive(false);

			yield return 0;

			int frame = 10;
			// Ease-in-out from (0, 0) to (10, 10); time is elapsed seconds × 1000 / 60, so the
			// curve reaches 10 after 0.6 s, or at once when immediate.
			AnimationCurve curve = AnimationCurve.EaseInOut (0, 0, frame, frame);
			float delta = 0;
			
			Vector3 ipos = item.transform.localPosition;
			Vector3 lpos = warrior_list.transform.localPosition;
			// Zoom-in target centers the item at its widened position: an item at x 456 (third
			// cell) moves the list to −684, the third cell at width 342.
			Vector3 epos = new Vector3(-ipos.x * zoomin_scale, 0, 0);

			if (!zoom) {
				// Zoom-out target scales the position back down and clamps it to [−limit, −520]
				// using the zoomed-out width.
				float x = lpos.x / zoomin_scale;
				if (x > -520)
					x = -520;
				float limit = grid.GetChildList().Count * zoomout_width - 650;
				if (x < -limit)
					x = -limit;
				epos = new Vector3(x, 0, 0);
			}
			// i is never incremented; the loop ends only through the break once the curve value
			// reaches frame.
			for (int i = 0; i <= frame; ) {
				var time = delta * 1000f / 60f;
				if (time > frame || immediate)
					time = frame;
				var ev = curve.Evaluate (time);
				
				// fpos runs 0→10 when zooming in and 10→0 when zooming out, driving cell width
				// 228↔342, image scale 1↔1.5, background scale 1↔1.1 and title height 0↔135.
				float fpos = zoom ? ev : frame - ev;
				grid.cellWidth = zoomout_width + (zoomin_width - zoomout_width) * fpos / frame;
				grid.Reposition ();

				// The list position always moves from its start toward epos by ev / frame,
				// whatever the direction.
				Vector3 pos = lpos + (epos - lpos) * ev / frame;
				
				warrior_list.transform.localPosition = pos;
				
				float scale = 1.0f + (zoomin_scale - 1.0f) * fpos / frame;
				foreach (var child in grid.GetChildList()) {
					GameObject image_s = Prirerex.Util.Find(child.gameObject, "image_s", true);
					image_s.transform.localScale = new Vector3(scale, scale);
				}
				
				float pscale = 1.0f + (zoomin_scale - 1.0f) * fpos / frame / 5.0f;
				bg_base.transform.localScale = new Vector3(pscale, pscale);
				title.transform.localPosition = new Vector3(0, 135f * fpos / frame);
				
				yield return 0;
				
				if (ev == frame)
					break;
				delta += Time.deltaTime;
			}

			// Sets the clip offset to match the final position before scrollbars update and
			// restriction comes back on.
			panel.clipOffset = new Vector2(-epos.x, 0);
			scroll.UpdateScrollbars();
			
			_anim_zoom = false;
			
			scview.restrictWithinPanel = true;

			_ModalPanel.SetActive(false);
			
			scrollbar.SetActive(true);
		}

		/// <summary>
		/// Runs the action one frame after the coroutine starts.
		/// </summary>
		private IEnumerator DelayAction (Action action)
		{
			yield return 0;
			action();
		}

		/// <summary>
		/// For every grid item, shows only the child "01", "02" or "03" whose number equals type;
		/// any other value hides all three.
		/// </summary>
		private void DispParameter(int type)
		{
			GameObject offensive = gameObject;
			GameObject list = Prirerex.Util.Find(offensive, "list", true);
			GameObject warrior_list = Prirerex.Util.Find(list, "warrior_list", true);
			UIGrid grid = Prirerex.Util.FindAndGetComponent<UIGrid>(warrior_list, "grid", true);
			foreach (var child in grid.GetChildList()) {
				GameObject h1 = Prirerex.Util.Find(child.gameObject, "01", true);
				GameObject h2 = Prirerex.Util.Find(child.gameObject, "02", true);
				GameObject h3 = Prirerex.Util.Find(child.gameObject, "03", true);
				h1.SetActive(type == 1);
				h2.SetActive(type == 2);
				h3.SetActive(type == 3);
			}
		}

		private void InitParameter(GameObject obj, GameData.WarriorParam data, int sort_type = 0)
		{
			GameObject param = Prirerex.Util.Find(obj, "param", true);
			UILabel label_name = Prirerex.Util.FindAndGetComponent<UILabel>(param, "label_name", true);
			UILabel label_level = Prirerex.Util.FindAndGetComponent<UILabel>(param, "label_level", true);
			GameObject HP = Prirerex.Util.Find(param, "HP", true);
			UISlider gauge = Prirerex.Util.FindAndAddComponentIfNotExist<UISlider>(HP, "gauge");
			UILabel label_hp = Prirerex.Util.FindAndGetComponent<UILabel>(HP, "label_hp", true);
			GameObject HPrecover = Prirerex.Util.Find(param, "HPrecorver", true);
			var def = Prirerex.Util.FindAndGetComponent<UILabel>(HPrecover, "def", true);
			GameObject rock = Prirerex.Util.Find(param, "icon_rock", true);
			
			label_name.text = data.param.warrior_name;
			label_level.text = string.Format("{0}", data.param.warrior_level);
			
			UISprite fore = Prirerex.Util.FindAndGetComponent<UISprite>(HP, "gauge", true);
			fore.type = UIBasicSprite.Type.Filled;
			fore.fillDirection = UIBasicSprite.FillDirection.Horizontal;
			gauge.foregroundWidget = fore;
			// Gauge fill is current HP over maximum, with the same pair shown as text.
			gauge.value = (float)data.param.warrior_hp_now / (float)data.param.warrior_hp_max;
			label_hp.text = string.Format("{0}/{1}", data.param.warrior_hp_now, data.param.warrior_hp_max);
			
			HPrecover.SetActive(data.param.warrior_hp_now < data.param.warrior_hp_max);
			if (data.param.warrior_hp_now < data.param.warrior_hp_max) {
				// HP回復時間表示
				EndTimer timer = Prirerex.Util.AddComponentIfNotExist<EndTimer>(HPrecover);
				// Below full HP, a countdown shows mm:ss and estimates HP as max − ceil(sec /
				// recovery_time), floored at 0; with a recovery_time of 60 and 150 s left, HP is
				// max − 3.
				timer.SetTerm(data.param.warrior_hp_max_term, (sec) =>
				              {
					def.text = string.Format("{0}:{1:D02}", sec / 60, sec % 60);
					if (sec >= 0) {
						int recovery_max_term = (int)Math.Ceiling((float)sec / GameData.WarriorParam.recovery_time);
						// Writes the estimate into the shared WarriorParam, so later sorting and
						// redraws see it.
						data.param.warrior_hp_now = data.param.warrior_hp_max - recovery_max_term;
						if (data.param.warrior_hp_now < 0)
							data.param.warrior_hp_now = 0;
						gauge.value = (float)data.param.warrior_hp_now / (float)data.param.warrior_hp_max;
						label_hp.text = string.Format("{0}/{1}", data.param.warrior_hp_now, data.param.warrior_hp_max);
					}
					// The recovery row hides itself once the countdown reaches 0.
					HPrecover.SetActive(sec > 0);
				}, 60);
				UIButton button = Prirerex.Util.AddComponentIfNotExist<UIButton>(HPrecover);
				GeneUtil.SetButtonScale(button);
				GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(button.onClick, () =>
				                            {
					HPRecoverDialog(data);
				});
			}
			
			// The lock icon shows when is_lock is positive.
			rock.SetActive(data.param.is_lock > 0);
		}
		
		public void HPRecoverDialog (GameData.WarriorParam warrior)
		{
			// A warrior already at full HP only gets a message; no item dialog opens.
			if (warrior.param.warrior_hp_now == warrior.param.warrior_hp_max) {
				CommonMessageDialog dialog = CommonMessageDialog.create();
				dialog.SetType(CommonMessageDialog.TextType.WarriorHPMax, String.Empty);
				dialog.Show(dialogParent);
				return;
			}
			
			ItemUseDialog iuditem = ItemUseDialog.create();
			iuditem.SetType(ItemUseDialog.DialogType.WarriorRecover);
			iuditem.Show(dialogParent);
			iuditem.onUse = (item_type) =>
			{
				string uw_id = warrior.param.user_warriors_id;
				WebAPI api = new WebAPI();
				// Queues the heal, user info and warrior info requests together; RequestAllEnd
				// runs once they all finish.
				api.ExecuteWarriorHeal (uw_id, item_type);
				api.UserInfo ();
				api.WarriorInfo (uw_id);
				api.RequestAllEnd (()=>{

					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.SetType(CommonMessageDialog.TextType.WarriorHPRecovery, String.Empty);
					dialog.Show(dialogParent);

					// ユーザデータ保存
					UserData userdata = UserData.userData;
					userdata.SetUserData(WebAPI._UserInfoData);

					WebAPIResponse.WarriorInfoData info_data = WebAPI._WarriorInfoData;

					// Copies the server's HP fields into the shared param, then InitParameter
					// redraws the item; AddComponentIfNotExist reuses its existing EndTimer and
					// restarts it with the new term.
					warrior.param.warrior_hp_now = info_data.warrior_hp_now;
					warrior.param.warrior_hp_max = info_data.warrior_hp_max;
					warrior.param.warrior_hp_max_remain = info_data.warrior_hp_max_remain;
					warrior.param.warrior_hp_max_term = info_data.warrior_hp_max_term;

					
					InitParameter(_obj_list[warrior.param.user_warriors_id], warrior, _sort_type);
				});
			};
		}

		private void Start ()
		{
			// Reports scene load end to Root only after the debug login callback returns.
			_Debug.DebugWebAPI.Login(()=>{
				Root.Get().InvokeSceneLoadEnd(this);
			});
		}

		void Update ()
		{
		}

		public void OnStart ()
		{
		}

		private void OnDestroy ()
		{
			// Stops all voices, and the separately created SortFilter object is destroyed along
			// with the dialog.
			Prirerex.SoundUtil.StopVoiceAll();
			
			if (sortFilter != null) {
				Destroy(sortFilter.gameObject);
			}
		}

		/// <summary>
		/// Needs Show to have run first, because _dialog is assigned only there.
		/// </summary>
		public void OnClose ()
		{
			_dialog.HideAndDestroy();
		}

		private Prirerex.Dialog _dialog;

		public void Show (Prirerex.DialogParent dialogParent)
		{
			// Moves the whole hierarchy onto the parent's layer before the Dialog shows it.
			Prirerex.Util.SetLayerRecursive(gameObject, ((Component)dialogParent).gameObject.layer);
			
			_dialog = Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(gameObject);
			_dialog.Show(dialogParent);

			UIPanel list = Prirerex.Util.FindAndGetComponent<UIPanel>(gameObject, "list", true);
			// Keeps the list invisible until WebLoad finishes building it, then restores full
			// alpha.
			list.alpha = 0;
			WebLoad(() => {
				list.alpha = 1;
			});
		}

		public void Close ()
		{
			_dialog.HideAndDestroy();
		}

		/// <summary>
		/// Instantiates the "UI/warrior_select" prefab, activates it and ensures this component
		/// exists; the caller then sets callbacks and calls Show.
		/// </summary>
		public static WarriorSelectDialog create ()
		{
			GameObject pref = Prirerex.Util.ResourceInstantiate<GameObject>("UI/warrior_select");
			pref.SetActive (true);
			WarriorSelectDialog dialog = Prirerex.Util.AddComponentIfNotExist<WarriorSelectDialog>(pref);

			return dialog;
		}
	}
}
