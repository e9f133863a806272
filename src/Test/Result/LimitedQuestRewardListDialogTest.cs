/*
 * Debug screen that opens the limited quest reward list dialog and scrolls its list. Move,
 * MoveTop, MoveBottom and MoveItem move the NGUI panel and its clip offset by hand, using the
 * panel's clip region and the scroll view's content bounds. The MoveItem buttons instead hand a
 * named item to the dialog's ScrollToBottom. The panel and scroll view are looked up on the
 * dialog's List child at each access.
 */
using System.Collections.Generic;
using UnityEngine;
using ValriNex;
using ValriNex.Result;
using Prirerex;
using Test;

namespace Test.Result
{
	public class LimitedQuestRewardListDialogTest : TestCmp<ResultTest>
	{
		ResultLimitedQuestRewardListDialog dialog;
		
		//===================================================================
		//
		//	MainStart
		//
		//===================================================================
		public override void MainStart()
		{
			m.debugGUI.AddLabel( "LimitedQuestRewardListDialogTest" );
			m.debugGUI.AddButton( "Show", () => {
				dialog = ResultLimitedQuestRewardListDialog.MakeDialog();
				dialog.Show( m.dialogParent, m.param.MakeEventItemInfo(), 0, m.param.MakeLimitedQuestRewardList(), () => { } );
			} );
			
			m.debugGUI.AddButton( "MoveTop", () => { MoveTop(); } );
			m.debugGUI.AddButton( "MoveBottom", () => { MoveBottom(); } );
			m.debugGUI.AddButton( "MoveItem2", () => { MoveItem2( 2 ); } );
			m.debugGUI.AddButton( "MoveItem4", () => { MoveItem2( 4 ); } );
			m.debugGUI.AddButton( "MoveItem5", () => { MoveItem2( 5 ); } );
		}
		
		//-------------------------------------------------------------
		//
		//	スクロール
		//
		//-------------------------------------------------------------
		void Move( float h )
		{
			// Does nothing until Show has created a dialog.
			if( panel == null ) { return; }

			Vector3 pos = panel.transform.localPosition;
			// Moving the panel by h and its clip offset by -h keeps the visible window fixed while
			// the content shifts, which is how an NGUI clipped panel scrolls.
			pos.y += h;
			panel.transform.localPosition = pos;
			
			Vector2 v = panel.clipOffset;
			v.y -= h;
			panel.clipOffset = v;
		}

		void MoveTop()
		{
			if( panel == null ) { return; }

			Vector4 cr = panel.finalClipRegion;
			Bounds b = scrollView.bounds;

			// finalClipRegion holds the centre in x, y and the size in z, w, so cr.y + cr.w/2 is
			// the window's top edge. For example, centre 0, height 400 and content top 350 give
			// Move(-150), which lines the content top up with the window top.
			Move( cr.y + (cr.w * 0.5f) - b.max.y );
		}
		
		void MoveBottom()
		{
			if( panel == null ) { return; }

			Vector4 cr = panel.finalClipRegion;
			Bounds b = scrollView.bounds;
			
			Move( ( cr.y - (cr.w * 0.5f) ) - b.min.y );
		}

		void MoveItem( int n )
		{
			if( panel == null ) { return; }

			string s = string.Format( "item_{0:00}", n );
			RewardListDialogItem item = Util.FindAndGetComponent<RewardListDialogItem>( gameObject, s, false );

			if( item == null ) { return; }

			Vector4 cr = panel.finalClipRegion;
			Bounds b = scrollView.bounds;

			// Content shorter than the window has nothing to scroll, so it is left in place.
			if( b.size.y < cr.w ) { return; }

			float minH = ( cr.y - (cr.w * 0.5f) ) - b.min.y;
            float maxH = ( cr.y + (cr.w * 0.5f) ) - b.max.y;
            // This offset lines the item up with the window's bottom edge. It is then clamped
            // between the offsets that line up the content top and bottom, so the list never
            // scrolls past either end.
            float move = (cr.y - (cr.w * 0.5f)) - item.transform.localPosition.y;
            move = Util.Clamp( move, maxH, minH );

            Move( move );
		}

		void MoveItem2( int n )
		{
			if( panel == null ) { return; }
			
			// The format pads to two digits, so n = 2 looks up item_02.
			string s = string.Format( "item_{0:00}", n );
			RewardListDialogItem item = Util.FindAndGetComponent<RewardListDialogItem>( gameObject, s, false );

			if( item == null ) { return; }
			
			dialog.ScrollToBottom( item.gameObject );
		}

		//-------------------------------------------------------------
		//
		//	アクセサ
		//
		//-------------------------------------------------------------
		public UIScrollView scrollView {
			get
			{
				if( dialog == null ) { return null; }
				// Looked up by name on every access; null while no dialog exists.
				return Prirerex.Util.FindAndGetComponent<UIScrollView>( dialog.gameObject, "List", true );

			}
		}

		public UIPanel panel {
			get
			{
				if( dialog == null ) { return null; }
				return Prirerex.Util.FindAndGetComponent<UIPanel>( dialog.gameObject, "List", true );
			}
		}
	}
}
