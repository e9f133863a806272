/*
 * Shows the player's achievements from the cached WebAPI achievement data, filtered by tab, and
 * lets completed pyramid-episode achievements replay their story scene. A caller gets an instance
 * from create, calls SetParam to wire the tabs and buttons and build the first list, then calls
 * Show to attach it to a DialogParent. Each tab press rebuilds the scroll view through ChangeList,
 * InitItemList and InitItem. The "god_mess" entry in GameData.param is read in SetParam to open on
 * filter 4 and is removed when the show animation ends, so SetParam must run before that point.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Prirerex;
using GeneDB;

#pragma warning disable 618

namespace Game {
	[RequireComponent(typeof(Dialog))]
	public class AchievementList : MonoBehaviour {

		private Dialog selfDialog;
		/// <summary>
		/// Set only by Show; OnBtnRevelation and OnBtnAchieveFriend open their dialogs in it, so
		/// Show must run before those buttons are used.
		/// </summary>
		private DialogParent dialogParent;

		/// <summary>
		/// Invoked by OnBtnReturn before the dialog closes, and handed on to the revelation and
		/// friend dialogs so that their return reaches the same handler.
		/// </summary>
		public Action onReturn = null;
		public Action<string> onSelectAchievement = null;

		private GridScrollView _scrollView = null;
		/// <summary>
		/// Last filter code passed to ChangeList; 1 to 4 select a filter, and any other value
		/// yields an empty list.
		/// </summary>
		private int _type = 0;

		void Awake() {
			selfDialog = Util.GetComponent<Dialog>(gameObject);
		}

		/// <summary>
		/// Finds children by path, so the prefab must contain FG/List/Tab1 to Tab4,
		/// FG/List/ScrollAchievement and the title buttons.
		/// </summary>
		public void SetParam() {
			GameObject fg       = Util.Find(this.gameObject, "FG");
			GameObject ui       = Util.Find(fg, "List");
			UIButton tab_all    = Util.FindAndGetComponent<UIButton>(ui, "Tab1");
			UIButton tab_mis    = Util.FindAndGetComponent<UIButton>(ui, "Tab2");
			UIButton tab_cmp    = Util.FindAndGetComponent<UIButton>(ui, "Tab3");
			UIButton tab_goal   = Util.FindAndGetComponent<UIButton>(ui, "Tab4");
			GeneUtil._EventDelegate.Set(tab_all.onClick,     () => OnBtnTab(1));
			GeneUtil._EventDelegate.Set(tab_mis.onClick,     () => OnBtnTab(2));
			GeneUtil._EventDelegate.Set(tab_cmp.onClick,     () => OnBtnTab(3));
			GeneUtil._EventDelegate.Set(tab_goal.onClick,    () => OnBtnTab(4));

			
			UIButton btn_home   = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_home");
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_return");
			GameObject title    = Util.Find(this.gameObject, "title/deco");
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonSe(btn_home,   GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btn_home.onClick, OnBtnHome);
			GeneUtil._EventDelegate.Set(btn_return.onClick, OnBtnReturn);

			
			UIButton btn_rev = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_revelation");
			GeneUtil.SetButtonScale(btn_rev);
			GeneUtil.SetButtonSe(btn_rev, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_rev.onClick, OnBtnRevelation );

			
			UIButton btn_rev_friend = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_achievefriend");
			GeneUtil.SetButtonScale(btn_rev_friend);
			GeneUtil.SetButtonSe(btn_rev_friend, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_rev_friend.onClick, OnBtnAchieveFriend);
		

			// The GridScrollView is added to ScrollAchievement if the prefab lacks it; ChangeList
			// below needs this field set first.
			_scrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(ui, "ScrollAchievement");

			// The key stays in GameData.param until OnDialogShowAnimationEnd removes it.
			if (GameData.param.ContainsKey("god_mess"))
			{
				ChangeList(4);
			}
			else
			{
				ChangeList(1);
			}
		}

		/// <summary>
		/// Filters the whole cached achievement_list: 3 keeps every entry, 1 keeps status 1, 2
		/// keeps status above 1, and 4 keeps status above 1 with is_pyramid_episode 1. For statuses
		/// 1, 2 and 3 with only the last a pyramid episode, filters 1, 2, 3 and 4 give 1, 2, 3 and
		/// 1 rows. The default 0 matches nothing and clears the view.
		/// </summary>
		private void ChangeList(int type = 0) {
		    _type = type;
			List<WebAPIData.AchievementList> list = WebAPI._AchievementListData.achievement_list;

			List<WebAPIData.AchievementList> newlist = new List<WebAPIData.AchievementList>();
			foreach (WebAPIData.AchievementList data in list) {
				if (type == 3 
				    || (type == 1 && data.status == 1)
				    || (type == 2 && data.status > 1)
				    || (type == 4 && data.status > 1 && data.is_pyramid_episode == 1)) {
					newlist.Add(data);
				}
			}
			InitItemList(_scrollView, newlist);
		}

		private void InitItemList( GridScrollView sv, List<WebAPIData.AchievementList> achievement_list) 
		{
			// Clearing first keeps rows from an earlier tab from staying in the view.
			sv.Clear();
			var grid = sv.uiGrid;
			int j = 0;

			foreach (var d in achievement_list) {
				GameObject item = sv.CloneSourceItem();
				InitItem(item, d);
				sv.AddItem(item);
				// Rows stack downward from y 0, and j is incremented only when naming. With
				// cellHeight 100, the third entry sits at y -200 and is named Item_0003.
				item.transform.localPosition = new Vector3(0, -grid.cellHeight * j);
				item.name = string.Format("Item_{0:D04}", ++j);
			}
			// Lets the grid lay out the rows once all of them are added.
			sv.Reposition();
		}
		
		private void InitItem(GameObject obj, WebAPIData.AchievementList achieve ) {
			GameObject reward = Util.Find(obj, "RewardItem");
			Achievement.SetReward(reward, achieve);

			UILabel miniTitlelabel = Util.FindAndGetComponent<UILabel>(obj, "AchievementMiniTitle");
			UILabel titleLabel     = Util.FindAndGetComponent<UILabel>(obj, "AchievementTitle");
			UILabel stateLabel     = Util.FindAndGetComponent<UILabel>(obj, "achievement");
			miniTitlelabel.text    = achieve.achievement_name;
			titleLabel.text        = achieve.achievement_outline;
			// Progress appears as count over max, such as 3/10, with a second fixed line below it.
			stateLabel.text        = string.Format("{0}/{1}\n達成",
			                                achieve.achievement_count,
			                                achieve.achievement_count_max
			);

			GameObject comp1    = Util.Find(obj, "Complete");
			GameObject comp2    = Util.Find(comp1, "bg");
			// Status 2 or higher marks the row complete and hides the progress label; status 3
			// also shows the bg under Complete.
			comp1.SetActive(achieve.status >= 2);
			comp2.SetActive(achieve.status == 3);
			Util.Find(obj, "achievement").SetActive(!(achieve.status >= 2));
			// Completed pyramid-episode rows swap Comp for CompAndBtn, whose play button replays
			// the episode.
			if (achieve.status > 1 && achieve.is_pyramid_episode == 1)
			{
				GameObject comobj = Util.Find(obj, "CompAndBtn");
				comobj.SetActive(true);
				Util.Find(obj, "Comp").SetActive(false);
				UIButton btn = Util.FindAndGetComponent<UIButton>(comobj, "btn_play");
				GeneUtil._EventDelegate.Set(btn.onClick, () =>
				{
					WebAPI api = new WebAPI();
					api.PyramidEpisode(1, achieve.master_achievement_id);
					// The callback reads WebAPI._PyramidEpisodeData, so it relies on the
					// PyramidEpisode request having filled it before RequestAllEnd calls back.
					api.RequestAllEnd(() =>
					{
	                    DialogParent dialogParent = null;
	                    if (dialogParent == null)
	                    {
	                        // Finds the shared DialogParent holder under UI Effect/UIEffectObject,
	                        // or creates it there. CmDialog.Show uses the same lookup when it is
	                        // given no parent.
	                        GameObject objUiEffect = Util.FindActive("UI Effect");
	                        GameObject objEffectObject = Util.Find(objUiEffect, "UIEffectObject");
	                        GameObject objDialogParent = Util.Find(objEffectObject, "DialogParent", false);

	                        if (objDialogParent == null)
	                        {
	                            objDialogParent = new GameObject("DialogParent");
	                            objDialogParent.transform.parent = objEffectObject.transform;
	                            objDialogParent.transform.localScale = Vector3.one;
	                        }
	                        dialogParent = Util.AddComponentIfNotExist<DialogParent>(objDialogParent);
	                    }
	                    SkitDialog skitdialog = SkitDialog.MakeSkitDialogFromScript(WebAPI._PyramidEpisodeData.episode_text);
	                    skitdialog.Show(dialogParent, WebAPI._PyramidEpisodeData.episode_text, MasterPrayer.ByPrayerID, () => { });

					});
				});
			}

			// Each row's bg gets a PressCheck; here its action does nothing.
			PressCheck check = Util.FindAndAddComponentIfNotExist<PressCheck>(obj, "bg");
			check.action = () => { };
		}
		
		
		/// <summary>
		/// Fires action on release only if no drag arrived since the press, so dragging the list is
		/// not taken as a tap.
		/// </summary>
		public class PressCheck : MonoBehaviour {
			public Action action = null;
			
			/// <summary>
			/// Static, so it holds the last press state seen by any PressCheck instance.
			/// </summary>
			public static bool _pressed = false;
			
			private bool _drag = false;
			void OnPress(bool pressed) {
				if (pressed) {
					_drag = false;
				}
				else if(!_drag && action != null) {
					action();
				}
				_pressed = pressed;
			}
			
			void OnDrag(Vector2 delta) {
				_drag = true;
			}
		}
		
		/// <summary>
		/// Only status 2 entries are selectable; their user_achievements_id goes to
		/// onSelectAchievement and the dialog closes.
		/// </summary>
		private void OnBtnList( WebAPIData.AchievementList achieve ) {
			if( achieve.status == 2 ) {
				string achievement_id = achieve.user_achievements_id;

				if( onSelectAchievement != null ) {
					onSelectAchievement (achievement_id);
				}

				selfDialog.HideAndDestroy();
			}
		}

		/// <summary>
		/// Asks the FadeTask under the root task node to switch to the HomeTask.
		/// </summary>
		private void OnBtnHome() {
			TaskRootNode trn = Root.Get().taskRootNode;
			FadeTask fadetask = trn.GetChild<FadeTask>();
			fadetask.SetCurrentTo(trn.GetChild<HomeTask>(), null);
		}

		private void OnBtnReturn() {
			if ( onReturn != null ) {
				onReturn();
			}
			selfDialog.HideAndDestroy();
		}
		
		/// <summary>
		/// Closes this dialog first, then opens RevelationList in the same DialogParent and passes
		/// onReturn along.
		/// </summary>
		private void OnBtnRevelation() {
			selfDialog.HideAndDestroy ();

			RevelationList dialog = RevelationList.create ();
			dialog.SetParam ();
			dialog.onReturn = onReturn;
			dialog.Show (dialogParent);
		}

		/// <summary>
		/// Same hand-off as OnBtnRevelation, but SetParam and onReturn are set in the callback
		/// given to LoadAndShow.
		/// </summary>
		private void OnBtnAchieveFriend(){

			selfDialog.HideAndDestroy ();

			FriendAchievementList.LoadAndShow(dialogParent, (FriendAchievementList dialog)=>{
				dialog.SetParam();
				dialog.onReturn = onReturn;
			});
		}
		
		private void OnBtnTab( int no ) {
			ChangeList( no );
		}

		public void Show(DialogParent dialogparent) {
			dialogParent = dialogparent;
			// Copies the parent's layer onto every child before showing.
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			selfDialog.Show(dialogparent);
		}

		/// <summary>
		/// Removing the key makes later openings start on filter 1; the Tab4 toggle is selected to
		/// match the list SetParam built.
		/// </summary>
		void OnDialogShowAnimationEnd() {
			//お神酒からの遷移の場合
			if (GameData.param.ContainsKey("god_mess"))
			{
				GameData.param.Remove("god_mess");
				GameObject fg = Util.Find(this.gameObject, "FG");
				GameObject ui = Util.Find(fg, "List");
				UIToggle tab_friend = Util.FindAndGetComponent<UIToggle>(ui, "Tab4");
				tab_friend.value = true;
			}
		}



		void Start () {
		}
		
		void Update () {
		}
		
		/// <summary>
		/// Instantiates the prefab from Resources and adds the component if the prefab lacks it;
		/// callers then use SetParam and Show.
		/// </summary>
		public static AchievementList create() {
			GameObject dialogObj = Util.ResourceInstantiate<GameObject>("Dialog/Achievement/AchievementList");
			AchievementList dialog = Util.AddComponentIfNotExist<AchievementList>(dialogObj);
			return dialog;
		}
	}
}
