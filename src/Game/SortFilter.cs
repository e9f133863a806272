/*
 * Runs a dialog that filters or sorts a caller-supplied list of warriors or prayers. An Open*
 * method picks the mode, looks up that page's buttons, loads the stored state into them, saves it
 * in old_state and routes onDecide to the matching On* handler. The decide button reads the
 * widgets back as a bitmask or a signed sort code and passes that value on, while cancel restores
 * old_state. The handlers share _filter_type, _sort_type and _sort_dir. They report each item's
 * filter result through a callback, sort the list in place and then raise the sort callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
	/// <summary>
	/// Both pages live in one object. flag_w_p and flag_f_s, set by InitFilter or InitSort, decide
	/// which buttons every Set/Get method reads and writes, so a page must be initialised before
	/// its Set/Get methods are used.
	/// </summary>
	public class SortFilter : MonoBehaviour
	{
		/// <summary>
		/// flag_w_p is true for prayers and false for warriors. flag_f_s is true while the sort
		/// page is shown and false for the filter page. OnDecide and OnCancel branch on flag_f_s,
		/// and the Set/Get methods branch on flag_w_p.
		/// </summary>
		private bool flag_w_p, flag_f_s;

		/// <summary>
		/// Title objects that InitFilter and InitSort swap, so that only the active page's title
		/// shows.
		/// </summary>
		private GameObject title_filter;
		private GameObject title_sort;
		/// <summary>
		/// The decide and cancel buttons; Init binds them to OnDecide and OnCancel.
		/// </summary>
		private UIButton btn_decide, btn_yameru;

		private GameObject filter, sort;
		private GameObject filter_warrior, filter_prayer;
		private GameObject sort_warrior, sort_prayer;

		/// <summary>
		/// Warrior filter checkboxes, looked up again by InitFilter(false) each time the page
		/// opens. They are null until that has run, and SetFilter and GetFilter in warrior mode use
		/// them directly.
		/// </summary>
		private UIButton warrior_checkbox_sword, warrior_checkbox_lsword, warrior_checkbox_spear, warrior_checkbox_bow, warrior_checkbox_hammer,
		warrior_checkbox_claw, warrior_checkbox_magic, warrior_checkbox_sky, warrior_checkbox_wind, warrior_checkbox_fire, warrior_checkbox_water;
		
		/// <summary>
		/// Prayer filter checkboxes, filled by InitFilter(true), in the same order as
		/// P_FILTER_TYPE, whose value is each box's bit.
		/// </summary>
		private UIButton prayer_checkbox_grassland, prayer_checkbox_forest, prayer_checkbox_valley, prayer_checkbox_island, prayer_checkbox_mountain, prayer_checkbox_cave,
		prayer_checkbox_sky, prayer_checkbox_wind, prayer_checkbox_fire, prayer_checkbox_water, prayer_checkbox_unevolution, prayer_checkbox_evolution;

		/// <summary>
		/// Direction buttons shared by both sort pages. The chosen one is the disabled one: up
		/// chosen gives direction 1, and down chosen gives -1.
		/// </summary>
		private UIButton radiobtn_up, radiobtn_down;
		/// <summary>
		/// Warrior sort buttons in W_SORT_TYPE order. The button that SetRadioButton has disabled
		/// is the current selection.
		/// </summary>
		private UIButton warrior_radiobtn_get, warrior_radiobtn_level, warrior_radiobtn_hp, warrior_radiobtn_atk, warrior_radiobtn_def, warrior_radiobtn_party;
		/// <summary>
		/// Prayer sort buttons in P_SORT_TYPE order, codes 1 to 13, read the same way.
		/// </summary>
		private UIButton prayer_radiobtn_get, prayer_radiobtn_level, prayer_radiobtn_rarity, prayer_radiobtn_seed, prayer_radiobtn_nation, prayer_radiobtn_atk, prayer_radiobtn_def,
		prayer_radiobtn_run, prayer_radiobtn_jump, prayer_radiobtn_swim, prayer_radiobtn_crash, prayer_radiobtn_climb, prayer_radiobtn_critical;

		/// <summary>
		/// Receives the value built by OnDecide, either a filter bitmask or a signed sort code.
		/// Each Open* method overwrites it with the matching On* handler.
		/// </summary>
		public System.Action<int> onDecide = null;
		/// <summary>
		/// Receives old_state after OnCancel has put the widgets back to it.
		/// </summary>
		public System.Action<int> onCancel = null;
		/// <summary>
		/// State captured when a page opens: the filter mask, or the sort type negated when the
		/// direction is -1 (down with GET gives -1). OnCancel restores the widgets from it.
		/// </summary>
		public int old_state = 0;

		/// <summary>
		/// Called once per warrior by OnWarriorFilter with whether that warrior passes. The list
		/// itself is not shortened.
		/// </summary>
		public System.Action<GameData.WarriorParam, bool> onWarriorFilter = null;
		/// <summary>
		/// Raised at the end of every OnWarriorSort, including when the code matched no case.
		/// </summary>
		public System.Action onWarriorSort = null;
		/// <summary>
		/// Supplied by the caller and sorted in place. It must be set before OnWarriorFilter or
		/// OnWarriorSort runs, because both use it without a null check.
		/// </summary>
		public List<GameData.WarriorParam> w_sort_list = null;
		/// <summary>
		/// Prayer counterpart, iterated by OnPrayerFilter and sorted by OnPrayerSort.
		/// </summary>
		public List<GameData.PrayerParam> p_sort_list = null;
		public System.Action<GameData.PrayerParam, bool> onPrayerFilter = null;
		public System.Action onPrayerSort = null;

		/// <summary>
		/// Warrior filter bit positions. Weapon entries use their value as the bit (0 to 6). The
		/// element entries after NONE are shifted down by one, so SKY to WATER use bits 7 to 10 and
		/// NONE owns no bit. FilterCheck maps warrior_type 1 to SWORD's bit and warrior_attribute 0
		/// to SKY's bit.
		/// </summary>
		public enum W_FILTER_TYPE
		{
			SWORD = 0,
			LSWORD,
			SPEAR,
			BOW,
			HAMMER,
			CLAW,
			MAGIC,
			NONE,
			SKY,
			WIND,
			FIRE,
			WATER,
		}

		/// <summary>
		/// Prayer filter bits, with each value used directly as the shift amount. Bits 0 to 5 match
		/// prayer_group 1 to 6. Bits 6 to 9 match prayer_groupgene1 1 to 4. Bits 10 and 11 allow
		/// unevolved and evolved prayers in OnPrayerFilter.
		/// </summary>
		public enum P_FILTER_TYPE
		{
			GRASSLAND = 0,
			FOREST,
			VALLEY,
			ISLAND,
			MOUNTAIN,
			CAVE,
			SKY,
			WIND,
			FIRE,
			WATER,
			UNEVOLUTION,
			EVOLUTION,
		}

		/// <summary>
		/// Sort codes start at 1, so a code can be negated to carry the direction. GetRadioWarrior
		/// returns 0 when nothing is selected, and 0 matches no case in OnWarriorSort.
		/// </summary>
		private enum W_SORT_TYPE
		{
			GET = 1,
			LEVEL,
			HP,
			ATK,
			DEF,
			PARTY,
		}

		/// <summary>
		/// Prayer sort codes 1 to 13, matching the numbering used by SetRadioPrayer and
		/// GetRadioPrayer.
		/// </summary>
		public enum P_SORT_TYPE
		{
			GET = 1,
			LEVEL,
			REARITY,
			SEED,
			NATION,
			ATK,
			DEF,
			RUN,
			JUMP,
			SWIM,
			CRASH,
			CLIMB,
			CRITICAL,
		}

        /// <summary>
        /// Current filter bitmask. -1 sets every bit, so until a filter is chosen every checkbox
        /// opens checked.
        /// </summary>
        private int _filter_type = -1;
        /// <summary>
        /// 1 selects the ascending comparers and -1 the reversed ones. _sort_type holds the
        /// unsigned code, and the Open*Sort methods rebuild the widgets from this pair.
        /// </summary>
        private int _sort_dir = 1;
        /// <summary>
        /// Starts at GET, which has the value 1 in both sort enums.
        /// </summary>
        private int _sort_type = (int)W_SORT_TYPE.GET;

		/// <summary>
		/// Enables a checkbox and paints it white, or disables it and paints it gray. Its checkmark
		/// is left untouched.
		/// </summary>
		private void CheckButtonEnable(UIButton button, bool flag)
		{
			button.defaultColor = (flag ? Color.white : Color.gray);
			button.UpdateColor(true);
			button.isEnabled = flag;
		}

		/// <summary>
		/// A checkbox's checked state is held only by whether its child named checkmark is active.
		/// GetCheckButton reads the same child back, so each checkbox needs that child.
		/// </summary>
		private void SetCheckButton(UIButton button, bool flag)
		{
			GameObject go = Util.Find(button.gameObject, "checkmark", true);
			go.SetActive(flag);
		}

		private bool GetCheckButton(UIButton button)
		{
			GameObject go = Util.Find(button.gameObject, "checkmark", true);
			return go.activeSelf;
		}

		/// <summary>
		/// The flag is inverted. false marks the button as selected: it turns gray, is disabled so
		/// it cannot be clicked again, and shows its Effect child. true restores the normal white,
		/// clickable look. The arrow sprite and the Effect child are both optional.
		/// </summary>
		private void SetRadioButton(UIButton button, bool flag)
		{
			button.defaultColor = (flag ? Color.white : Color.gray);
			button.UpdateColor(true);

			{
				UISprite sprite = Util.FindAndGetComponent<UISprite>(button.gameObject, "arrow", false);
				if (sprite != null)
				{
					sprite.color = (flag ? Color.white : Color.gray);
				}
			}
			button.isEnabled = flag;

			// 上下ボタン強調
			GameObject go = Util.Find(button.gameObject, "Effect", false);
			if (go != null)
			{
				go.SetActive(!flag);
			}
		}

		/// <summary>
		/// u_d true leaves up clickable and selects down (direction -1). false selects up
		/// (direction 1). Clicking up therefore passes false, and clicking down passes true.
		/// </summary>
		private void SetRadioUpDown(bool u_d)
		{
			SetRadioButton(radiobtn_up, u_d);
			SetRadioButton(radiobtn_down, !u_d);
		}

		/// <summary>
		/// true means up is still clickable, so down is the selection. GetSort turns true into
		/// direction -1.
		/// </summary>
		private bool GetRadioUpDown()
		{
			return radiobtn_up.isEnabled;
		}

		/// <summary>
		/// Selects code no by disabling only that button. A value outside 1 to 6 leaves all six
		/// enabled, which GetRadioWarrior reads back as 0.
		/// </summary>
		private void SetRadioWarrior(int no)
		{
			SetRadioButton(warrior_radiobtn_get, no != 1);
			SetRadioButton(warrior_radiobtn_level, no != 2);
			SetRadioButton(warrior_radiobtn_hp, no != 3);
			SetRadioButton(warrior_radiobtn_atk, no != 4);
			SetRadioButton(warrior_radiobtn_def, no != 5);
			SetRadioButton(warrior_radiobtn_party, no != 6);
		}

		/// <summary>
		/// Returns the code of the disabled button, and a later check wins if several are disabled.
		/// For example, only hp disabled gives 3, and none disabled gives 0.
		/// </summary>
		private int GetRadioWarrior()
		{
			int no = 0;
			if (!warrior_radiobtn_get.isEnabled) { no = 1; }
			if (!warrior_radiobtn_level.isEnabled) { no = 2; }
			if (!warrior_radiobtn_hp.isEnabled) { no = 3; }
			if (!warrior_radiobtn_atk.isEnabled) { no = 4; }
			if (!warrior_radiobtn_def.isEnabled) { no = 5; }
			if (!warrior_radiobtn_party.isEnabled) { no = 6; }
			return no;
		}

		/// <summary>
		/// Same scheme as SetRadioWarrior, applied to the thirteen prayer codes.
		/// </summary>
		private void SetRadioPrayer(int no)
		{
			SetRadioButton(prayer_radiobtn_get, no != 1);
			SetRadioButton(prayer_radiobtn_level, no != 2);
			SetRadioButton(prayer_radiobtn_rarity, no != 3);
			SetRadioButton(prayer_radiobtn_seed, no != 4);
			SetRadioButton(prayer_radiobtn_nation, no != 5);
			SetRadioButton(prayer_radiobtn_atk, no != 6);
			SetRadioButton(prayer_radiobtn_def, no != 7);
			SetRadioButton(prayer_radiobtn_run, no != 8);
			SetRadioButton(prayer_radiobtn_jump, no != 9);
			SetRadioButton(prayer_radiobtn_swim, no != 10);
			SetRadioButton(prayer_radiobtn_crash, no != 11);
			SetRadioButton(prayer_radiobtn_climb, no != 12);
			SetRadioButton(prayer_radiobtn_critical, no != 13);
		}

		/// <summary>
		/// Same scan as GetRadioWarrior: the highest-numbered disabled button wins, and the result
		/// is 0 if none is disabled.
		/// </summary>
		private int GetRadioPrayer()
		{
			int no= 0;
			if (!prayer_radiobtn_get.isEnabled) { no = 1; }
			if (!prayer_radiobtn_level.isEnabled) { no = 2; }
			if (!prayer_radiobtn_rarity.isEnabled) { no = 3; }
			if (!prayer_radiobtn_seed.isEnabled) { no = 4; }
			if (!prayer_radiobtn_nation.isEnabled) { no = 5; }
			if (!prayer_radiobtn_atk.isEnabled) { no = 6; }
			if (!prayer_radiobtn_def.isEnabled) { no = 7; }
			if (!prayer_radiobtn_run.isEnabled) { no = 8; }
			if (!prayer_radiobtn_jump.isEnabled) { no = 9; }
			if (!prayer_radiobtn_swim.isEnabled) { no = 10; }
			if (!prayer_radiobtn_crash.isEnabled) { no = 11; }
			if (!prayer_radiobtn_climb.isEnabled) { no = 12; }
			if (!prayer_radiobtn_critical.isEnabled) { no = 13; }
			return no;
		}

		/// <summary>
		/// Init runs here only while title_filter is still null, that is, when Init has not yet run
		/// on this instance.
		/// </summary>
		void Awake()
		{
			if (title_filter == null)
				Init();
		}

		/// <summary>
		/// Looks up the parts shared by every mode by child path: the titles, the two buttons, and
		/// the filter and sort pages with their warrior and prayer sub-pages. It then binds decide
		/// and cancel. The per-mode buttons are looked up later by InitFilter or InitSort.
		/// </summary>
		public void Init()
		{
			title_filter = Prirerex.Util.Find(gameObject, "title/title_filter", true);
			title_sort = Prirerex.Util.Find(gameObject, "title/title_sort", true);
			btn_decide = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_decide", true);
			btn_yameru = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_yameru", true);

			filter = Prirerex.Util.Find(gameObject, "filter", true);
			sort = Prirerex.Util.Find(gameObject, "sort", true);

            filter_warrior = Prirerex.Util.Find(filter, "warrior", true);
			filter_prayer = Prirerex.Util.Find(filter, "prayer", true);

			sort_warrior = Prirerex.Util.Find(sort, "warrior", true);
			sort_prayer = Prirerex.Util.Find(sort, "prayer", true);

			var thiz = this;

			GeneUtil.SetButtonScale(btn_decide);
			GeneUtil.SetButtonScale(btn_yameru);

			GeneUtil.SetButtonSe(btn_decide, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(btn_yameru, GeneSound.SE.CANCEL, false);
			
			GeneUtil._EventDelegate.Set(btn_decide.onClick, delegate() {
				thiz.OnDecide();});

			GeneUtil._EventDelegate.Set(btn_yameru.onClick, delegate() {
				thiz.OnCancel();});
		}

		/// <summary>
		/// Hides the object first, then builds the result from the visible page (GetSort's signed
		/// code or GetFilter's mask). It hands the result to onDecide and closes the Dialog
		/// wrapper. When opened through an Open* method, onDecide is an On* handler, so the list
		/// has been filtered or sorted and the caller notified before Close runs.
		/// </summary>
		private void OnDecide()
		{
			gameObject.SetActive(false);

			// For example, warrior sort with down and HP selected gives -3. Warrior filter with
			// only sword and fire checked gives 1 | 1<<9 = 513.
			int f = flag_f_s ? GetSort() : GetFilter();
			if (onDecide != null)
				onDecide(f);

			Close();
		}

		/// <summary>
		/// Restores the widgets from old_state instead of reading them, so any clicks made since
		/// opening are dropped. SetFilter and SetSort also write _filter_type or the sort fields,
		/// so those fields are reset too.
		/// </summary>
		private void OnCancel()
		{
			gameObject.SetActive(false);

			// SetFilter uses its default enable of -1 here, so every checkbox comes back enabled.
			// On the sort page a negative old_state means down: -2 restores down with LEVEL
			// selected.
			if( !flag_f_s )
				SetFilter(old_state);
			else
				SetSort(old_state < 0, old_state < 0 ? -old_state : old_state);
			
			if(onCancel != null)
				onCancel(old_state);
			Close();
		}

		/// <summary>
		/// Switches the dialog to the filter page for warriors (w_p false) or prayers (true), shows
		/// only that sub-page, and looks up and binds its checkboxes. It runs on every Open*Filter
		/// call, so the lookups and click bindings repeat each time the page opens.
		/// </summary>
		public void InitFilter(bool w_p)
		{
			flag_w_p = w_p;
			flag_f_s = false;

			title_filter.SetActive(true);
			title_sort.SetActive(false);

			filter.SetActive(true);
			sort.SetActive(false);

            filter_warrior.SetActive(!w_p);
			filter_prayer.SetActive(w_p);


			if (!w_p)
			{
				warrior_checkbox_sword = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_sword", true);
				warrior_checkbox_lsword = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_lsword", true);
				warrior_checkbox_spear = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_spear", true);
				warrior_checkbox_bow = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_bow", true);
				warrior_checkbox_hammer = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_hammer", true);
				warrior_checkbox_claw = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_claw", true);
				warrior_checkbox_magic = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_magic", true);
				warrior_checkbox_sky = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_sky", true);
				warrior_checkbox_wind = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_wind", true);
				warrior_checkbox_fire = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_fire", true);
				warrior_checkbox_water = Prirerex.Util.FindAndGetComponent<UIButton>(filter_warrior, "checkbox_water", true);

				GeneUtil.SetButtonScale(warrior_checkbox_sword);
				GeneUtil.SetButtonScale(warrior_checkbox_lsword);
				GeneUtil.SetButtonScale(warrior_checkbox_spear);
				GeneUtil.SetButtonScale(warrior_checkbox_bow);
				GeneUtil.SetButtonScale(warrior_checkbox_hammer);
				GeneUtil.SetButtonScale(warrior_checkbox_claw);
				GeneUtil.SetButtonScale(warrior_checkbox_magic);
				GeneUtil.SetButtonScale(warrior_checkbox_sky);
				GeneUtil.SetButtonScale(warrior_checkbox_wind);
				GeneUtil.SetButtonScale(warrior_checkbox_fire);
				GeneUtil.SetButtonScale(warrior_checkbox_water);

				GeneUtil.SetButtonSe(warrior_checkbox_sword, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_lsword, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_spear, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_bow, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_hammer, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_claw, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_magic, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_sky, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_wind, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_fire, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_checkbox_water, GeneSound.SE.SELECT, false);

				// A click only flips the checkmark. Nothing is sent out until decide is pressed.
				GeneUtil._EventDelegate.Set(warrior_checkbox_sword.onClick, delegate() {
					SetCheckButton(warrior_checkbox_sword, !GetCheckButton(warrior_checkbox_sword));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_lsword.onClick, delegate() {
					SetCheckButton(warrior_checkbox_lsword, !GetCheckButton(warrior_checkbox_lsword));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_spear.onClick, delegate() {
					SetCheckButton(warrior_checkbox_spear, !GetCheckButton(warrior_checkbox_spear));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_bow.onClick, delegate() {
					SetCheckButton(warrior_checkbox_bow, !GetCheckButton(warrior_checkbox_bow));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_hammer.onClick, delegate() {
					SetCheckButton(warrior_checkbox_hammer, !GetCheckButton(warrior_checkbox_hammer));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_claw.onClick, delegate() {
					SetCheckButton(warrior_checkbox_claw, !GetCheckButton(warrior_checkbox_claw));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_magic.onClick, delegate() {
					SetCheckButton(warrior_checkbox_magic, !GetCheckButton(warrior_checkbox_magic));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_sky.onClick, delegate() {
					SetCheckButton(warrior_checkbox_sky, !GetCheckButton(warrior_checkbox_sky));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_wind.onClick, delegate() {
					SetCheckButton(warrior_checkbox_wind, !GetCheckButton(warrior_checkbox_wind));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_fire.onClick, delegate() {
					SetCheckButton(warrior_checkbox_fire, !GetCheckButton(warrior_checkbox_fire));});

				GeneUtil._EventDelegate.Set(warrior_checkbox_water.onClick, delegate() {
					SetCheckButton(warrior_checkbox_water, !GetCheckButton(warrior_checkbox_water));});
			}
			else
			{
				prayer_checkbox_grassland = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_grassland", true);
				prayer_checkbox_forest = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_forest", true);
				prayer_checkbox_valley = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_valley", true);
				prayer_checkbox_island = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_island", true);
				prayer_checkbox_mountain = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_mountain", true);
				prayer_checkbox_cave = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_cave", true);
				prayer_checkbox_sky = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_sky", true);
				prayer_checkbox_wind = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_wind", true);
				prayer_checkbox_fire = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_fire", true);
				prayer_checkbox_water = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_water", true);
				prayer_checkbox_unevolution = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_unevolution", true);
				prayer_checkbox_evolution = Prirerex.Util.FindAndGetComponent<UIButton>(filter_prayer, "checkbox_evolution", true);

				GeneUtil.SetButtonScale(prayer_checkbox_grassland);
				GeneUtil.SetButtonScale(prayer_checkbox_forest);
				GeneUtil.SetButtonScale(prayer_checkbox_valley);
				GeneUtil.SetButtonScale(prayer_checkbox_island);
				GeneUtil.SetButtonScale(prayer_checkbox_mountain);
				GeneUtil.SetButtonScale(prayer_checkbox_cave);
				GeneUtil.SetButtonScale(prayer_checkbox_sky);
				GeneUtil.SetButtonScale(prayer_checkbox_wind);
				GeneUtil.SetButtonScale(prayer_checkbox_fire);
				GeneUtil.SetButtonScale(prayer_checkbox_water);
				GeneUtil.SetButtonScale(prayer_checkbox_unevolution);
				GeneUtil.SetButtonScale(prayer_checkbox_evolution);

				GeneUtil.SetButtonSe(prayer_checkbox_grassland, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_forest, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_valley, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_island, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_mountain, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_cave, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_sky, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_wind, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_fire, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_water, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_unevolution, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_checkbox_evolution, GeneSound.SE.SELECT, false);

				GeneUtil._EventDelegate.Set(prayer_checkbox_grassland.onClick, delegate() {
					SetCheckButton(prayer_checkbox_grassland, !GetCheckButton(prayer_checkbox_grassland));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_forest.onClick, delegate() {
					SetCheckButton(prayer_checkbox_forest, !GetCheckButton(prayer_checkbox_forest));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_valley.onClick, delegate() {
					SetCheckButton(prayer_checkbox_valley, !GetCheckButton(prayer_checkbox_valley));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_island.onClick, delegate() {
					SetCheckButton(prayer_checkbox_island, !GetCheckButton(prayer_checkbox_island));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_mountain.onClick, delegate() {
					SetCheckButton(prayer_checkbox_mountain, !GetCheckButton(prayer_checkbox_mountain));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_cave.onClick, delegate() {
					SetCheckButton(prayer_checkbox_cave, !GetCheckButton(prayer_checkbox_cave));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_sky.onClick, delegate() {
					SetCheckButton(prayer_checkbox_sky, !GetCheckButton(prayer_checkbox_sky));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_wind.onClick, delegate() {
					SetCheckButton(prayer_checkbox_wind, !GetCheckButton(prayer_checkbox_wind));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_fire.onClick, delegate() {
					SetCheckButton(prayer_checkbox_fire, !GetCheckButton(prayer_checkbox_fire));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_water.onClick, delegate() {
					SetCheckButton(prayer_checkbox_water, !GetCheckButton(prayer_checkbox_water));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_unevolution.onClick, delegate() {
					SetCheckButton(prayer_checkbox_unevolution, !GetCheckButton(prayer_checkbox_unevolution));});

				GeneUtil._EventDelegate.Set(prayer_checkbox_evolution.onClick, delegate() {
					SetCheckButton(prayer_checkbox_evolution, !GetCheckButton(prayer_checkbox_evolution));});

			}
		}

		/// <summary>
		/// Sort counterpart of InitFilter. It shows the sort page for warriors or prayers, binds
		/// the shared direction buttons, and looks up that mode's type buttons under sort/warrior
		/// or sort/prayer.
		/// </summary>
		public void InitSort(bool w_p)
		{
			flag_w_p = w_p;
			flag_f_s = true;

			title_filter.SetActive(false);
			title_sort.SetActive(true);

			filter.SetActive(false);
			sort.SetActive(true);

            sort_warrior.SetActive(!w_p);
			sort_prayer.SetActive(w_p);
			
			radiobtn_up = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "radiobtn_up", true);
			radiobtn_down = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "radiobtn_down", true);
			// Up selects itself by passing false; down selects itself by passing true.
			GeneUtil._EventDelegate.Set(radiobtn_up.onClick, delegate() {
				SetRadioUpDown(false);});

			GeneUtil._EventDelegate.Set(radiobtn_down.onClick, delegate() {
				SetRadioUpDown(true);});

			if (!w_p)
			{
				warrior_radiobtn_get = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_get", true);
				warrior_radiobtn_level = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_level", true);
				warrior_radiobtn_hp = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_hp", true);
				warrior_radiobtn_atk = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_atk", true);
				warrior_radiobtn_def = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_def", true);
				warrior_radiobtn_party = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "warrior/radiobtn_party", true);

				GeneUtil.SetButtonScale(warrior_radiobtn_get);
				GeneUtil.SetButtonScale(warrior_radiobtn_level);
				GeneUtil.SetButtonScale(warrior_radiobtn_hp);
				GeneUtil.SetButtonScale(warrior_radiobtn_atk);
				GeneUtil.SetButtonScale(warrior_radiobtn_def);
				GeneUtil.SetButtonScale(warrior_radiobtn_party);

				GeneUtil.SetButtonSe(warrior_radiobtn_get, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_radiobtn_level, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_radiobtn_hp, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_radiobtn_atk, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_radiobtn_def, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(warrior_radiobtn_party, GeneSound.SE.SELECT, false);

				// A click selects only its own code; SetRadioWarrior deselects all the others.
				GeneUtil._EventDelegate.Set(warrior_radiobtn_get.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.GET);});

				GeneUtil._EventDelegate.Set(warrior_radiobtn_level.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.LEVEL);});
				
				GeneUtil._EventDelegate.Set(warrior_radiobtn_hp.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.HP);});

				GeneUtil._EventDelegate.Set(warrior_radiobtn_atk.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.ATK);});

				GeneUtil._EventDelegate.Set(warrior_radiobtn_def.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.DEF);});

				GeneUtil._EventDelegate.Set(warrior_radiobtn_party.onClick, delegate() {
					SetRadioWarrior((int)W_SORT_TYPE.PARTY);});

			}
			else
			{
				prayer_radiobtn_get = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_get", true);
				prayer_radiobtn_level = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_level", true);
				prayer_radiobtn_rarity = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_rarity", true);
				prayer_radiobtn_seed = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_seed", true);
				prayer_radiobtn_nation = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_nation", true);
				prayer_radiobtn_atk = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_atk", true);
				prayer_radiobtn_def = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_def", true);
				prayer_radiobtn_run = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_run", true);
				prayer_radiobtn_jump = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_jump", true);
				prayer_radiobtn_swim = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_swim", true);
				prayer_radiobtn_crash = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_crash", true);
				prayer_radiobtn_climb = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_climb", true);
				prayer_radiobtn_critical = Prirerex.Util.FindAndGetComponent<UIButton>(sort, "prayer/radiobtn_critical", true);

				GeneUtil.SetButtonScale(prayer_radiobtn_get);
				GeneUtil.SetButtonScale(prayer_radiobtn_level);
				GeneUtil.SetButtonScale(prayer_radiobtn_rarity);
				GeneUtil.SetButtonScale(prayer_radiobtn_seed);
				GeneUtil.SetButtonScale(prayer_radiobtn_nation);
				GeneUtil.SetButtonScale(prayer_radiobtn_atk);
				GeneUtil.SetButtonScale(prayer_radiobtn_def);
				GeneUtil.SetButtonScale(prayer_radiobtn_run);
				GeneUtil.SetButtonScale(prayer_radiobtn_jump);
				GeneUtil.SetButtonScale(prayer_radiobtn_swim);
				GeneUtil.SetButtonScale(prayer_radiobtn_crash);
				GeneUtil.SetButtonScale(prayer_radiobtn_climb);
				GeneUtil.SetButtonScale(prayer_radiobtn_critical);

				GeneUtil.SetButtonSe(prayer_radiobtn_get, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_level, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_rarity, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_seed, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_nation, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_atk, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_def, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_run, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_jump, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_swim, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_crash, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_climb, GeneSound.SE.SELECT, false);
				GeneUtil.SetButtonSe(prayer_radiobtn_critical, GeneSound.SE.SELECT, false);

				GeneUtil._EventDelegate.Set(prayer_radiobtn_get.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.GET);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_level.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.LEVEL);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_rarity.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.REARITY);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_seed.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.SEED);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_nation.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.NATION);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_atk.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.ATK);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_def.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.DEF);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_run.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.RUN);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_jump.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.JUMP);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_swim.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.SWIM);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_crash.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.CRASH);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_climb.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.CLIMB);});

				GeneUtil._EventDelegate.Set(prayer_radiobtn_critical.onClick, delegate() {
					SetRadioPrayer((int)P_SORT_TYPE.CRITICAL);});

			}
		}

		/// <summary>
		/// Loads a filter mask into the visible checkboxes and enables each box only if its bit is
		/// set in enable; the default -1 enables them all. It also stores the mask in _filter_type.
		/// It must run after InitFilter for the same mode. For example, flag 3 checks sword and
		/// lsword only.
		/// </summary>
		public void SetFilter(int flag, int enable = -1)
		{
			if (!flag_w_p)
			{
				SetCheckButton(warrior_checkbox_sword, ((flag & (1 << (int)W_FILTER_TYPE.SWORD)) > 0));
				SetCheckButton(warrior_checkbox_lsword, ((flag & (1 << (int)W_FILTER_TYPE.LSWORD)) > 0));
				SetCheckButton(warrior_checkbox_spear, ((flag & (1 << (int)W_FILTER_TYPE.SPEAR)) > 0));
				SetCheckButton(warrior_checkbox_bow, ((flag & (1 << (int)W_FILTER_TYPE.BOW)) > 0));
				SetCheckButton(warrior_checkbox_hammer, ((flag & (1 << (int)W_FILTER_TYPE.HAMMER)) > 0));
				SetCheckButton(warrior_checkbox_claw, ((flag & (1 << (int)W_FILTER_TYPE.CLAW)) > 0));
				SetCheckButton(warrior_checkbox_magic, ((flag & (1 << (int)W_FILTER_TYPE.MAGIC)) > 0));
				// Element bits use the value minus one: SKY (8) reads bit 7, and WATER (11) reads
				// bit 10.
				SetCheckButton(warrior_checkbox_sky, ((flag & (1 << ((int)W_FILTER_TYPE.SKY - 1))) > 0));
				SetCheckButton(warrior_checkbox_wind, ((flag & (1 << ((int)W_FILTER_TYPE.WIND - 1))) > 0));
				SetCheckButton(warrior_checkbox_fire, ((flag & (1 << ((int)W_FILTER_TYPE.FIRE - 1))) > 0));
				SetCheckButton(warrior_checkbox_water, ((flag & (1 << ((int)W_FILTER_TYPE.WATER - 1))) > 0));

				// A clear bit in enable grays and disables a box but keeps the checkmark set just
				// above, so GetFilter still counts that box.
				CheckButtonEnable(warrior_checkbox_sword, ((enable & (1 << (int)W_FILTER_TYPE.SWORD)) > 0));
				CheckButtonEnable(warrior_checkbox_lsword, ((enable & (1 << (int)W_FILTER_TYPE.LSWORD)) > 0));
				CheckButtonEnable(warrior_checkbox_spear, ((enable & (1 << (int)W_FILTER_TYPE.SPEAR)) > 0));
				CheckButtonEnable(warrior_checkbox_bow, ((enable & (1 << (int)W_FILTER_TYPE.BOW)) > 0));
				CheckButtonEnable(warrior_checkbox_hammer, ((enable & (1 << (int)W_FILTER_TYPE.HAMMER)) > 0));
				CheckButtonEnable(warrior_checkbox_claw, ((enable & (1 << (int)W_FILTER_TYPE.CLAW)) > 0));
				CheckButtonEnable(warrior_checkbox_magic, ((enable & (1 << (int)W_FILTER_TYPE.MAGIC)) > 0));
				CheckButtonEnable(warrior_checkbox_sky, ((enable & (1 << ((int)W_FILTER_TYPE.SKY - 1))) > 0));
				CheckButtonEnable(warrior_checkbox_wind, ((enable & (1 << ((int)W_FILTER_TYPE.WIND - 1))) > 0));
				CheckButtonEnable(warrior_checkbox_fire, ((enable & (1 << ((int)W_FILTER_TYPE.FIRE - 1))) > 0));
				CheckButtonEnable(warrior_checkbox_water, ((enable & (1 << ((int)W_FILTER_TYPE.WATER - 1))) > 0));
			}
			else
			{
				SetCheckButton(prayer_checkbox_grassland, ((flag & (1 << (int)P_FILTER_TYPE.GRASSLAND)) > 0));
				SetCheckButton(prayer_checkbox_forest, ((flag & (1 << (int)P_FILTER_TYPE.FOREST)) > 0));
				SetCheckButton(prayer_checkbox_valley, ((flag & (1 << (int)P_FILTER_TYPE.VALLEY)) > 0));
				SetCheckButton(prayer_checkbox_island, ((flag & (1 << (int)P_FILTER_TYPE.ISLAND)) > 0));
				SetCheckButton(prayer_checkbox_mountain, ((flag & (1 << (int)P_FILTER_TYPE.MOUNTAIN)) > 0));
				SetCheckButton(prayer_checkbox_cave, ((flag & (1 << (int)P_FILTER_TYPE.CAVE)) > 0));
				SetCheckButton(prayer_checkbox_sky, ((flag & (1 << (int)P_FILTER_TYPE.SKY)) > 0));
				SetCheckButton(prayer_checkbox_wind, ((flag & (1 << (int)P_FILTER_TYPE.WIND)) > 0));
				SetCheckButton(prayer_checkbox_fire, ((flag & (1 << (int)P_FILTER_TYPE.FIRE)) > 0));
				SetCheckButton(prayer_checkbox_water, ((flag & (1 << (int)P_FILTER_TYPE.WATER)) > 0));
				SetCheckButton(prayer_checkbox_unevolution, ((flag & (1 << (int)P_FILTER_TYPE.UNEVOLUTION)) > 0));
				SetCheckButton(prayer_checkbox_evolution, ((flag & (1 << (int)P_FILTER_TYPE.EVOLUTION)) > 0));

				CheckButtonEnable(prayer_checkbox_grassland, ((enable & (1 << (int)P_FILTER_TYPE.GRASSLAND)) > 0));
				CheckButtonEnable(prayer_checkbox_forest, ((enable & (1 << (int)P_FILTER_TYPE.FOREST)) > 0));
				CheckButtonEnable(prayer_checkbox_valley, ((enable & (1 << (int)P_FILTER_TYPE.VALLEY)) > 0));
				CheckButtonEnable(prayer_checkbox_island, ((enable & (1 << (int)P_FILTER_TYPE.ISLAND)) > 0));
				CheckButtonEnable(prayer_checkbox_mountain, ((enable & (1 << (int)P_FILTER_TYPE.MOUNTAIN)) > 0));
				CheckButtonEnable(prayer_checkbox_cave, ((enable & (1 << (int)P_FILTER_TYPE.CAVE)) > 0));
				CheckButtonEnable(prayer_checkbox_sky, ((enable & (1 << (int)P_FILTER_TYPE.SKY)) > 0));
				CheckButtonEnable(prayer_checkbox_wind, ((enable & (1 << (int)P_FILTER_TYPE.WIND)) > 0));
				CheckButtonEnable(prayer_checkbox_fire, ((enable & (1 << (int)P_FILTER_TYPE.FIRE)) > 0));
				CheckButtonEnable(prayer_checkbox_water, ((enable & (1 << (int)P_FILTER_TYPE.WATER)) > 0));
				CheckButtonEnable(prayer_checkbox_unevolution, ((enable & (1 << (int)P_FILTER_TYPE.UNEVOLUTION)) > 0));
				CheckButtonEnable(prayer_checkbox_evolution, ((enable & (1 << (int)P_FILTER_TYPE.EVOLUTION)) > 0));
			}
			_filter_type = flag;
		}

		/// <summary>
		/// Inverse of SetFilter for the current mode. It ORs together the bit of each checked box
		/// and also stores the result in _filter_type. With nothing checked the result is 0, which
		/// fails FilterCheck for every warrior and every group test in OnPrayerFilter.
		/// </summary>
		public int GetFilter()
		{
			int result = 0;
			if (!flag_w_p)
			{
				result |= (GetCheckButton(warrior_checkbox_sword) ? (1 << (int)W_FILTER_TYPE.SWORD) : 0);
				result |= (GetCheckButton(warrior_checkbox_lsword) ? (1 << (int)W_FILTER_TYPE.LSWORD) : 0);
				result |= (GetCheckButton(warrior_checkbox_spear) ? (1 << (int)W_FILTER_TYPE.SPEAR) : 0);
				result |= (GetCheckButton(warrior_checkbox_bow) ? (1 << (int)W_FILTER_TYPE.BOW) : 0);
				result |= (GetCheckButton(warrior_checkbox_hammer) ? (1 << (int)W_FILTER_TYPE.HAMMER) : 0);
				result |= (GetCheckButton(warrior_checkbox_claw) ? (1 << (int)W_FILTER_TYPE.CLAW) : 0);
				result |= (GetCheckButton(warrior_checkbox_magic) ? (1 << (int)W_FILTER_TYPE.MAGIC) : 0);
				result |= (GetCheckButton(warrior_checkbox_sky) ? (1 << ((int)W_FILTER_TYPE.SKY - 1)) : 0);
				result |= (GetCheckButton(warrior_checkbox_wind) ? (1 << ((int)W_FILTER_TYPE.WIND - 1)) : 0);
				result |= (GetCheckButton(warrior_checkbox_fire) ? (1 << ((int)W_FILTER_TYPE.FIRE - 1)) : 0);
				result |= (GetCheckButton(warrior_checkbox_water) ? (1 << ((int)W_FILTER_TYPE.WATER - 1)) : 0);
			}
			else
			{
				result |= (GetCheckButton(prayer_checkbox_grassland) ? (1 << (int)P_FILTER_TYPE.GRASSLAND) : 0);
				result |= (GetCheckButton(prayer_checkbox_forest) ? (1 << (int)P_FILTER_TYPE.FOREST) : 0);
				result |= (GetCheckButton(prayer_checkbox_valley) ? (1 << (int)P_FILTER_TYPE.VALLEY) : 0);
				result |= (GetCheckButton(prayer_checkbox_island) ? (1 << (int)P_FILTER_TYPE.ISLAND) : 0);
				result |= (GetCheckButton(prayer_checkbox_mountain) ? (1 << (int)P_FILTER_TYPE.MOUNTAIN) : 0);
				result |= (GetCheckButton(prayer_checkbox_cave) ? (1 << (int)P_FILTER_TYPE.CAVE) : 0);
				result |= (GetCheckButton(prayer_checkbox_sky) ? (1 << (int)P_FILTER_TYPE.SKY) : 0);
				result |= (GetCheckButton(prayer_checkbox_wind) ? (1 << (int)P_FILTER_TYPE.WIND) : 0);
				result |= (GetCheckButton(prayer_checkbox_fire) ? (1 << (int)P_FILTER_TYPE.FIRE) : 0);
				result |= (GetCheckButton(prayer_checkbox_water) ? (1 << (int)P_FILTER_TYPE.WATER) : 0);
				result |= (GetCheckButton(prayer_checkbox_unevolution) ? (1 << (int)P_FILTER_TYPE.UNEVOLUTION) : 0);
				result |= (GetCheckButton(prayer_checkbox_evolution) ? (1 << (int)P_FILTER_TYPE.EVOLUTION) : 0);
			}
			_filter_type = result;
			return result;
		}

        /// <summary>
        /// The last mask written by SetFilter, GetFilter or an On*Filter handler.
        /// </summary>
        public int filter_type
        {
            get
            {
                return _filter_type;
            }
        }

        /// <summary>
        /// Loads a sort state into the widgets and the fields together. u_d true selects down and
        /// stores direction -1. For example, SetSort(true, 4) selects down and ATK.
        /// </summary>
        public void SetSort(bool u_d, int no)
		{
			SetRadioUpDown(u_d);
			if (!flag_w_p)
			{
				SetRadioWarrior(no);
			}
			else
			{
				SetRadioPrayer(no);
			}
			// Uses the same mapping as GetSort, so SetSort(true, 2) followed by GetSort returns
			// -2.
			_sort_dir = u_d ? -1 : 1;
            _sort_type = no;
		}

		/// <summary>
		/// Reads the sort page back as a signed code: the selected type times the direction, so
		/// down with LEVEL gives -2. It also updates _sort_dir and _sort_type.
		/// </summary>
		public int GetSort()
		{
			int result = 0;
			if(!flag_w_p)
			{
				result = GetRadioWarrior();
			}
			else
			{
				result = GetRadioPrayer();
			}
			_sort_dir = GetRadioUpDown() ? -1 : 1;
            _sort_type = result;
            return _sort_dir * result;
		}

        public int sort_dir
        {
            get
            {
                return _sort_dir;
            }
        }

        public int sort_type
        {
            get
            {
                return _sort_type;
            }
        }

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// Opens the warrior filter page with the last mask and all boxes enabled, routes decide to
        /// OnWarriorFilter, and saves the mask in old_state for cancel. InitFilter must come before
        /// SetFilter so that the checkboxes have been found.
        /// </summary>
        public void OpenWarriorFilter()
		{
			InitFilter(false);
			SetFilter(_filter_type, -1);
            gameObject.SetActive(true);
            onDecide = OnWarriorFilter;
            old_state = _filter_type;
		}

		/// <summary>
		/// Opens the warrior sort page on the stored direction and type, where _sort_dir != 1 means
		/// down. old_state keeps the same signed code that GetSort would return.
		/// </summary>
		public void OpenWarriorSort()
		{
			InitSort(false);
			SetSort(_sort_dir != 1, _sort_type);
			gameObject.SetActive(true);
            onDecide = OnWarriorSort;
            old_state = _sort_dir != 1 ? -_sort_type : _sort_type;
		}

        /// <summary>
        /// First key of every warrior sort. Warriors passing FilterCheck rank first (1), failing
        /// ones next (0), and those with master_warrior_id 0 last (-1), whatever the direction.
        /// Example: a passes and b fails gives 0 - 1 = -1, so a comes first.
        /// </summary>
        int SortSub(GameData.WarriorParam a, GameData.WarriorParam b)
        {
            int ad = FilterCheck(a) ? 1 : 0;
            int bd = FilterCheck(b) ? 1 : 0;
            if (a.param.master_warrior_id == 0) ad = -1;
            if (b.param.master_warrior_id == 0) bd = -1;
            int df = bd - ad;
            return df;
        }

        /// <summary>
        /// Orders id strings as numbers: the shorter string comes first, and equal lengths fall
        /// back to CompareTo. So "9" precedes "10", and "12" follows "10". Both ids must be
        /// non-null, because Length is read directly.
        /// </summary>
        public static int IdDiff(string id1,string id2)
        {
            int df = id1.Length - id2.Length;
            if (df != 0) return df;
            return id1.CompareTo(id2);
        }

        /// <summary>
        /// Takes the signed code from GetSort: the sign gives the direction and the magnitude picks
        /// the W_SORT_TYPE case. Every comparer puts SortSub's filter grouping first, so the
        /// direction only reorders items within those groups. Afterwards it records the type and
        /// direction and raises onWarriorSort, even when no case matched and the list was left
        /// unchanged.
        /// </summary>
        public void OnWarriorSort(int no)
		{
            int dir = no < 0 ? -1 : 1;
            no = no < 0 ? -no : no;
			switch (no)
			{
				case ((int)W_SORT_TYPE.GET):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
                        int df = SortSub(a, b);
                        // GET orders by id alone, reversed when dir is -1.
                        int df2 = dir == 1 ? IdDiff(a.param.user_warriors_id, b.param.user_warriors_id) : IdDiff(b.param.user_warriors_id, a.param.user_warriors_id);
                        return df == 0 ? df2 : df;
					});
					break;
				case ((int)W_SORT_TYPE.LEVEL):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
						int df = SortSub(a, b);
                        // Stat cases compare the stat in the chosen direction, then warrior_type,
                        // then id, with the last two always ascending. Example: dir -1 with a at
                        // level 5 and b at level 8 gives 8 - 5 = 3, so the level-8 warrior comes
                        // first.
                        int df2 = dir == 1 ? a.param.warrior_level - b.param.warrior_level : b.param.warrior_level - a.param.warrior_level;
                        int df3 = a.master.warrior_type - b.master.warrior_type;
                        int df4 = IdDiff(a.param.user_warriors_id, b.param.user_warriors_id);
                        // Returns the first non-zero value of df, df2, df3 and df4.
                        return df == 0 ? df2 == 0 ? df3 == 0 ? df4 : df3 : df2 : df;
					});
					break;
				case ((int)W_SORT_TYPE.HP):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
						int df = SortSub(a, b);
                        int df2 = dir == 1 ? a.param.warrior_hp_max - b.param.warrior_hp_max : b.param.warrior_hp_max - a.param.warrior_hp_max;
                        int df3 = a.master.warrior_type - b.master.warrior_type;
                        int df4 = IdDiff(a.param.user_warriors_id, b.param.user_warriors_id);
						return df == 0 ? df2 == 0 ? df3 == 0 ? df4 : df3 : df2 : df;
					});
					break;
				case ((int)W_SORT_TYPE.ATK):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
						int df = SortSub(a, b);
                        int df2 = dir == 1 ? a.param.warrior_attack - b.param.warrior_attack : b.param.warrior_attack - a.param.warrior_attack;
						int df3 = a.master.warrior_type - b.master.warrior_type;
                        int df4 = IdDiff(a.param.user_warriors_id, b.param.user_warriors_id);
						return df == 0 ? df2 == 0 ? df3 == 0 ? df4 : df3 : df2 : df;
					});
					break;
				case ((int)W_SORT_TYPE.DEF):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
						int df = SortSub(a, b);
                        int df2 = dir == 1 ? a.param.warrior_defense - b.param.warrior_defense : b.param.warrior_defense - a.param.warrior_defense;
						int df3 = a.master.warrior_type - b.master.warrior_type;
                        int df4 = IdDiff(a.param.user_warriors_id, b.param.user_warriors_id);
						return df == 0 ? df2 == 0 ? df3 == 0 ? df4 : df3 : df2 : df;
					});
					break;
				case ((int)W_SORT_TYPE.PARTY):
					w_sort_list.Sort(delegate(GameData.WarriorParam a, GameData.WarriorParam b)
					{
						int df = SortSub(a, b);
						int df2 = GameData.CheckPartyWarrior(a.param.user_warriors_id);
						int df3 = GameData.CheckPartyWarrior(b.param.user_warriors_id);
                        // A warrior for whom CheckPartyWarrior returns 0 or less is ranked as 100.
                        // With dir 1, df3 - df2 puts the larger value first, so warriors outside
                        // the party lead. With dir -1, party values run upward and outsiders
                        // trail. Example: dir -1, a at 1, b outside gives 1 - 100 = -99, so a
                        // comes first.
                        df2 = df2 > 0 ? df2 : 100;
                        df3 = df3 > 0 ? df3 : 100;
                        var df5 = dir == 1 ? df3 - df2 : df2 - df3;
						int df6 = 0;
                        // In this case ties fall back to id in descending order, unlike the other
                        // cases.
                        int df4 = IdDiff(b.param.user_warriors_id, a.param.user_warriors_id);
						return df == 0 ? df5 == 0 ? df6 == 0 ? df4 : df6 : df5 : df;
					});
					break;
			}
			// Stored after sorting; the comparers used the local dir, not _sort_dir.
			_sort_type = no;
            _sort_dir = dir;
            if (onWarriorSort != null) onWarriorSort();
		}

		/// <summary>
		/// A warrior passes only if both its type bit (warrior_type - 1) and its element bit
		/// ((warrior_attribute + 7) % 32) are set. Example: type 3 with attribute 2 needs bits 2
		/// (SPEAR) and 9 (FIRE). Subtraction binds tighter than the shift, so 1 &lt;&lt; col-1
		/// means 1 &lt;&lt; (col - 1).
		/// </summary>
		private bool FilterCheck(GameData.WarriorParam param)
		{
			int col = param.master.warrior_type;
			bool b = ((_filter_type & (1 << col-1)) > 0);
			int attr = param.param.warrior_attribute;
			b = b && ((_filter_type & (1 << (attr + 7) % 32)) > 0);
			return b;
		}

        /// <summary>
        /// Applies a warrior mask. It stores the mask, reports each warrior's result through
        /// onWarriorFilter, then re-sorts with the stored type and direction so that passing
        /// warriors move to the front.
        /// </summary>
        public void OnWarriorFilter(int flag)
		{
			_filter_type = flag;
			foreach(var param in w_sort_list)
			{
				var b = FilterCheck(param);
                if (onWarriorFilter != null) onWarriorFilter(param, b);
			}
			// The re-sort is needed because SortSub groups by FilterCheck, which reads the new
			// _filter_type.
			OnWarriorSort(_sort_dir != 1 ? -_sort_type : _sort_type);
		}

        /// <summary>
        /// Prayer counterpart of OpenWarriorFilter; decide goes to OnPrayerFilter.
        /// </summary>
        public void OpenPrayerFilter()
		{
			InitFilter(true);
			SetFilter(_filter_type, -1);
			gameObject.SetActive(true);
            onDecide = OnPrayerFilter;
            old_state = _filter_type;
		}

		/// <summary>
		/// Prayer counterpart of OpenWarriorSort; decide goes to OnPrayerSort with the same signed
		/// code.
		/// </summary>
		public void OpenPrayerSort()
		{
			InitSort(true);
			SetSort(_sort_dir != 1, _sort_type);
			gameObject.SetActive(true);
            onDecide = OnPrayerSort;
            old_state = _sort_dir != 1 ? -_sort_type : _sort_type;
		}

		/// <summary>
		/// Prayer filtering does not use FilterCheck, and prayer sorting does not group by the
		/// result, so this only reports each prayer through onPrayerFilter and then re-sorts with
		/// the stored type and direction.
		/// </summary>
		public void OnPrayerFilter(int flag)
		{
			_filter_type = flag;
			foreach (var param in p_sort_list)
			{
				// prayer_group 1 maps to bit 0, and a group of 0 or less also maps to bit 0. For
				// example, group 3 checks bit 2, VALLEY.
				int group = param.master.prayer_group > 0 ? param.master.prayer_group - 1 : 0;
				bool b = ((flag & (1 << group)) > 0);
				// Only unchecked element bits exclude anything. Clearing bit i removes prayers
				// whose prayer_groupgene1 equals i - 5, so clearing bit 8 (FIRE) drops gene 3. A
				// gene outside 1 to 4 is never excluded here.
				for (int i = 6; i < 10; ++i)
				{
                    if ((flag & (1 << i)) == 0)
                    {
                        b = b && (param.master.prayer_groupgene1 - 1 != i - 6);
                    }
                }
				// With both evolution bits cleared, no prayer with a real master id passes,
				// because it would need an evolution level both above 0 and equal to 0.
				if ((flag & (1 << (int)P_FILTER_TYPE.UNEVOLUTION)) == 0)
				{
					b = b && (param.param.prayer_evolution_level > 0);
				}
				if ((flag & (1 << (int)P_FILTER_TYPE.EVOLUTION)) == 0)
				{
					b = b && (param.param.prayer_evolution_level == 0);
				}
				// A prayer with master_prayer_id 0 is reported as passing whatever the mask.
				b = b || param.master.master_prayer_id == 0;
                if (onPrayerFilter != null) onPrayerFilter(param, b);
			}
			OnPrayerSort(_sort_dir != 1 ? -_sort_type : _sort_type);
        }

		/// <summary>
		/// Takes a signed code like OnWarriorSort, but stores _sort_dir before sorting, because
		/// PrayerSortSub reads that field for the direction. Storing it afterwards would sort with
		/// the previous direction. Each case supplies only an ascending key difference. Placement
		/// of master id 0, the direction and the tie-breaks are left to PrayerSortSub.
		/// </summary>
		public void OnPrayerSort(int no)
		{
            int dir = no < 0 ? -1 : 1;
			no = no < 0 ? -no : no;
            _sort_type = no;
            _sort_dir = dir;
			switch (no)
			{
				case ((int)P_SORT_TYPE.GET):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						// GET compares user ids; equal ids go on to PrayerSortSub's remaining
						// keys.
						var df = IdDiff(a.param.user_prayers_id, b.param.user_prayers_id);
						return PrayerSortSub(a,b, df);
					});
					break;
				case ((int)P_SORT_TYPE.LEVEL):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.prayer_level - b.param.prayer_level);
					});
					break;
				case ((int)P_SORT_TYPE.REARITY):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.master.prayer_rarity - b.master.prayer_rarity);
					});
					break;
				case ((int)P_SORT_TYPE.SEED):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
                        // Unevolved prayers get -1 and evolved ones get their life_seed length (0
                        // when null), so ascending order puts unevolved prayers first. Example:
                        // evolved with length 3 against unevolved gives 3 - (-1) = 4.
                        int aa = a.param.prayer_evolution_level > 0 ? (a.param.life_seed != null ? a.param.life_seed.Length : 0) : -1;
                        int bb = b.param.prayer_evolution_level > 0 ? (b.param.life_seed != null ? b.param.life_seed.Length : 0) : -1;
						return PrayerSortSub(a,b, aa-bb);
					});
					break;
				case ((int)P_SORT_TYPE.NATION):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						// The operands are swapped, so the ascending direction lists the higher
						// prayer_group first.
						return PrayerSortSub(a,b, b.master.prayer_group - a.master.prayer_group);
					});
					break;
				case ((int)P_SORT_TYPE.ATK):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						// Attack, and defense below, sort on the base value plus the skill value.
						int aa = a.param.prayer_attack + a.param.skill_attack;
						int bb = b.param.prayer_attack + b.param.skill_attack;
						return PrayerSortSub(a,b, aa - bb);
					});
					break;
				case ((int)P_SORT_TYPE.DEF):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						int aa = a.param.prayer_defense + a.param.skill_defense;
						int bb = b.param.prayer_defense + b.param.skill_defense;
						return PrayerSortSub(a,b, aa - bb);
					});
					break;
				case ((int)P_SORT_TYPE.RUN):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_run - b.param.skill_run);
					});
					break;
				case ((int)P_SORT_TYPE.JUMP):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_jump - b.param.skill_jump);
					});
					break;
				case ((int)P_SORT_TYPE.SWIM):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_swim - b.param.skill_swim);
					});
					break;
				case ((int)P_SORT_TYPE.CRASH):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_crash - b.param.skill_crash);
					});
					break;
				case ((int)P_SORT_TYPE.CLIMB):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_climb - b.param.skill_climb);
					});
					break;
				case ((int)P_SORT_TYPE.CRITICAL):
					p_sort_list.Sort(delegate(GameData.PrayerParam a, GameData.PrayerParam b)
					{
						return PrayerSortSub(a,b, a.param.skill_critical - b.param.skill_critical);
					});
					break;
			}
            if (onPrayerSort != null) onPrayerSort();
        }

    	/// <summary>
    	/// Full prayer comparison. Master id 0 goes last regardless of direction. Then come the
    	/// case's key in the current direction, master_prayer_id ascending, evolution level
    	/// descending, prayer_level descending, and finally user id through IdDiff. Only the key
    	/// follows _sort_dir. Example: equal keys and master ids with evolution levels 0 and 2
    	/// return 2 - 0 = 2, so the evolved one comes first.
    	/// </summary>
    	private int PrayerSortSub( GameData.PrayerParam a, GameData.PrayerParam b, int diff ) {
    		var prayer_id1 = a.param.master_prayer_id;
    		var prayer_id2 = b.param.master_prayer_id;
    		var prayer_id = prayer_id1 - prayer_id2;
    		var prayer_lvl = a.param.prayer_evolution_level;
    		var prayer_lvl2 = b.param.prayer_evolution_level;
    		var prayer_lvl3 = prayer_lvl2 - prayer_lvl;
    		var prayer_level = a.param.prayer_level;
    		var prayer_level2 = b.param.prayer_level;
    		var prayer_level3 = prayer_level2 - prayer_level;
    		var prayer_no = a.param.user_prayers_id;
    		var prayer_no2 = b.param.user_prayers_id;
            // aim and bim are -1 for master id 0. If a has id 0 and b a real id, the result is 0 -
            // (-1) = 1, which places a after b.
            int aim = prayer_id1 == 0 ? -1 : 0;
            int bim = prayer_id2 == 0 ? -1 : 0;
            var im = bim - aim;
            if (im != 0) return im;
            // diff is negated for direction -1, so a key difference of 5 becomes -5.
            var cif = _sort_dir == 1 ? diff : -diff;
            if (cif != 0) return cif;
            if (prayer_id != 0) return prayer_id;
			if (prayer_lvl3 != 0) return prayer_lvl3;
            if (prayer_level3 != 0) return prayer_level3;
            var no = IdDiff(prayer_no,prayer_no2);
			return no;
    	}

    	/// <summary>
    	/// Shorter variant of PrayerSortSub: master id 0 last, then the key in the current
    	/// direction, then user id ascending, without the master id and level tie-breaks.
    	/// </summary>
    	private int PrayerSortSubGet( GameData.PrayerParam a, GameData.PrayerParam b, int diff ) {
    		var prayer_id1 = a.param.master_prayer_id;
    		var prayer_id2 = b.param.master_prayer_id;
    		var prayer_id = prayer_id1 - prayer_id2;
    		var prayer_no = a.param.user_prayers_id;
    		var prayer_no2 = b.param.user_prayers_id;
    		int aim = prayer_id1 == 0 ? -1 : 0;
    		int bim = prayer_id2 == 0 ? -1 : 0;
    		var im = bim - aim;
    		var cif = _sort_dir == 1 ? diff : -diff;
            var no = IdDiff(prayer_no,prayer_no2);
            if (im != 0) return im;
            if (cif != 0) return cif;
            return no;
    	}

		

        /// <summary>
        /// Instantiates the dialog prefab, makes sure it carries a SortFilter, runs Init and leaves
        /// the object inactive. Show and an Open* method are then needed to display it. The object
        /// is active while the component is added, so Awake may already have run Init. The explicit
        /// call repeats the same lookups and bindings.
        /// </summary>
        public static SortFilter create()
        {
            var go = Util.ResourceInstantiate<GameObject>("UI/DialogSortfilter", true);
            go.SetActive(true);
            var sf = Util.AddComponentIfNotExist<SortFilter>(go);
            sf.Init();
            go.SetActive(false);
            return sf;
        }

        /// <summary>
        /// Set by Show. Close uses _dialog and does nothing before Show has run.
        /// </summary>
        Dialog _dialog;
        DialogParent _dialogParent;

        /// <summary>
        /// Attaches the dialog to dialogParent. If none is given, it uses a DialogParent object
        /// under the active UI Effect/UIEffectObject, creating it with unit scale and that object's
        /// layer if missing. The dialog's whole hierarchy then takes the parent's layer, a Dialog
        /// component shows it, and the parent in use is returned.
        /// </summary>
        public DialogParent Show(DialogParent dialogParent = null)
        {
            if (dialogParent == null) {
                // DialogUIEffectを探してそこにDialogParentを生成
                var uiEffect = Util.FindActive ("UI Effect", true);
                var uiEffectObject = Util.Find (uiEffect, "UIEffectObject", true);
                // An existing DialogParent child is reused, so repeated calls share one object.
                var obj = Util.Find (uiEffectObject, "DialogParent", false);
                if (obj == null) {
                    obj = new GameObject ("DialogParent");
                    obj.transform.parent = uiEffectObject.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.layer = uiEffectObject.layer;
                }
                dialogParent = Prirerex.Util.AddComponentIfNotExist<DialogParent> (obj);
            }
            
            // Every child takes the parent's layer before the Dialog is shown.
            Util.SetLayerRecursive (this.gameObject, dialogParent.gameObject.layer);
            
            _dialogParent = dialogParent;
            _dialog = Util.AddComponentIfNotExist<Dialog> (gameObject);
            _dialog.Show (dialogParent);
            return _dialogParent;
        }

 
        /// <summary>
        /// Hides through the Dialog wrapper. OnDecide and OnCancel call it after they have already
        /// deactivated the object themselves.
        /// </summary>
        public void Close()
        {
            if (_dialog != null) {
                _dialog.Hide (false);
            }
        }
    }
}
