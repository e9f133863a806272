/*
 * Lists the cached ordeals in a scrolling grid with three tabs and several title buttons. SetParam
 * wires the tabs, home, return and the two achievement buttons, finds the scroll view and shows
 * tab 1. ChangeList filters WebAPI._OrdealListData by type, sorts it and rebuilds the rows. Each
 * row gets a PressCheck, so a tap that is not a drag calls OnBtnList, which hands the ordeal id to
 * onSelectRevelation. Show stores the DialogParent that the achievement buttons later pass on, so
 * it must run before they are pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class RevelationList : MonoBehaviour
	{
		Dialog selfDialog;
		/// <summary>
		/// Assigned only in Show; the achievement handlers open their dialogs on it.
		/// </summary>
		DialogParent dialogParent;

		public System.Action onReturn;
		/// <summary>
		/// Receives the user_ordeal_id of a tapped ordeal that is not yet claimed and still has
		/// time remaining.
		/// </summary>
		public System.Action<string> onSelectRevelation;

		GridScrollView _scrollView;
		/// <summary>
		/// Holds the filter last passed to ChangeList: 0 for all, otherwise an ordeal_type.
		/// </summary>
		int _type;

		/// <summary>
		/// NGUI sends OnPress and OnDrag to the row; a release fires action only if no drag arrived
		/// between press and release, so scrolling the list does not select a row.
		/// </summary>
		public class PressCheck : MonoBehaviour
		{
			public System.Action action;

			/// <summary>
			/// Static, so every row shares it; it records whether the latest press event on any row
			/// was a press or a release.
			/// </summary>
			public static bool _pressed = false;
			bool _drag = false;

			void OnPress( bool pressed ){
				if (pressed) {
					// A new press clears the drag flag left over from the previous gesture.
					_drag = false;
				} else {
					if( _drag == false && action != null ){
						action();
					}
				}
				_pressed = pressed;
			}

			void OnDrag(Vector2 delta) {
				_drag = true;
			}
		}

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);
		}

		public void SetParam()
		{
			var fg = Util.Find(gameObject, "FG");
			
			var obj_list = Util.Find(fg, "List");

			var tab1 = Util.FindAndGetComponent<UIButton>(obj_list, "Tab1");
			var tab2 = Util.FindAndGetComponent<UIButton>(obj_list, "Tab2");
			var tab3 = Util.FindAndGetComponent<UIButton>(obj_list, "Tab3");

			GeneUtil._EventDelegate.Set(
				tab1.onClick,
				() => {
					// Tab 1 passes filter 1; OnBtnTab maps tab 3 to 0.
					this.OnBtnTab(1);
				});
			GeneUtil._EventDelegate.Set(
				tab2.onClick,
				() => {
					this.OnBtnTab(2);
				});
			GeneUtil._EventDelegate.Set(
				tab3.onClick,
				() => {
					this.OnBtnTab(3);
				});

			var home   = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_home");
			var return_ = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_return");
			var deco = Util.Find(this.gameObject, "title/deco");

			GeneUtil.SetButtonScale(home);
			GeneUtil.SetButtonScale(return_);
			GeneUtil.SetButtonSe(home, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(return_, GeneSound.SE.CANCEL, false);

			GeneUtil._EventDelegate.Set(
				home.onClick,
				() => {
					this.OnBtnHome();
				} );
			GeneUtil._EventDelegate.Set(
				return_.onClick,
				() => {
					this.OnBtnReturn();
				} );

			// お告げ達成度
			var achieve = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_achieve");
			GeneUtil.SetButtonScale(achieve);
			GeneUtil.SetButtonSe(achieve, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(
				achieve.onClick,
				() => {
					this.OnBtnAchieve();
				} );
			
			// フレンドお告げ達成度
			var achieveFriend = Util.FindAndGetComponent<UIButton>(this.gameObject, "title/btn_achievefriend");
			GeneUtil.SetButtonScale(achieveFriend);
			GeneUtil.SetButtonSe(achieveFriend, GeneSound.SE.CLICK, false);
			GeneUtil._EventDelegate.Set(
				achieveFriend.onClick,
				() => {
					this.OnBtnAchieveFriend();
				} );

			// The component is added if the ScrollDaily object lacks it; all three tabs reuse this
			// one scroll view.
			_scrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(obj_list, "ScrollDaily");
			ChangeList (1);
		}

		void ChangeList(int type = 0)
		{
			_type = type;

			var ordeals = WebAPI._OrdealListData.ordeal_list;
			var list = new List<WebAPIData.OrdealList>();

			foreach (var ordeal in ordeals) {
				// Type 0 keeps every ordeal; any other value keeps only ordeals with that exact
				// type.
				if (type == 0 || ordeal.ordeal_type == type) {
					list.Add (ordeal);
				}
			}

			// Sorts by ordeal_type ascending, then by SortFilter.IdDiff of the ids, so on the all
			// tab every type 1 row comes before the type 2 rows.
			list.Sort( (a,b) =>{
				int ret = a.ordeal_type - b.ordeal_type;
				if( ret != 0 ){ return ret; }
				ret = SortFilter.IdDiff(a.user_ordeal_id, b.user_ordeal_id);
				return ret;
			});

			this.InitItemList (_scrollView, list);
		}

		void InitItemList(GridScrollView sv, List<WebAPIData.OrdealList> ordeal_list)
		{
			// Clearing first removes the previous tab's rows before the new ones are cloned.
			sv.Clear();
			var grid = sv.uiGrid;
			
			int n = 0;
			foreach (var ordeal in ordeal_list) {
				var obj = sv.CloneSourceItem();
				InitItem(obj, ordeal);
				sv.AddItem(obj);
				// Rows stack downward by cellHeight because n is read before it is incremented:
				// the first row is at y 0, the second at -cellHeight, and so on.
				var lp = new Vector3(0, -grid.cellHeight * n);
				obj.transform.localPosition = lp;
				// Names count from 1 with four digits, e.g. Item_0001, Item_0002.
				obj.name = string.Format ("Item_{0:D04}", ++n);
			}
			
			// UIDraggablePanel に反映
			sv.Reposition();
		}

		void InitItem(GameObject obj, WebAPIData.OrdealList ordeal)
		{
			// お告げ報酬
			var reward = Util.Find(obj, "RewardItem");
			// The same reward helper fills the popup in RevelationDialog.
			Revelation.SetReward(reward, ordeal);

			// お告げ本文
			var message = Util.FindAndGetComponent<UILabel>(obj, "RevelationTitle");

			message.text = ordeal.ordeal_message;

			// 達成度の分数表示
			var labelAchievement = Util.FindAndGetComponent<UILabel>(obj, "achievement");
			// Shows progress as count over max, e.g. 3/5 on the first line.
			labelAchievement.text = string.Format ("{0}/{1}\n達成", ordeal.ordeal_count, ordeal.ordeal_count_max);

			var daily  = Util.Find(obj, "Daily");
			var weekly = Util.Find(obj, "Weekly");

			
			// 表示
			if (ordeal.ordeal_type == 1){
				
				// Both branches register OnEndTerm, so the row is marked expired when its
				// countdown runs out.
				var timelimit = Util.FindAndGetComponent<UILabel>(daily, "TimelimitDaily");
				Revelation.SetTerm(
					timelimit,
					ordeal.ordeal_transmission_term,
					() => {
				   		this.OnEndTerm(obj, ordeal);
					});
				
				// The countdown label is visible only while status is 1.
				timelimit.gameObject.SetActive(ordeal.status == 1);

				var category = Util.Find(daily, "Category");
				Revelation.SetCategory(category, ordeal.ordeal_category);

			}else{
				
				// Every type other than 1 fills the Weekly subtree, but only type 2 makes that
				// subtree visible below.
				var timelimit = Util.FindAndGetComponent<UILabel>(weekly, "TimelimitWeekly");
				Revelation.SetTerm(
					timelimit,
					ordeal.ordeal_transmission_term,
					() => {
						this.OnEndTerm(obj, ordeal);
					});

				timelimit.gameObject.SetActive(ordeal.status == 1);
				
				var category = Util.Find(weekly, "Category");
				Revelation.SetCategory(category, ordeal.ordeal_category);

			}

			// A type other than 1 or 2 leaves both subtrees hidden.
			daily.SetActive(ordeal.ordeal_type == 1);
			weekly.SetActive(ordeal.ordeal_type == 2);


			var status_complete = Util.Find(obj, "Complete");
			var bg_temp = Util.Find(status_complete, "bg");

			// Status 2 or higher shows the Complete overlay; its bg appears only at status 3, the
			// value RevelationDialog.Show writes after claiming.
			status_complete.SetActive (ordeal.status >= 2);
			bg_temp.SetActive (ordeal.status == 3);

			// 報酬取得済み-> 完了 / ゲージ非表示
			var achievement = Util.Find(obj, "achievement");
			// The progress text is hidden exactly when the Complete overlay is shown.
			achievement.SetActive(!(ordeal.status >= 2));

			// 有効期限切れ
			var end_term = Util.Find(obj, "end_term");
			// Only a remaining value of exactly 0 marks the row expired; OnEndTerm sets that value
			// when the countdown finishes.
			end_term.SetActive(ordeal.ordeal_transmission_remain == 0);

			// タップで選択
			var press = Util.AddComponentIfNotExist<PressCheck>(obj);
			press.action = () => {
				this.OnBtnList(ordeal);
			};
		}

		void OnEndTerm(GameObject obj, WebAPIData.OrdealList ordeal)
		{
			// Zeroing remain on the cached ordeal blocks selection in OnBtnList and keeps the
			// expired mark when the list is rebuilt.
			ordeal.ordeal_transmission_remain = 0;

			var end_term = Util.Find(obj, "end_term");
			end_term.SetActive(true);
		}
		void OnBtnList(WebAPIData.OrdealList ordeal)
		{

			// Claimed ordeals (status 3) and expired ones ignore the tap; any other ordeal passes
			// its id on and closes the list.
			if (ordeal.status < 3 && ordeal.ordeal_transmission_remain > 0) {

				string selected_revelation = ordeal.user_ordeal_id;
				if (onSelectRevelation != null) {
					onSelectRevelation.Invoke(selected_revelation);
				}

				selfDialog.HideAndDestroy();
			}
		}		

		void OnBtnHome()
		{
			TaskRootNode TaskRoot = Root.Get().taskRootNode;

			// Switches the fade task to the home task; this dialog is not destroyed here.
			FadeTask path = TaskRoot.GetChild<FadeTask>(true);

			path.SetCurrentTo(TaskRoot.GetChild<HomeTask>(true));		
		}

		void OnBtnReturn()
		{
			if (onReturn != null) {
				onReturn.Invoke();
			}
			
			selfDialog.HideAndDestroy();
		}

		void OnBtnAchieve()
		{
			// The list closes first; the achievement list inherits onReturn, so returning from it
			// reaches the same handler.
			selfDialog.HideAndDestroy();

			var achievementList = AchievementList.create();
			achievementList.SetParam();
			achievementList.onReturn = onReturn;
			
			achievementList.Show(dialogParent);
		}
		void OnBtnAchieveFriend()
		{
			selfDialog.HideAndDestroy();
			
			// The friend list loads before showing; the callback receives that dialog to set it
			// up.
			FriendAchievementList.LoadAndShow(
				dialogParent,
				(FriendAchievementList dialog) => {
					dialog.SetParam();
					dialog.onReturn = onReturn;
				} );
		}

		void OnBtnTab(int no)
		{
			// Tab 3 maps to filter 0, so it lists every type.
			this.ChangeList(no==3 ? 0 : no);
		}

		public void Show(DialogParent dialogparent)
		{
			dialogParent = dialogparent;
			// Puts the whole hierarchy on the parent's layer so it renders with the parent.
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);

			selfDialog.Show(dialogparent);
		}

		#region MonoBehaviour functions

		void Start()
		{
		}

		void Update()
		{
		}

		#endregion

		//---------------------------------
		#region factory functions

		public static RevelationList create()
		{
			// Instantiates the list prefab and adds the component only if it is missing.
			GameObject dialog_prefab = Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationList");
			var dialog = Util.AddComponentIfNotExist<RevelationList>(dialog_prefab.gameObject);
			return dialog;
		}
		#endregion
	}
}
