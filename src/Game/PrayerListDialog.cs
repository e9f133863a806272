/*
 * Shows the user's prayers in a scrollable five-column grid, padded with placeholder cells up to
 * the user's capacity and, in Halidom mode, one extra eject cell. Show runs Initialize, which
 * builds the grid and then wires up a SortFilter. The filter callbacks hide cells, and
 * OnPrayerSort reorders _sort_list and renames the cells so the grid lays them out in that order.
 * The nested ViewGrid turns pointer positions into an index into _sort_list through the static
 * stage, so that list must match the on-screen order. Update springs the scroll view back inside
 * computed bounds.
 */
using Prirerex;
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Game {
	[RequireComponent(typeof(Dialog))]
	public class PrayerListDialog : MonoBehaviour {
		private const int   XLIMIT          = -440;
		private const int   YLIMIT          = 65;
		private const int   VIEW_COLUMN_NUM = 5;
		private const float ZOOM_OUT_SCALE  = 1f;

		/// <summary>
		/// Also declares a dialog-wide set of layout constants: the scroll view's x is held at or
		/// below XLIMIT and its y at or above YLIMIT by Update, and VIEW_COLUMN_NUM is used both as
		/// the grid's maxPerLine and in every row/column calculation.
		/// </summary>
		bool           isLocalTest = false;
		private Dialog selfDialog;
		private int mode = 0;
		// Modes given to SetMode; Confirm is the plain selection.
		public static class Mode
		{
			public const int Confirm = 0;
		}
		//銘刻ロゴリスト汎用の場合の情報(出撃してるキャラの選択中の祈りID,祈りを(加護によって)すり替えて無効化している銘刻slot_labelのlist)
		public List<string> listSlotSetUserPrayerID = null;

		public System.Action onHome;
		/// <summary>
		/// 1がダイアログ閉じた場合だが2はダイアログ内で更にダイアログが生成されていて閉じていないと意味がないので後ほど追加
		/// param = されたデータ。nullは、されてないか、されているのがわからない場合)
		/// </summary>
		public System.Action<GameData.PrayerParam> onReturn;
		public System.Action onSort;

		private UIButton _btn_movel;
		private UIButton _btn_mover;
		private int _prayer_num;
		/// <summary>
		/// Holds the entries in on-screen order, which is also the order ViewGrid indexes when
		/// turning a pointer position into a cell.
		/// </summary>
		private List<GameData.PrayerParam> _sort_list;
		/// <summary>
		/// Maps each user_prayers_id to its cell; Dictionary.Add in InitPrayerList throws if two
		/// entries share an id.
		/// </summary>
		private Dictionary<string, GameObject> _obj_list;
		/// <summary>
		/// Set in Awake, so it refers to the most recently awakened dialog; ViewGrid reaches the
		/// list data only through it.
		/// </summary>
		public static PrayerListDialog stage;
		private static DialogParent dialogParent;
		public GameObject ModalPanel;
		private GameObject _deco;
		private GameObject fukidashi;
		private GameObject own_uru;
		public GridScrollView _prayer_list;
		public bool _push;
		public string from_prayer_id = string.Empty;
		public string currnt_user_warriors_id = string.Empty;
		public string select_id = string.Empty;

		/// <summary>
		/// SetMode must be called before this, because Initialize reads mode to decide the eject
		/// button, the eject cell and the title label.
		/// </summary>
		public void Show(DialogParent dialogparent) {
			dialogParent = dialogparent;
			gameObject.SetActive(true);
			Initialize();
			selfDialog.Show(dialogparent);
		}

		/// <summary>
		/// Instantiates the dialog prefab from Resources and returns its PrayerListDialog
		/// component; the dialog's content is not built until Show runs.
		/// </summary>
		public static PrayerListDialog create() {
			GameObject cloneSource = Util.ResourceInstantiate<GameObject>("Dialog/NewPrayerListDialog");
			return Util.GetComponent<PrayerListDialog>(cloneSource);
		}

		public void SetMode(int _mode, string prayer_id = "",List<string> _listSlotSetUserPrayerID=null, string _currnt_user_warriors_id = "") {
			mode = _mode;
			from_prayer_id = prayer_id;
			listSlotSetUserPrayerID = _listSlotSetUserPrayerID;
			currnt_user_warriors_id = _currnt_user_warriors_id;
		}

		public int GetMode() {
			return mode;
		}

		/// <summary>
		/// Besides Unity's own destroy call, the close paths call this directly so the separately
		/// created SortFilter object is removed along with the dialog.
		/// </summary>
		private void OnDestroy() {
			if (sortFilter != null) {
				Destroy(sortFilter.gameObject);
			}
		}

		/// <summary>
		/// onReturn is cleared after the call so the callback cannot fire a second time while the
		/// dialog is being torn down.
		/// </summary>
		public void OnBtnReturn(GameData.PrayerParam data) {
			if (onReturn != null) {
				onReturn(data);
			}
			onReturn = null;
			OnDestroy();
			selfDialog.HideAndDestroy();
		}

		UIButton _btn_return;

		private void Awake() {
			selfDialog = Util.GetComponent<Dialog>(gameObject);
			PrayerListDialog.stage = this;
		}

		private void Initialize() {
			UIButton _btn_home   = Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_home");
			UIButton _btn_return = Util.FindAndGetComponent<UIButton>(gameObject, "title/btn_return");
			GameObject _deco   = Util.Find(gameObject, "title/deco");
			GeneUtil.SetButtonScale(_btn_home);
			GeneUtil.SetButtonScale(_btn_return);
			GeneUtil.SetButtonSe(_btn_home, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(_btn_return, GeneSound.SE.CANCEL);
			GameObject btn_eject = Util.Find(gameObject, "btn_eject");
			btn_eject.SetActive(false);
			// The eject button is shown only in Halidom mode and stays hidden in every other mode.
			if(GetMode() == (int)GameData.PrayerDeckMode.Halidom) {
				btn_eject.SetActive(true);
			}

			//Home
			GeneUtil._EventDelegate.Set(_btn_home.onClick, () => {
				if (onHome != null) {
					onHome();
				}
			});

			//戻る
			GeneUtil._EventDelegate.Set(_btn_return.onClick, () => {
				if (onReturn != null) {
					onReturn(null);
				}
				onReturn = null;
				OnDestroy();
				selfDialog.HideAndDestroy();
			});

			this._btn_return = _btn_return;
			this._deco       = _deco;

			//一覧表示
			InitPrayerList();

			//絞込み・並び替え
			InitFilterSort();


			if (GetMode() == (int)GameData.PrayerDeckMode.Halidom) {
				Util.Find(gameObject, "title/title_base/Label_Chigiri").SetActive(false);
				Util.Find(gameObject, "title/title_base/Label_Party").SetActive(true);
			} else {
				Util.Find(gameObject, "title/title_base/Label_Chigiri").SetActive(true);
				Util.Find(gameObject, "title/title_base/Label_Party").SetActive(false);
			}
		}

		/// <summary>
		/// 銘刻ロゴリスト表示しきった時に呼び出す
		/// </summary>
		private void OnDialogShowAnimationEnd() {
			if (TutorialManager.IsTutorial()) {
				TutorialManager.OnEvent("InitPrayerListDialogStart");
			}
		}

		/// <summary>
		/// In Halidom mode the caller receives a param whose master has an empty prayer_name, which
		/// stands for releasing the prayer; in other modes onReturn is not invoked before closing.
		/// </summary>
		public void RejectButton( string user_prayers_id ) {
			if (GetMode() == (int)GameData.PrayerDeckMode.Halidom) {
				//Eject状態のときは戻るを押すと手放すとして処理する
				GameData.PrayerParam param = new GameData.PrayerParam();
				param.master             = new WebAPIData.MasterPrayerList();
				param.master.prayer_name = string.Empty;
				if (onReturn != null) {
					onReturn(param);
				}
				onReturn = null;
			}

			OnDestroy();
			selfDialog.HideAndDestroy();
		}

		public int _zoom = 0;
		public int _type = 0;
		public static int _sort_type;
		public static int _sort_dir;
		public static int _filter_type = 0;
		public static List<int> _filter_list = null;

		static int CELL_WIDTH  = 220;//横幅
		static int CELL_HEIGHT = 256;//縦幅
			
		/// <summary>
		/// 初期化
		/// </summary>
		void InitPrayerList() { 
			GameObject _prayerlist = Util.Find(gameObject, "prayerlist");

			//リスト作成
			GameObject    prayer         = Util.Find(gameObject, "prayer");
			// Copies GameData.prayerParam so that sorting and padding change only this dialog's
			// list.
			_sort_list = new List<GameData.PrayerParam>();
			GameData.prayerParam.ForEach(p => _sort_list.Add(p));
			_obj_list = new Dictionary<string, GameObject>();

			UserData userData = UserData.userData;
			int full_num = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;
			// Pads with placeholders up to capacity. For example, with 30 owned and a max plus
			// charge of 50, ids prayer0030 through prayer0049 are added.
			for(int i = _sort_list.Count; i < full_num; i++) {
				GameData.PrayerParam param = GameData.DummyPrayerParam();
				param.param.user_prayers_id = string.Format("prayer{0:D4}", i);
				_sort_list.Add(param);
			}
			if (GetMode() == (int)GameData.PrayerDeckMode.Halidom) {
				GameData.PrayerParam param  = GameData.DummyPrayerParam();
				param.param.user_prayers_id = string.Format("prayereject");
				_sort_list.Add(param);
			}

			// Clear lets InitPrayerList run again, as it does after PrayerExtend, without
			// duplicating cells.
			var gridview = Prirerex.Util.AddComponentIfNotExist<Prirerex.GridScrollView>(prayer);
			gridview.Clear();
			gridview.uiGrid.maxPerLine = VIEW_COLUMN_NUM;
			// The static CELL_WIDTH and CELL_HEIGHT are replaced by the grid's real cell size,
			// which ViewGrid and Update then read.
			CELL_WIDTH  = (int)gridview.uiGrid.cellWidth;
			CELL_HEIGHT = (int)gridview.uiGrid.cellHeight;
			gridview.uiGrid.transform.localPosition = Vector3.zero;
			if (_zoom == 0)
			{
				gridview.uiGrid.transform.localScale = new Vector3(1f, 1f, 1f);

				var newPos = gridview.transform.localPosition;
				newPos.x = XLIMIT;
				gridview.transform.localPosition = newPos;

				gridview.uiScrollView.movement = UIScrollView.Movement.Vertical;
			}
			else
			{
				gridview.uiGrid.transform.localScale = new Vector3(ZOOM_OUT_SCALE, ZOOM_OUT_SCALE, ZOOM_OUT_SCALE);
			}
			// Built-in panel restriction is off; Update does the clamping itself instead.
			gridview.uiScrollView.restrictWithinPanel = false;
			foreach (GameData.PrayerParam param in _sort_list) {
				GameObject item = gridview.CloneSourceItem();
				var data = item.AddComponent<PrayerListDialogView>();
				data.stage = this;
				data.SetParam(param);
				gridview.AddItem(item);
				// user_prayers_id is the key that filtering, sorting and ViewGrid use to find this
				// cell.
				_obj_list.Add(param.param.user_prayers_id, item);
			}
			_prayer_list = gridview;
			_prayer_num = _sort_list.Count;
			if (_zoom == 0) gridview.Reposition();
			else            gridview.uiGrid.Reposition();
			// Makes the collider cover every cell even when the eject entry or owned prayers push
			// the count past capacity.
			if (full_num < _sort_list.Count) full_num = _sort_list.Count;

			var boxCollider = Prirerex.Util.AddBoxCollider(gridview.uiGrid.gameObject, true);
			// Ceiling division by the column count: 52 cells give (52 + 4) / 5 = 10 rows with the
			// last row partly filled.
			var grid_line_num = (full_num + VIEW_COLUMN_NUM - 1) / VIEW_COLUMN_NUM;
			// The grid grows right and down from its origin, so the centre sits half of four cell
			// widths to the right and half the remaining rows' height below. With 220-wide cells,
			// x = 440.
			boxCollider.center = new Vector3((float)((CELL_WIDTH * 4) / 2), (float)((CELL_HEIGHT * (-(grid_line_num - 1))) / 2));
			boxCollider.size   = new Vector3((float)(CELL_WIDTH * VIEW_COLUMN_NUM),       (float)(CELL_HEIGHT * (grid_line_num)));

			Prirerex.Util.AddComponentIfNotExist<UIDragScrollView>(gridview.uiGrid.gameObject);
			var grid = Prirerex.Util.AddComponentIfNotExist<ViewGrid>(gridview.uiGrid.gameObject);

			// The widget is given the collider's size so the drag-scroll area matches the grid's
			// full extent.
			var widget = Prirerex.Util.AddComponentIfNotExist<UIWidget>(gridview.uiGrid.gameObject);
			widget.width  = (int)boxCollider.size.x;
			widget.height = (int)boxCollider.size.y;
		}

		SortFilter sortFilter = null;

		void InitFilterSort() {
			GameObject sortfilter   = Util.Find(gameObject, "sortfilter");
			UIButton _btn_filter = Util.FindAndGetComponent<UIButton>(sortfilter, "btn_filter");
			UIButton _btn_sort   = Util.FindAndGetComponent<UIButton>(sortfilter, "btn_sort");

			// The SortFilter is created only once, but it is re-pointed and re-initialised on
			// every call so that it works on the current _sort_list.
			if (sortFilter == null) {
				sortFilter = SortFilter.create();
			}
			sortFilter.p_sort_list = _sort_list;
			sortFilter.Init();
			sortFilter.InitFilter(true);
			sortFilter.InitSort(true);
			sortFilter.onPrayerFilter = OnPrayerFilter;
			sortFilter.onPrayerSort = OnPrayerSort;
			// Only the filter type is copied on decide; the sort is saved in OnPrayerSort.
			sortFilter.onDecide = (state) => {
				_filter_type = sortFilter.GetFilter();
			};

			GeneUtil._EventDelegate.Set(_btn_filter.onClick, () => {
				sortFilter.OpenPrayerFilter();
				sortFilter.Show();
			});
			GeneUtil._EventDelegate.Set(_btn_sort.onClick, () => {
				sortFilter.OpenPrayerSort();
				sortFilter.Show();
			});

			GeneUtil.SetButtonScale(_btn_filter);
			GeneUtil.SetButtonScale(_btn_sort);
			GeneUtil.SetButtonSe(_btn_filter, GeneSound.SE.CLICK, true);
			GeneUtil.SetButtonSe(_btn_sort, GeneSound.SE.CLICK, true);

			// Stored defaults are 1 for sort and -1 for filter. The sort value is saved with its
			// sign, but only its magnitude is restored here and the direction is forced to -1, so
			// SetSort always receives true.
			int sort_type = PlayerPrefs.GetInt("prayer_sort", 1);
			int filter_type = PlayerPrefs.GetInt("prayer_filter", -1);
			_filter_type = filter_type;
			_sort_dir    = -1;
			_sort_type   = Mathf.Abs(sort_type);
			sortFilter.SetSort(_sort_dir != 1, _sort_type);

			// Reapplies the saved filter to the freshly built cells; OnPrayerFilter then toggles
			// each cell.
			if (_prayer_list != null) {
				sortFilter.OnPrayerFilter(_filter_type);
			}
		}

		/// <summary>
		/// 絞込み対象以外を非表示にする
		/// </summary>
		/// <param name="prayer"></param>
		/// <param name="flag"></param>
		void OnPrayerFilter(GameData.PrayerParam prayer, bool flag) {
			// Hiding is done by deactivating the cell, and OnPrayerSort reads that activeSelf flag
			// to split shown cells from hidden ones.
			_obj_list[prayer.param.user_prayers_id].SetActive(flag);
		}

		/// <summary>
		/// 並び替え
		/// </summary>
		void OnPrayerSort() {
			// The sign of the sort value gives the direction and its magnitude gives the type, so
			// -3 means type 3 with direction -1.
			int _sort_param = sortFilter.GetSort();
			_sort_type = Mathf.Abs(_sort_param);
			_sort_dir = _sort_param < 0 ? -1 : 1;

			int num = 1;
			{
				var buf = new StringBuilder();
				_sort_list.ForEach(s => buf.Append("" + s.param.user_prayers_id + ","));
			}

			var act = new List<GameData.PrayerParam>();
			var inact = new List<GameData.PrayerParam>();
			var eject = new List<GameData.PrayerParam>();
			// The list order becomes eject first, then visible entries, then hidden ones, each
			// group keeping the order SortFilter left it in.
			foreach (var prayer in _sort_list) {
				if (_obj_list[prayer.param.user_prayers_id].activeSelf) {

					if (prayer.param.user_prayers_id != "prayereject") {
						act.Add(prayer);
					} else {
						//Eject状態のやつは常時先頭におくためここに格納する
						eject.Add(prayer);
					}
				} else {
					inact.Add(prayer);
				}
			}
			_sort_list.Clear();
			eject.ForEach(s => _sort_list.Add(s));
			act.ForEach(s => _sort_list.Add(s));
			inact.ForEach(s => _sort_list.Add(s));
			{
				var buf = new StringBuilder();
				_sort_list.ForEach(s => buf.Append("" + s.param.user_prayers_id + ","));
			}
			foreach (GameData.PrayerParam param in _sort_list) {
				// Zero-padded names such as prayer_p_0001 make the grid's alphabetic sort follow
				// num, up to 9999 cells.
				_obj_list[param.param.user_prayers_id].name = string.Format("prayer_p_{0:D04}", num);
				Util.GetComponent<PrayerListDialogView>(_obj_list[param.param.user_prayers_id]).UpdateParam(_sort_type);
				num++;
			}

			// select_id must be a key in _obj_list when it is not empty, or the lookup throws.
			var currpos = select_id != string.Empty ? _obj_list[select_id].transform.localPosition : Vector3.zero;

			_prayer_list.uiGrid.sorting = UIGrid.Sorting.Alphabetic;
			_prayer_list.uiGrid.Reposition();

			// Saving the signed value keeps both the sort type and its direction.
			PlayerPrefs.SetInt("prayer_sort", _sort_param);
			PlayerPrefs.SetInt("prayer_filter", _filter_type);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Handles hover and tap for the whole grid through one collider rather than one per cell;
		/// it replaces the global UICamera.onMouseMove on Start and clears it on destroy.
		/// </summary>
		public class ViewGrid : MonoBehaviour {
			void Start() {
				UICamera.onMouseMove = OnMouseMove;
				hover = null;
				collider = gameObject.GetComponent<BoxCollider>();
			}
			PrayerListDialogView hover = null;
			BoxCollider          collider;

			void OnMouseMove(Vector2 delta) {
				Vector3 mouse_pos = Input.mousePosition;
				Vector3 local_pos = UICamera.currentCamera.ScreenToWorldPoint(mouse_pos);
				Vector3 p = transform.InverseTransformPoint(local_pos);
				// The position is shifted by fixed offsets, clamped into the collider's size, and
				// then shifted back, so pointers outside the grid map to the nearest edge cell.
				p.x += 88 + 18;
				p.y += -88 - 46;
				if (p.x < 0) p.x = 0;
				if (p.x > collider.size.x) p.x = collider.size.x;
				if (-p.y < 0) p.y = 0;
				if (-p.y > collider.size.y) p.y = -collider.size.y;
				p.x -= 88 + 18;
				p.y -= -88 - 46;

				int cell_x = (int)(p.x + 88 + 18) / CELL_WIDTH;
				int cell_y = (int)(-p.y + 88 + 86 - 40) / CELL_HEIGHT;
				int grid_x = (int)(p.x + 88 + 18) % CELL_WIDTH;
				int grid_y = (int)(-p.y + 88 + 86 - 40) % CELL_HEIGHT;
				// Row-major index: row 2, column 3 gives 2 * 5 + 3 = 13, which only matches a cell
				// because _sort_list is kept in display order.
				int idx    = cell_y * VIEW_COLUMN_NUM + cell_x;
				if (idx >= 0 && idx < PrayerListDialog.stage._sort_list.Count) {
					GameData.PrayerParam param = PrayerListDialog.stage._sort_list[idx];
					PrayerListDialogView item = PrayerListDialog.stage._obj_list[param.param.user_prayers_id].GetComponent<PrayerListDialogView>();
					int hx = grid_x - PrayerListDialog.CELL_WIDTH / 2 + 88;
					int hy = grid_y - PrayerListDialog.CELL_HEIGHT / 2 + 158;
					// Hover is applied only inside a fixed sub-rectangle of the cell and only when
					// _zoom is 0; otherwise any current hover is cleared.
					if (hx >= 0 && hx < 88 + 88 && hy >= 0 && hy < 88 + 158 + 70 && PrayerListDialog.stage._zoom == 0) {
						if (hover != item) {
							if (hover != null) hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
							hover = item;
							hover.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
						}
					} else {
						if (hover != null) {
							hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
							hover = null;
						}
					}
				} else {
					if (hover != null) {
						hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
						hover = null;
					}
				}
			}

			void OnDestroy() {
				UICamera.onMouseMove = null;
			}

			bool _drag = false;

			void OnPress(bool pressed) {
				Vector3 mouse_pos   = Input.mousePosition;
				Vector3 local_pos   = UICamera.currentCamera.ScreenToWorldPoint(mouse_pos);
				Vector3 p           = transform.InverseTransformPoint(local_pos);
				if (pressed) {
					_drag = false;
				} else {
					// A release counts as a tap only if no OnDrag arrived since the press, so
					// scrolling doesn't select a cell.
					if (!_drag) {
						int cell_x = (int)(p.x + 88 + 18) / PrayerListDialog.CELL_WIDTH;
						int cell_y = (int)(-p.y + 88 + 86 - 40) / PrayerListDialog.CELL_HEIGHT;
						int grid_x = (int)(p.x + 88 + 18) % PrayerListDialog.CELL_WIDTH;
						int grid_y = (int)(-p.y + 88 + 86 - 40) % PrayerListDialog.CELL_HEIGHT;
						int idx    = cell_y * VIEW_COLUMN_NUM + cell_x;
						if (idx < PrayerListDialog.stage._sort_list.Count) {
							GameData.PrayerParam param = PrayerListDialog.stage._sort_list[idx];
							PrayerListDialogView item = PrayerListDialog.stage._obj_list[param.param.user_prayers_id].GetComponent<PrayerListDialogView>();
							int hx = grid_x - PrayerListDialog.CELL_WIDTH / 2 + 88;
							int hy = grid_y - PrayerListDialog.CELL_HEIGHT / 2 + 55 - 142 + 40;
							// Only entries with a positive master_prayer_id open the menu, and
							// only when unzoomed; select_id records the tapped entry.
							if (param.param.master_prayer_id > 0 && PrayerListDialog.stage._zoom == 0) {
								SoundUtil.PlaySE(SoundUISE.Get().GetSE(SoundUISE.SE.OK));
								PrayerListDialog.stage.select_id = param.param.user_prayers_id;
								OnMenu(param);
							}
							if (hover != null) {
								hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
								hover = null;
							}
						}
					}
				}
				// Update reads this flag to hold back the spring-back while the pointer is down.
				PrayerListDialog.stage._push = pressed;
			}

			void OnDrag(Vector2 delta) {
				_drag = true;
			}

			void OnMenu(GameData.PrayerParam param) {
				GameObject obj = PrayerListDialog.stage._obj_list[param.param.user_prayers_id];
				var param_view = obj.GetComponent<PrayerListDialogView>();
				// Refreshes the cell with the tapped entry before OnClickPrayer runs on it.
				param_view.SetParam(param);
				param_view.OnClickPrayer(param);
			}
		}

		public void PrayerExtend() {
			ItemUseDialog dialog = ItemUseDialog.create();
			dialog.SetType(ItemUseDialog.DialogType.PrayerExtend);
			dialog.Show(dialogParent);
			// After both requests finish, the user data is refreshed and the list and filter are
			// rebuilt so that placeholder cells for the new capacity appear.
			dialog.onUse = (item) => {

				//通信
				WebAPI webAPI = new WebAPI();
				webAPI.ExecuteUserExtend(2);
				webAPI.UserInfo();

				webAPI.RequestAllEnd(() => {
					UserData userData = UserData.userData;
					userData.SetUserData(WebAPI._UserInfoData);

					InitPrayerList();
					InitFilterSort();
				});
			};
			SoundUtil.StopVoiceAll();
		}

		void Update() {
			if (_prayer_list != null && !_push) {
				// Clamping only starts once the scroll view has nearly stopped and isn't held, so
				// it doesn't fight a drag or a fling.
				if (_prayer_list.uiScrollView.currentMomentum.magnitude < 0.01f) {
					bool   repos   = false;
					int    rest    = _prayer_num % VIEW_COLUMN_NUM;
					int    rows    = _prayer_num / VIEW_COLUMN_NUM;
					if (rest > 0) rows++;
					// With more than one row the full row width is used. For 12 entries: rest 2,
					// rows 3, then rest 5, so limitx = 4 × -220 = -880, clamped to -848, and
					// limity = 2 × 256 - 220 = 292.
					if (rows > 1) rest = VIEW_COLUMN_NUM;
					int    limitx  = (rest - 1) * -CELL_WIDTH;
					float  limity  = (rows - 1) * CELL_HEIGHT * ZOOM_OUT_SCALE - 220;
					if (limitx < -848) limitx = -848;
					if (limity < 88 + 40) limity = 88 + 40;
					Vector3 pos    = _prayer_list.transform.localPosition;
					if (pos.x > XLIMIT) {
						repos = true;
						pos.x = XLIMIT;
					}
					if (pos.x < limitx) {
						repos = true;
						pos.x = limitx;
					}
					if (pos.y < YLIMIT) {
						repos = true;
						pos.y = YLIMIT;
					}
					if (pos.y > limity) {
						repos = true;
						pos.y = limity;
					}
					if (repos) {
						// SpringPanel moves the list back to the clamped position smoothly instead
						// of snapping it there.
						SpringPanel.Begin(_prayer_list.gameObject, pos, 8);
					}
				}
			}
		}
	}
}
