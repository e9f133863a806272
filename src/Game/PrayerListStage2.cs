/*
 * Shows the player's prayers in a scrolling grid and lets them open a prayer's menu, sort and
 * filter the list, and buy more slots. Start logs in through the debug web API and then calls
 * Initialize. Initialize wires the header buttons and calls InitPrayerList before InitFilterSort,
 * because SortFilter is handed _sort_list and its filter callback looks cells up in _obj_list. The
 * nested ViewGrid turns mouse positions over the grid collider into list indexes for hover and
 * tap, and reaches the screen through the static stage. Update springs the scroll view back inside
 * computed bounds whenever it comes to rest without being pressed.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 祈り一覧の操作を行う（演出があるので現在操作しないが）
    /// </summary>
    public class PrayerListStage2 : MonoBehaviour
    {
        /// <summary>
        /// Normal-zoom x position of the scroll view, and also the largest x that Update allows
        /// before springing back.
        /// </summary>
        private const int XLIMIT = -440;
        /// <summary>
        /// Smallest y that Update allows before springing the list back.
        /// </summary>
        private const int YLIMIT = 65;

        /// <summary>
        /// These are overwritten from the grid's cellWidth and cellHeight in InitPrayerList. They
        /// are static so that the nested ViewGrid's index math uses the same sizes.
        /// </summary>
        private static int CELL_WIDTH = 220;
        private static int CELL_HEIGHT = 256;

        /// <summary>
        /// Columns per row, shared by the grid layout, collider sizing, ViewGrid index math and
        /// Update's scroll bounds.
        /// </summary>
        private const int VIEW_COLUMN_NUM = 5;
        /// <summary>
        /// Used as the grid scale when _zoom is nonzero and in Update's y bound; at 1.0 it leaves
        /// sizes unchanged.
        /// </summary>
        private const float ZOOM_OUT_SCALE = 1.0f;

        /// <summary>ホームに戻る時の処理</summary>
        public Action onHome = null;
        /// <summary>1つ前の画面に戻る時の処理</summary>
        public Action onReturn = null;
        /// <summary>ソート処理</summary>
        public Action onSort = null;

        private UIButton _btn_movel = null;
        private UIButton _btn_mover = null;
        /// <summary>
        /// Cell count from the last InitPrayerList, including padding slots and the extend cell;
        /// Update derives scroll bounds from it.
        /// </summary>
        private int _prayer_num = 0;

        /// <summary>
        /// Display order of entries. ViewGrid maps cell index i to entry i, so this order must
        /// match the grid layout, which OnPrayerSort keeps in step through object names.
        /// </summary>
        private List<GameData.PrayerParam> _sort_list;
        /// <summary>
        /// Cell objects keyed by user_prayers_id; Add throws if two entries share an id.
        /// </summary>
        private Dictionary<string, GameObject> _obj_list;

        /// <summary>
        /// Id of the prayer whose menu was last opened; the sacrifice callback resets it to empty.
        /// </summary>
        public string select_id = string.Empty;

        /// <summary>
        /// Set in Awake; ViewGrid and dialog callbacks use it, so it refers to the most recently
        /// awakened instance.
        /// </summary>
        public static PrayerListStage2 stage;

        private static GameObject UI_Main;
        private static GameObject UI_Effect;

        public GameObject ModalPanel = null;

        /// <summary>
        /// Static because ViewGrid.OnMenu, a nested class, shows its dialog under it.
        /// </summary>
        private static DialogParent dialogParent;

        private UIButton _btn_return;

        private GameObject _deco;
        private GameObject fukidashi;
        private GameObject own_uru;

        public GridScrollView _prayer_list;

        /// <summary>
        /// 0 gives the normal layout with vertical scrolling, hover and menu taps; other values
        /// scale the grid and turn hover and menu taps off.
        /// </summary>
        public int _zoom = 0;
        public int _type = 0;

        /// <summary>
        /// Sort key magnitude; _sort_dir holds the sign as -1 or 1.
        /// </summary>
        public static int _sort_type = 0;
        public static int _sort_dir = 0;

        /// <summary>
        /// Current filter, saved to and restored from PlayerPrefs under "prayer_filter".
        /// </summary>
        public static int _filter_type = 0;
        public static List<int> _filter_list;


        private SortFilter sortFilter = null;

        /// <summary>
        /// True while the grid is pressed; Update skips clamping then, so a finger drag is not
        /// fought by the spring.
        /// </summary>
        public bool _push = false;

        private bool _starg_flag = false;

        ///////////////////
        /// 祈り一覧画面起動処理
        private void Awake()
        {
            // When the scene is opened without the task framework running, the root is built
            // around PrayerListTask2 and web mode is turned on.
            if (!Root.isInitialized)
            {
                Root.Initialize(typeof(PrayerListTask2));
                _Debug.DebugWebAPI.SetWebMode(true);
            }

            stage = this;
        }

        private void Initialize()
        {
            UI_Main = Util.Find(gameObject, "UI Main");
            UI_Effect = Util.Find(gameObject, "UI Effect");

            dialogParent = Util.FindAndGetComponent<DialogParent>(UI_Effect, "DialogParent");

            UIButton btn_home = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_home");
            UIButton btn_return = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_return");
            GameObject deco = Util.Find(UI_Main, "title/deco");

            GeneUtil.SetButtonScale(btn_home);
            GeneUtil.SetButtonScale(btn_return);

            GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK, false);
            GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL, false);

            GeneUtil._EventDelegate.Set(btn_home.onClick, delegate () {
                if (onHome != null) onHome();
            });

            GeneUtil._EventDelegate.Set(btn_return.onClick, delegate () {
                if (onReturn != null) onReturn();
            });

            _btn_return = btn_return;
            _deco = deco;

            // 祈りの関係画面へのボタン
            UIButton btn_collection = Util.FindAndGetComponent<UIButton>(UI_Main, "title/btn_PrayerCollection");
            GeneUtil.SetButtonScale(btn_collection);
            GeneUtil.SetButtonSe(btn_collection, GeneSound.SE.CLICK, true);
            // Registers the current task as the return target of PrayerRelationTask, then fades to
            // it, so that screen's return leads back here.
            GeneUtil._EventDelegate.Set(btn_collection.onClick, delegate () {
                //遷移処理
                TaskRootNode root = Root.Get().taskRootNode;
                PrayerRelationTask task = root.GetChild<PrayerRelationTask>(true);
                GameData.SetReturnTask(task,root.currentTask);
                root.GetChild<FadeTask>(true).SetCurrentTo(task, null);
            });

            // Order matters: InitFilterSort passes _sort_list to SortFilter and filters through
            // _obj_list, and both are built here.
            InitPrayerList();
            InitFilterSort();

            ModalPanel = Util.Find(UI_Effect, "ModalPanel");

            // Puts PrayersMove at the tween's start so the slide-in played by OnStart begins from
            // there.
            TweenPosition movetween = Util.FindAndGetComponent<TweenPosition>(UI_Main, "PrayersMove");
            movetween.transform.localPosition = movetween.from;
        }

        /// <summary>
        /// Also called again by PrayerExtend after a purchase. It clears the scroll view and starts
        /// a fresh dictionary each time, so entries from an earlier build do not clash.
        /// </summary>
        private void InitPrayerList() {

            GameObject prayerlist = Util.Find(UI_Main, "prayerlist");

            //編成リストと共用
            GameObject child = Util.Find(UI_Main, "prayer");

            ////// 並べ替え用リスト初期化 ///////////////
            _sort_list = GameData.MakePrayerParamList();
            _obj_list = new Dictionary<string, GameObject>();

            var userData = UserData.userData;
            // Capacity is the base maximum plus purchased extra slots.
            int maxnum = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;

            // Pads with dummy slots up to capacity. For example, 12 owned and a capacity of 20 add
            // prayer0012 to prayer0019. If owned already exceeds capacity, nothing is added.
            for (int i = _sort_list.Count; i < maxnum; i++)
            {
                var param = GameData.DummyPrayerParam();
                param.param.user_prayers_id = string.Format("prayer{0:D4}", i);
                _sort_list.Add(param);
            }

            // 祈り拡張用
            var dammy = GameData.DummyPrayerParam();
            // The extend cell is added last with the fixed id "prayerextend", which OnPrayerSort
            // keeps at the end.
            dammy.param.user_prayers_id = string.Format("prayerextend");
            _sort_list.Add(dammy);

            /////////////////////////////////////////

            GridScrollView scrollView = Util.AddComponentIfNotExist<GridScrollView>(child);
            scrollView.Clear();
            scrollView.uiGrid.maxPerLine = VIEW_COLUMN_NUM;

            CELL_WIDTH = (int)scrollView.uiGrid.cellWidth;
            CELL_HEIGHT = (int)scrollView.uiGrid.cellHeight;

            scrollView.uiGrid.transform.localPosition = Vector3.zero;
            if (_zoom == 0)
            {
                scrollView.uiGrid.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                Vector3 p = scrollView.transform.localPosition;
                p.x = XLIMIT;
                scrollView.transform.localPosition = p;

                scrollView.uiScrollView.movement = UIScrollView.Movement.Vertical;
            }
            else
            {
                scrollView.uiGrid.transform.localScale = new Vector3(ZOOM_OUT_SCALE, ZOOM_OUT_SCALE, 1.0f);
            }

            // Panel restriction is off; Update does the bounding itself.
            scrollView.uiScrollView.restrictWithinPanel = false;

            foreach (GameData.PrayerParam param in _sort_list)
            {
                // Each entry gets a cloned cell whose PrayerListView2 points back at this stage.
                GameObject obj = scrollView.CloneSourceItem();

                // リストのパーツにコンポーネントを追加
                PrayerListView2 view = obj.AddComponent<PrayerListView2>();
                view.stage = this;
                view.SetParam(param);

                scrollView.AddItem(obj);

                _obj_list.Add(param.param.user_prayers_id, obj);
            }

            this._prayer_list = scrollView;

            _prayer_num = _sort_list.Count;

            // Normal zoom repositions through GridScrollView; the zoomed layout only repositions
            // the grid.
            if (_zoom == 0)
            {
                scrollView.Reposition();
            }
            else
            {
                scrollView.uiGrid.Reposition();
            }

            // 並び替え時の大きさ
            if (maxnum < _sort_list.Count)
            {
                maxnum = _sort_list.Count;
            }

            BoxCollider col = Util.AddBoxCollider(scrollView.uiGrid.gameObject);
            // Ceiling division to whole rows; for example 21 cells gives (21 + 4) / 5 = 5 rows.
            int lines = (maxnum + (VIEW_COLUMN_NUM - 1)) / VIEW_COLUMN_NUM;
            // This assumes the first cell sits at the origin and the grid grows right and down.
            // With 220x256 cells and 5 rows, the center is (440, -512) and the size is 1100x1280.
            col.center = new Vector3(CELL_WIDTH * (VIEW_COLUMN_NUM - 1) / 2, CELL_HEIGHT * -(lines - 1) / 2);
            col.size = new Vector3(CELL_WIDTH * VIEW_COLUMN_NUM, CELL_HEIGHT * lines);

            // The drag component lets presses on the collider scroll the list, ViewGrid handles
            // hover and tap, and the widget is sized to the collider.
            Util.AddComponentIfNotExist<UIDragScrollView>(scrollView.uiGrid.gameObject);
            ViewGrid v_grid = Util.AddComponentIfNotExist<ViewGrid>(scrollView.uiGrid.gameObject);

            UIWidget w = Util.AddComponentIfNotExist<UIWidget>(scrollView.uiGrid.gameObject);
            w.width = (int)col.size.x;
            w.height = (int)col.size.y;

            SetPrayerNum();

        }

        /// <summary>
        /// Hit-tests the grid collider to find which cell lies under the mouse. It reads _sort_list
        /// and _obj_list through the static stage.
        /// </summary>
        public class ViewGrid : MonoBehaviour
        {
            private bool _drag = false;
            PrayerListView2 hover;
            BoxCollider collider;

            void Start()
            {
                // Takes over the global UICamera.onMouseMove handler; OnDestroy sets it back to
                // null.
                UICamera.onMouseMove = OnMouseMove;
                hover = null;
                collider = gameObject.GetComponent<BoxCollider>();
            }

            void OnMouseMove(Vector2 delta)
            {
                // Converts the mouse position from screen to world to grid-local space before
                // mapping it to a cell.
                Vector3 p1 = Input.mousePosition;

                Vector3 p2 = UICamera.currentCamera.ScreenToWorldPoint(p1);
                Vector3 p3 = transform.InverseTransformPoint(p2);

                // The point is shifted by fixed offsets, clamped to x in [0, collider width] and y
                // in [-height, 0], and then shifted back, so positions outside the collider
                // resolve to an edge cell.
                p3.x += 106.0f;
                p3.y += -134.0f;

                if (p3.x < 0) p3.x= 0;
                if (p3.x > collider.size.x) p3.x = collider.size.x;

                if (-p3.y < 0) p3.y = 0;
                if (-p3.y > collider.size.y) p3.y = -collider.size.y;

                p3.x -= 106.0f;
                p3.y -= -134.0f;

                // Column and row come from integer division of the offset position by the cell
                // size. Only the left half of the rows is shown in the index math, which uses
                // VIEW_COLUMN_NUM columns.
                int l_x = (int)(p3.x + 106.0f) / CELL_WIDTH;
                int l_y = (int)(-p3.y + 174.0f - 40.0f) / CELL_HEIGHT;

                // The remainders give the position inside the cell. For example, with 220-wide
                // cells, p3.x = 300 gives (300 + 106) = 406, so column 1 with remainder 186.
                int l_x_m = (int)(p3.x + 106.0f) % CELL_WIDTH;
                int l_y_m = (int)(-p3.y + 174.0f - 40.0f) % CELL_HEIGHT;

                // Row-major index; row 2, column 3 gives 2 * 5 + 3 = 13.
                int cell_no = l_y * VIEW_COLUMN_NUM + l_x; 

                if (cell_no >= 0 && cell_no < stage._sort_list.Count)
                {
                    GameData.PrayerParam param = stage._sort_list[cell_no];
                    PrayerListView2 item = stage._obj_list[param.param.user_prayers_id].GetComponent<PrayerListView2>();

                    // Re-centers the in-cell position and offsets it. Hover counts only inside a
                    // 176x316 box at normal zoom; for example, remainder 186 with 220-wide cells
                    // gives 186 - 110 + 88 = 164, which is inside.
                    int l_x_m2 = l_x_m - (CELL_WIDTH / 2) + 88;
                    int l_y_m2 = l_y_m - (CELL_HEIGHT / 2) + 158;

                    if (l_x_m2 >= 0 && l_x_m2 < 176 && l_y_m2 >= 0 && l_y_m2 < 316 && stage._zoom == 0)
                    {
                        // Messages are sent only when the hovered cell changes: the old cell gets
                        // false and the new one gets true. DontRequireReceiver tolerates cells
                        // without a handler.
                        if (hover != item)
                        {
                            if (hover != null)
                                hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);

                            hover = item;
                            hover.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else
                    {
                        if (hover != null)
                        {
                            hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                            hover = null;
                        }
                    }
                }
                else
                {
                    if (hover != null)
                    {
                        hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                        hover = null;
                    } 
                }
            }

            void OnDestroy()
            {
                UICamera.onMouseMove = null;
            }

            /// <summary>
            /// A press clears _drag. A release with no drag in between counts as a tap on the cell
            /// under the pointer.
            /// </summary>
            void OnPress(bool pressed)
            {
                // 座標系取得
                Vector3 p1 = Input.mousePosition;
                Vector3 p2 = UICamera.currentCamera.ScreenToWorldPoint(p1);
                Vector3 p3 = transform.InverseTransformPoint(p2);

                if (pressed == true)
                {
                    _drag = false;
                }
                else
                {
                    if (_drag == false)
                    {
                        // Same cell mapping as OnMouseMove, but the position is not clamped to the
                        // collider.
                        int l_x = (int)(p3.x + 106.0f) / CELL_WIDTH;
                        int l_y = (int)(-p3.y + 174.0f - 40.0f) / CELL_HEIGHT;

                        int l_x_m = (int)(p3.x + 106.0f) % CELL_WIDTH;
                        int l_y_m = (int)(-p3.y + 174.0f - 40.0f) % CELL_HEIGHT;

                        int cell_no = l_y * VIEW_COLUMN_NUM + l_x;

                        if (cell_no < stage._sort_list.Count)
                        {
                            GameData.PrayerParam param = stage._sort_list[l_y * VIEW_COLUMN_NUM + l_x];
                            PrayerListView2 item = stage._obj_list[param.param.user_prayers_id].GetComponent<PrayerListView2>();

                            int l_x_m2 = l_x_m - (CELL_WIDTH / 2) + 88;
                            int l_y_m2 = l_y_m - (CELL_HEIGHT / 2) + 55 - 142 + 40;

                            // Only entries with a positive master_prayer_id open the menu, and
                            // only at normal zoom. The tapped id is remembered in select_id.
                            if (param.param.master_prayer_id > 0 && stage._zoom == 0)
                            {
                                Prirerex.SoundUtil.PlaySE(SoundUISE.Get().GetSE(SoundUISE.SE.OK));
                                stage.select_id = param.param.user_prayers_id;
                                OnMenu(param);
                            }

                            if (hover != null)
                            {
                                hover.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                                hover = null;
                            }
                        }
                    }
                }
                // Mirrors the press state for Update's clamping check.
                stage._push = pressed;
            }
            /// <summary>
            /// Any drag between press and release cancels the tap.
            /// </summary>
            void OnDrag(Vector2 delta)
            {
                _drag = true;
            }

            void OnMenu(GameData.PrayerParam param)
            {
                PrayerMenuDialog dialog = PrayerMenuDialog.create();
                dialog.SetParam(param);
                dialog.Show(dialogParent);
                // After an edit, only that prayer's cell is refreshed, then the current filter is
                // applied again.
                dialog.onUpdata = delegate (GameData.PrayerParam p)
                {
                    var c = stage._obj_list[p.param.user_prayers_id];
                    var v = c.GetComponent<PrayerListView2>();
                    v.SetParam(p);

                    PrayerListStage2.stage.sortFilter.OnPrayerFilter(PrayerListStage2._filter_type);
                };
                // On sacrifice, the entry is cleared to master id 0. If the list holds more than
                // capacity plus the extend entry, the slot is removed. For example, capacity 20
                // with 23 entries drops to 22, keeping the slot count from growing past what is
                // owned.
                dialog.onSacrifice = delegate ()
                {
                    stage.select_id = string.Empty;

                    param.param.master_prayer_id = 0;
                    var c = stage._obj_list[param.param.user_prayers_id];
                    var v = c.GetComponent<PrayerListView2>();
                    v.SetParam(param);

                    var userData = UserData.userData;
                    int maxnum = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;

                    if (stage._sort_list.Count > maxnum + 1)
                    {
                        GameData.PrayerParam w = stage._sort_list.Find(
                            delegate(GameData.PrayerParam _p)
                            {
                                return _p.param.user_prayers_id == param.param.user_prayers_id;
                            }
                        );
                        stage._sort_list.Remove(w);
                        stage._obj_list.Remove(param.param.user_prayers_id);

                        // Destroyed immediately so the cell is gone before the filter runs over
                        // the list again.
                        GameObject.DestroyImmediate(c);
                    }

                    PrayerListStage2.stage.sortFilter.OnPrayerFilter(PrayerListStage2._filter_type);
                    PrayerListStage2.stage.SetPrayerNum();
                };
            }
        }

        /// <summary>
        /// Takes the count from the web API prayer list data rather than _sort_list. NGUI color
        /// tags turn the count red, and show the warning message, when it exceeds capacity; for
        /// example 22/20.
        /// </summary>
        private void SetPrayerNum()
        {
            UILabel count_w = Util.FindAndGetComponent<UILabel>(UI_Main, "prayerMax");
            GameObject message_obj = Util.Find(count_w.gameObject, "message");

            var userData = UserData.userData;
            int maxnum = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;
            int count = WebAPI._PrayerListData.count;

            count_w.text = string.Format("{2}{0}[ffffff]/{1}", count, maxnum, (count > maxnum) ? "[ff0000]" : "[ffffff]");
            message_obj.SetActive((count > maxnum));
        }


        void InitFilterSort() 
        {
            UI_Main = Util.Find(gameObject, "UI Main");
            UI_Effect = Util.Find(gameObject, "UI Effect");


            // ソートとフィルタのキッカケになるボタン
            GameObject sortfilter = Util.Find(UI_Main, "sortfilter");
            UIButton btn_filter = Util.FindAndGetComponent<UIButton>(sortfilter, "btn_filter");
            UIButton btn_sort = Util.FindAndGetComponent<UIButton>(sortfilter, "btn_sort");

            // ソートとフィルタ用の子コンポーネント初期化
            if (sortFilter == null)
            {
                // SortFilter is created once and reused when PrayerExtend runs this again.
                sortFilter = SortFilter.create();
            }
            // Shares the same list object, so sorting and filtering act on this screen's order.
            sortFilter.p_sort_list = _sort_list;
            sortFilter.Init();
            sortFilter.InitFilter(true);
            sortFilter.InitSort(true);

            sortFilter.onPrayerFilter = OnPrayerFilter;
            sortFilter.onPrayerSort = OnPrayerSort;
            
            sortFilter.onDecide = delegate (int state)
            {
                _filter_type = sortFilter.GetFilter();
            };

            GeneUtil._EventDelegate.Set(btn_filter.onClick, delegate () {
                sortFilter.OpenPrayerFilter();
                sortFilter.Show();
            });
            GeneUtil._EventDelegate.Set(btn_sort.onClick, delegate () {
                sortFilter.OpenPrayerSort();
                sortFilter.Show();
            });

            GeneUtil.SetButtonScale(btn_filter);
            GeneUtil.SetButtonScale(btn_sort);
            GeneUtil.SetButtonSe(btn_filter, GeneSound.SE.CLICK, true);
            GeneUtil.SetButtonSe(btn_sort, GeneSound.SE.CLICK, true);

            /////// デフォルト設定 //////
            int _prev_sort_type = PlayerPrefs.GetInt("prayer_sort", 1);
            int _prev_filter_type = PlayerPrefs.GetInt("prayer_filter", -1);

            PrayerListStage2._filter_type = _prev_filter_type;
            _sort_dir = -1;
            _sort_type = _prev_sort_type > 0 ? _prev_sort_type : -_prev_sort_type;

            sortFilter.SetSort(!(_sort_dir == 1), _sort_type);

            // Applies the restored filter to the cells once the grid has been built.
            if (_prayer_list != null)
            {
                sortFilter.OnPrayerFilter(_filter_type);
            }
        }

        /// <summary>
        /// SortFilter calls this once per prayer to show or hide its cell.
        /// </summary>
        void OnPrayerFilter(GameData.PrayerParam prayer, bool flag)
        {
            GameObject obj = _obj_list[prayer.param.user_prayers_id];
            obj.SetActive(flag);
        }

        /// <summary>
        /// Splits the signed sort value; for example, -4 gives type 4 and direction -1.
        /// </summary>
        void OnPrayerSort()
        {
            int sortParam = sortFilter.GetSort();
            _sort_type = (sortParam < 0 ? -sortParam : sortParam);
            _sort_dir = (sortParam < 0 ? -1 : 1);

            // Stable partition: visible entries, then hidden ones, then a visible extend cell. A
            // hidden extend cell goes with the hidden group.
            List<GameData.PrayerParam> enable = new List<GameData.PrayerParam>();
            List<GameData.PrayerParam> disable = new List<GameData.PrayerParam>();

            List<GameData.PrayerParam> extend = new List<GameData.PrayerParam>();
            
            foreach (GameData.PrayerParam param in _sort_list)
            {
                if (_obj_list[param.param.user_prayers_id].activeSelf == true)
                {
                    if (param.param.user_prayers_id != "prayerextend")
                    {
                        enable.Add(param);
                    }
                    else
                    {
                        extend.Add(param);
                    }
                }
                else
                {
                    disable.Add(param);
                }
            }

            _sort_list.Clear();
            enable.ForEach(s => { _sort_list.Add(s); });
            disable.ForEach(s => { _sort_list.Add(s); });

            extend.ForEach(s => { _sort_list.Add(s); });

            // Names prayer_p_0001 and onward make the grid's alphabetic sorting lay cells out in
            // list order. The zero padding keeps alphabetic and numeric order equal up to 9999.
            int no = 1;
            foreach (GameData.PrayerParam param in _sort_list)
            {
                _obj_list[param.param.user_prayers_id].gameObject.name = string.Format("prayer_p_{0:D04}", no);
                Util.GetComponent<PrayerListView2>(_obj_list[param.param.user_prayers_id], true).UpdateParam(_sort_type);
                no++;
            }

            Vector3 po = (this.select_id != string.Empty) ? _obj_list[this.select_id].transform.localPosition : Vector3.zero;
            _prayer_list.uiGrid.sorting = UIGrid.Sorting.Alphabetic;
            _prayer_list.uiGrid.Reposition();

            // Saves the signed sort value and the filter, so the next screen build restores them.
            PlayerPrefs.SetInt("prayer_sort", sortParam);
            PlayerPrefs.SetInt("prayer_filter", _filter_type);
            PlayerPrefs.Save();

        }

        public void PrayerExtend()
        {
            var setting = GameData.GetSetting();
            var userData = UserData.userData;
            // Once purchased slots reach the configured maximum, only a message is shown.
            if (userData.data.user_prayer_charge_add >= setting.CEPrayer.extend_max)
            {
                CommonMessageDialog dialog = CommonMessageDialog.create();
                string message = "祈り人の所持数は最大です。\nこれ以上増やすことはできません。";
                dialog.SetType(CommonMessageDialog.TextType.CommonText, message);
                dialog.Show(dialogParent);
                return;
            }

            var it = new DmmItemListController();
            it.SetCenteringArticleType(2);

            // After a purchase of article type 2, the list and sort/filter are rebuilt so the new
            // capacity adds slots.
            it.onBuy += delegate (WebAPIData.MasterArticleList item)
            {
                if (item.charge_article_type == 2)
                {
                    this.InitPrayerList();
                    this.InitFilterSort();
                }
            };

            it.Show(dialogParent);
        }


        /// <summary>
        /// 起動
        /// </summary>
        private void Start()
        {
            // Runs after login completes: scene load end is reported first, then Initialize builds
            // the UI.
            _Debug.DebugWebAPI.Login(delegate ()
            {
                Root.Get().InvokeSceneLoadEnd(this);
                Initialize();
            });
        }

        private void Update()
        {
            if (_prayer_list != null && _push == false)
            {
                // Bounds are checked only once the scroll has nearly stopped.
                if (_prayer_list.uiScrollView.currentMomentum.magnitude < 0.01f)
                {
                    bool limit = false;

                    int num = _prayer_num;
                    // Rows are rounded up, and width is a full row once there is more than one
                    // row. For example, 21 cells gives 5 rows, x = 4 * -220 = -880 (clamped to
                    // -848), and y = 4 * 256 - 220 = 804.
                    int ww = num % VIEW_COLUMN_NUM;
                    int ll = num / VIEW_COLUMN_NUM;
                    if (ww > 0) ll++;

                    if (ll > 1)
                        ww = VIEW_COLUMN_NUM;

                    int x = (ww - 1) * -CELL_WIDTH;
                    float y = (ll - 1) * CELL_HEIGHT * ZOOM_OUT_SCALE - 220.0f;

                    // x is kept no lower than -848 and y no lower than 128. A single row of 3
                    // cells gives x = -440 and y = 128.
                    if (x < -848) x = -848;
                    if (y < (128.0f)) y = (128.0f);

                    Vector3 p = _prayer_list.transform.localPosition;

                    if (p.x > XLIMIT)
                    {
                        limit = true;
                        p.x = XLIMIT;
                    }

                    if (p.x < x)
                    {
                        limit = true;
                        p.x = x;
                    }

                    if (p.y < YLIMIT)
                    {
                        limit = true;
                        p.y = YLIMIT;
                    }

                    if (p.y > y)
                    {
                        limit = true;
                        p.y = y;
                    }

                    // Springs back with strength 8 only when a bound was crossed.
                    if (limit)
                    {
                        SpringPanel.Begin(_prayer_list.gameObject, p, 8.0f);
                    }
                }
            }
        }

        private void SceneChangeBeforeFlow()
        { 
            
        }

        /// <summary>
        /// Called from the task's OnSwitched. It replays the slide-in from its start and sets
        /// _starg_flag when it finishes.
        /// </summary>
        public void OnStart()
        {
            TweenPosition movetween = Util.FindAndGetComponent<TweenPosition>(UI_Main, "PrayersMove");
            GeneUtil._EventDelegate.Set(movetween.onFinished, delegate () {
                _starg_flag = true;
            });
            movetween.ResetToBeginning();
            movetween.enabled = true;
        }

        private void OnDestroy()
        {        
            // Stops all voices and clears prayer voice assets before the screen goes away.
            Prirerex.SoundUtil.StopVoiceAll();
            // プレイヤーのボイスが再生中の場合は力技で破棄
            // ⇒サマリー画面から戻るケースで再生中のボイスが連なる問題対策
            GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);  // 祈りユニットアセット破棄

            // 非活性にしていた RootCanvas も破棄する
            if (sortFilter != null)
            {
                // SortFilter lives on its own object, so it is destroyed separately.
                GameObject.Destroy(sortFilter.gameObject);
            }
        }
    }
}
