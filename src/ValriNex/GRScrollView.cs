/*
 * Builds and owns the GRPrayerSelect entries inside a GridScrollView, padded with an empty spacer
 * widget at each end. SetPrayer always clears first, clones the source item once per prayer, and
 * subscribes to each entry's detail and change events, re-raising them as onPrayerDetail and
 * onChangeSelectedPrayer. The selected prayer list is cached and rebuilt on read only after
 * something marks it dirty: Clear, an entry change, or SetPrayerSelect. The reveal animation is
 * handed to the GRScrollAnimation on the same object, with select items hidden while it plays.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;
	using Prirerex;
	using System;

	public class GRScrollView : MonoBehaviour 
	{
		private List<GRPrayerSelect>		prayerSelects;
		private GRScrollAnimation				scrollFrameShowAnim;
		private List<PrayerInfo>			mSelectedPrayerInfoList;
		private bool						updateSelectedPrayerInfoListFlg;
		
		void Awake()
		{
			scrollFrameShowAnim		= Util.GetComponent<GRScrollAnimation>(gameObject);
			prayerSelects			= new List<GRPrayerSelect>();
			gridScrollView			= Util.GetComponent<GridScrollView>(gameObject);
			mSelectedPrayerInfoList = new List<PrayerInfo>();
		}

		void Start()
		{

		}

		//==================================================
		//public 
		//==================================================

		public event Action<PrayerInfo>			onPrayerDetail;
		public event Action<bool, PrayerInfo>	onChangeSelectedPrayer;
		public event Action<bool>				onMoveScrollView;

		//==================================================
		//property
		//==================================================

		public bool					isScrollViewMoving { get; private set; }
		public GridScrollView		gridScrollView { get; private set; }



		//==================================================
		//private method
		//==================================================


		/// <summary>スクロールフレーム表示器更新準備</summary>
		public void ReadyScrollAnimation()
		{
			ShowSelectItems(false);	//選択ボタンとか表示消す.

			//スクロールフレーム表示
			scrollFrameShowAnim.ReadyScrollAnimation();
		}

		/// <summary>セット表示演出を再生する。</summary>
		public void StartScrollAnimation(Action endaction)
		{
			ShowSelectItems(false);	//選択ボタンとか表示消す.

			//スクロールフレーム表示
			scrollFrameShowAnim.StartAnimation(()=>{
				//ボタンとか再表示
				ShowSelectItems(true);
				if(endaction != null) {
					endaction();
				}
			});
		}



		/// <summary>スクロールビューの祈り人をクリア</summary>
		public void Clear()
		{
			// Marks the selection cache dirty, so the next read reflects the emptied list.
			updateSelectedPrayerInfoListFlg = true;
			
			// Turned back on because Normal mode in SetPrayer switches the UIScrollView off; each
			// new list starts with it enabled.
			gridScrollView.uiScrollView.enabled = true;
			
			//クリア
			prayerSelects.ForEach(_p => {
				// Each entry nulls its own events here, which also drops this view's subscriptions
				// to them.
				_p.Clear();
			});
			
			prayerSelects.Clear();
			gridScrollView.Clear();
			
		}

		/// <summary>スクロールビューにセット更新</summary>
		public void SetPrayer(CharacterDataMaker maker, PrayerInfo [] prayers, PrayerRescueMode mode)
		{
			//クリアしてから再設定.
			Clear();

			//スクロールビューに追加.
			gridScrollView.AddItem(DummyPrayerSelect());
			for(int i=0; i<prayers.Length; ++i) {
				// Each entry is a clone of the grid's source item, whose root must carry a
				// GRPrayerSelect.
				GRPrayerSelect prayer = Util.GetComponent<GRPrayerSelect>(gridScrollView.CloneSourceItem());
				prayer.SetPrayer(maker, prayers[i]);
				// Names follow the input index, e.g. prayer_0 for prayers[0].
				prayer.name = string.Format("prayer_{0}", i);
				prayerSelects.Add(prayer);

				gridScrollView.AddItem(prayer.gameObject);
			}
			gridScrollView.AddItem(DummyPrayerSelect());

			//detail
			foreach(var select in prayerSelects) {
				select.onDetail += OnPrayerDetail;
				select.onChange += OnChangeSelectedPrayer;
			}

			// Normal mode centres the content and turns the UIScrollView component off; any other
			// mode anchors the content at top left and leaves it enabled.
			if(mode == PrayerRescueMode.Normal) {
				gridScrollView.uiScrollView.contentPivot = UIWidget.Pivot.Center;
				gridScrollView.uiScrollView.enabled = false;
			}
			else {
				gridScrollView.uiScrollView.contentPivot = UIWidget.Pivot.TopLeft;
			}
		}

		/// <summary>スクロール表示更新</summary>
		public void RepositionResetScrollValue()
		{
			// Unlike RepositionNoResetScrollValue, this goes through GridScrollView.Reposition
			// instead of repositioning only the UIGrid.
			gridScrollView.Reposition();
		}

		public void RepositionNoResetScrollValue()
		{
			var sView			= gridScrollView.uiScrollView;
			gridScrollView.uiGrid.Reposition();
			// Repositions only the grid, then pulls the content back inside its bounds and
			// refreshes the bounds, keeping the current scroll position as far as bounds allow.
			sView.RestrictWithinBounds(false);
			gridScrollView.InvalidateBounds();
		}


		/// <summary>詳細見るやつ </summary>
		private void OnPrayerDetail(PrayerInfo prayer)
		{
			if(onPrayerDetail != null) {
				onPrayerDetail(prayer);
			}
		}

		/// <summary>祈り人を変更</summary>
		private void OnChangeSelectedPrayer(bool flg, PrayerInfo prayer)
		{
			updateSelectedPrayerInfoListFlg = true;
			if(onChangeSelectedPrayer != null) {
				onChangeSelectedPrayer(flg, prayer);
			}
		}

		/// <summary>選択してる祈り人達のリスト取得</summary>
		public List<PrayerInfo> selectedPrayerInfoList {
			get {
				// Lazy rebuild: only entries with isSelected true are collected, in list order.
				// The same list instance is returned every time, so a caller holding it sees later
				// rebuilds.
				if(updateSelectedPrayerInfoListFlg) {
					updateSelectedPrayerInfoListFlg = false;
					mSelectedPrayerInfoList.Clear();
					//スクロールビューにある祈り人の番号取得.
					prayerSelects.ForEach(_p => {
						if(_p.isSelected) {
							mSelectedPrayerInfoList.Add(_p.prayerInfo);
						}
					});
				}

				return mSelectedPrayerInfoList;
			}
		}

		/// <summary>PRAYER SELECTボタンに変更した時用</summary>
		public void SetPrayerSelect(bool flg, PrayerInfo prayer)
		{
			// Matched by reference to the PrayerInfo object; an unknown prayer is ignored and the
			// cache is left alone.
			var select = prayerSelects.Find(_p => _p.prayerInfo == prayer);
			if(select == null) {
				return;
			}

			updateSelectedPrayerInfoListFlg = true;
			// SetSelect raises no onChange, so onChangeSelectedPrayer is not fired for this
			// change, unlike a button click.
			select.SetSelect(flg);
		}

		/// <summary>祈り人リストアイテム選択用の表示/非表示</summary>
		public void ShowSelectItems(bool flg)
		{
			foreach(var v in prayerSelects) {
				v.SetShowItems(flg);
			}
		}

		/// <summary>くるくるボタンの操作を無効にする</summary>
		public void SetButtonEnabled(bool flg)
		{
			foreach(var v in prayerSelects) {
				v.SetButtonEnabled(flg);
			}
		}

		/// <summary>ドラッグによるスクロール操作を無効にする</summary>
		public void DisableScroll()
		{
			foreach(var v in prayerSelects) {
				v.DisableCenterOnClick();
			}	
		}

		/// <summary>スクロールビュー補完、生成作成したやつを折りたたむ用の要素</summary>
		private GameObject DummyPrayerSelect()
		{
			// The spacer takes the source item's widget bounds, cut to ints, e.g. 180.6 by 240.2
			// becomes 180 by 240.
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(gridScrollView.sourceItem.transform);
			var go = new GameObject();
			var widget = go.AddComponent<UIWidget>();
			widget.width = (int)bounds.size.x;
			widget.height = (int)bounds.size.y;
			return go;
		}
	}
}
