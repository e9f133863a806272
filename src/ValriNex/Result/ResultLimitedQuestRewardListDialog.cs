/*
 * Builds a scrollable list of reward rows for an event item. Each row is marked as already
 * received, newly received, next, or not yet received. The list scrolls to the relevant row, and
 * after the show animation a stamp animation plays over the newly received rows. Show clones one
 * row per reward, classifies the rows by startIndex and itemGetCount, collects the new rows into
 * dialogItemList, and opens the dialog. OnDialogShowAnimationEnd then runs StampAnimation on
 * frameCoroutine, which OnDestroy clears. The close button calls the end callback once and then
 * hides; HideAndDestroy drops the callback without calling it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;
using System;


/// <summary>
/// リザルト時のイベントアイテム交易リスト表示
/// </summary>
namespace ValriNex.Result
{
	public class ResultLimitedQuestRewardListDialog : MonoBehaviour {

		public GameObject targetObject;
		public Vector3 moveOffset;

		Dialog dialog;			// ダイアログ
		GridScrollView gridScrollView;	// リスト

		RewardListHeader rewardListHeader;

		UIButton buttonClose;	// 閉じるボタン

		Action endAction;
		/// <summary>
		/// Rows received in this result, in list order; StampAnimation walks them after the show
		/// animation.
		/// </summary>
		List<RewardListDialogItem> dialogItemList;
		FrameCoroutine frameCoroutine;

		void Awake() {
			dialogItemList = new List<RewardListDialogItem>();
			frameCoroutine = new FrameCoroutine();
			dialog = Util.GetComponent<Dialog>( gameObject );
			gridScrollView = Util.FindAndGetComponent<GridScrollView>( gameObject, "List" );
			buttonClose = Util.FindAndGetComponent<UIButton>( gameObject, "ButtonClose" );
			buttonClose.gameObject.SetActive( true );
			EventDelegate.Set( buttonClose.onClick, OnClickButtonClose );
			rewardListHeader = Util.FindAndGetComponent<RewardListHeader>( gameObject, "Header" );
		}

		void OnDestroy() {
			if( frameCoroutine != null ) {
				frameCoroutine.Clear();
			}
		}

		void OnDialogShowAnimationEnd() {
			frameCoroutine.Start( StampAnimation() );
		}

		#region Public

		public void Show( DialogParent dlgparent, ItemInfo eventiteminfo, int itemnum, LimitedQuestRewardList rewardlist, Action endaction ) {
			// Matches the dialog's layer to its parent so the cloned rows render with the same
			// camera.
			Util.SetLayerRecursive( gameObject, dlgparent.gameObject.layer );
			
			List<RewardListDialogItem> itemlist = new List<RewardListDialogItem>();
			GameObject nextItem = null;
			endAction = endaction;
			
			int itemCount = 1;
			foreach( var d in rewardlist.allDataList ) {
				GameObject go = gridScrollView.CloneSourceItem();
				RewardListDialogItem item = Util.GetComponent<RewardListDialogItem>( go );
				item.SetItemInfo( d.info, eventiteminfo, d.eventItemNum );
				itemlist.Add( item );
				gridScrollView.AddItem( go );
				// Names are numbered from 1 with two digits, so the third row becomes "item_03".
				go.name = string.Format("item_{0:00}", itemCount++);
			}
			// Example with six rows, startIndex 2 and itemGetCount 3: rows 0 and 1 are Complete,
			// rows 2 to 4 are Normal and queued for the stamp, row 5 is Next. Rows after the Next
			// one are also Normal.
			for( int i = 0; i < itemlist.Count; i++ ) {
				if( i < rewardlist.startIndex ) {
					// もらい済み
					itemlist[i].SetBGType( RewardListDialogItem.BGType.Complete );
				}
				else if( i == rewardlist.startIndex + rewardlist.itemGetCount ) {
					// 次の報酬
					itemlist[i].SetBGType( RewardListDialogItem.BGType.Next );
					nextItem = itemlist[i].gameObject;
				}
				else {
					// アクティブだけど未取得
					itemlist[i].SetBGType( RewardListDialogItem.BGType.Normal );
				}
				if( i >= rewardlist.startIndex && i < rewardlist.startIndex + rewardlist.itemGetCount ) {
					dialogItemList.Add( itemlist[i] );
				}
			}

			// Hides the arrow on the final row, since no row follows it.
			if( itemlist.Count > 0 ) {
				itemlist[itemlist.Count - 1].SetArrowVisible( false );
			}

			rewardListHeader.SetHeader( eventiteminfo, itemnum );
			// Reposition must run before scrolling so the row bounds used by ScrollToBottom are
			// laid out.
			gridScrollView.Reposition();

			if( nextItem != null ) {
				// 最初のが次受け取る報酬の場合どこまでもスクロールしないといけないので
				ScrollToBottom( nextItem );
			}
			else if( itemlist.Count > 0 ) {
				// 最初の数項目が取得済みで次受け取る報酬が下にある可能性もあるので無条件に末尾まで移動する
				ScrollToBottom( itemlist[itemlist.Count - 1].gameObject );
			}

			dialog.Show( dlgparent );
		}

		/// <summary>
		/// Shifts the panel vertically so the item's bottom edge lines up with the bottom of the
		/// clip area. The shift is clamped so the content never leaves its drag bounds. The panel
		/// moves up while its clip offset moves down by the same amount, so the rows scroll and the
		/// visible window stays in place.
		/// </summary>
		public void ScrollToBottom( GameObject item ) {
			// 表示エリア
			UIPanel panel = gridScrollView.panel;
			UIScrollView scrollView = gridScrollView.uiScrollView;
			Vector4 clipRegion = panel.finalClipRegion;
			Bounds dragBounds = scrollView.bounds;

			// オブジェクトを表示エリアの底に持って行くのに必要な移動量
			if( dragBounds.size.y < clipRegion.w ) {
				// Content shorter than the visible height needs no scrolling.
				return;
			}
			Bounds itemBounds = NGUIMath.CalculateAbsoluteWidgetBounds( item.transform );
			Vector3 moveItemMin = panel.transform.InverseTransformPoint( itemBounds.min );
			// clipRegion.y is the clip centre and w its height, so the clip bottom is y - w/2.
			// With y 0, w 400 and the item bottom at -500, the shift is -200 - (-500) = 300.
			float moveDist1 = clipRegion.y - clipRegion.w * (0.5f) - moveItemMin.y;

			// 移動できる限界
			float moveDist2 = clipRegion.y - clipRegion.w * (0.5f) - dragBounds.min.y;
			float moveDist3 = clipRegion.y + clipRegion.w * (0.5f) - dragBounds.max.y;
			// moveDist2 brings the content bottom to the clip bottom and moveDist3 brings the
			// content top to the clip top; the shift is kept between them.
			moveDist1 = Util.Clamp( moveDist1, moveDist3, moveDist2 );

			Vector3 tpos = panel.transform.localPosition;
			tpos.y += moveDist1;
			panel.transform.localPosition = tpos;
			Vector2 coffset = panel.clipOffset;
			coffset.y -= moveDist1;
			panel.clipOffset = coffset;
		}

		/// <summary>
		/// Stamps one row at a time with a 0.5 second gap. The gap is measured in unscaled time, so
		/// a zero time scale does not stall it.
		/// </summary>
		IEnumerator StampAnimation() {
			for( int i = 0; i < dialogItemList.Count; ++i ) {
				dialogItemList[i].SetBGType( RewardListDialogItem.BGType.CompleteAnim );
				float waitTime = 0.5f;
				float z = 0;
				while( z < waitTime ) {
					z += Time.unscaledDeltaTime;
					yield return 0;
				}
			}
		}

		public void HideAndDestroy() {
			dialog.HideAndDestroy();
			endAction = null;
		}

		#endregion

		#region Events

		/// <summary>
		/// Unlike HideAndDestroy, this runs the callback before closing the dialog.
		/// </summary>
		void OnClickButtonClose() {
			if( endAction != null ) {
				endAction();
				endAction = null;
			}

			dialog.HideAndDestroy();
		}

		#endregion

		#region Make

		public static ResultLimitedQuestRewardListDialog MakeDialog() {

			var prefab = Util.ResourceInstantiate<GameObject>( "ActionPart/Prefab/Dialog/Result/ResultLimitedQuestRewardListDialog" );
			return Util.GetComponent<ResultLimitedQuestRewardListDialog>( prefab );
		}

		#endregion
	}
}
