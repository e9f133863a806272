/*
 * Shows each prayer the reward lists as dropped, one at a time, and ends the whole result after
 * the last one is confirmed.
 */
namespace ValriNex.Result
{
	using System;
	using System.Collections.Generic;
	using Prirerex;
	
	/// <summary>
	/// 祈り獲得ステート.
	/// </summary>
	public class GeneralPrayerState : StateNode
	{
		/// <summary>
		/// 祈り画像ダイアログ.
		/// </summary>
		ResultPrayerImageDialog prayerImageDialog;
		/// <summary>
		/// プレゼントもらえる祈りリスト.
		/// </summary>
		List< PrayerInfo > prayerInfoList;
		/// <summary>
		/// 現在表示中のインデックス.
		/// </summary>
		int prayerIndex;
		/// <summary>
		/// ステート開始時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnActive( StateTransitionInfo info )
		{
			// The state needs at least one entry, because ShowNextPrayer reads index 0 straight
			// away.
			Log.Assert( ResultContext.gameResult.resultReward.dropPrayerInfoCount > 0, "count:{0}", ResultContext.gameResult.resultReward.dropPrayerInfoCount );
			prayerInfoList = ResultContext.gameResult.resultReward.GetDropPrayerInfoList( );
			prayerIndex = 0;
			ShowNextPrayer( );
		}
		
		/// <summary>
		/// ステート終了時.
		/// </summary>
		/// <param name="info"></param>
		public override void OnDeactive( StateTransitionInfo info )
		{
			if ( prayerImageDialog != null )
			{
				prayerImageDialog.HideAndDestroy( );
				prayerImageDialog.onSelected -= OnSelected;
				prayerImageDialog = null;
			}
			
			prayerInfoList = null;
		}
		
		/// <summary>
		/// 次の祈りを表示.
		/// </summary>
		void ShowNextPrayer( )
		{
			if ( prayerImageDialog != null )
			{
				prayerImageDialog.HideAndDestroy( );
				prayerImageDialog = null;
			}
			
			// prayerIndex is advanced after each dialog is shown, so it holds the number of
			// prayers already shown.
			PrayerInfo prayerInfo = prayerInfoList[ prayerIndex ];
			
			prayerImageDialog = ResultPrayerImageDialog.MakeDialog( );
			prayerImageDialog.SetPrayerInfo( ResultContext.characterDataMaker, ResultContext.soundMaker, prayerInfo );
			prayerImageDialog.SetButtonStyle( ResultPrayerImageDialog.ButtonStyle.OK );
			prayerImageDialog.Show( ResultContext.root.dialogParentPrayer );
			prayerImageDialog.onSelected += OnSelected;
			prayerIndex++;
			
		}
		
		/// <summary>
		/// 選ばれた.
		/// </summary>
		/// <param name="button">何が選ばれた?.</param>
		void OnSelected( ResultPrayerImageDialog.ButtonType button )
		{
			if ( prayerImageDialog != null )
			{
				// Disabling the current dialog stops further selections on it while the next
				// dialog is built or the result ends.
				prayerImageDialog.SetEnabled( false );
			}
			
			// With three prayers, the first two selections each show the next prayer (index 1 then
			// 2), and the third selection sees 3 < 3 fail and ends the result.
			if ( prayerIndex < prayerInfoList.Count )
			{
				ShowNextPrayer( );
			}
			else
			{
				ResultContext.ctl.End( );
			}
		}
	}
}
