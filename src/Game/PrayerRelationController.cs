/*
 * Runs the prayer relation screen on a PRPrayerRelationUI. The calls go in order: Ready stores the
 * UI and data, loads the new flags and shows the first page; Start subscribes to the UI and stage
 * events and opens help; Clear closes dialogs, unsubscribes and saves the flags. UI actions either
 * change the page, zoom and focus locally, or bubble up as onHome, onReturn, onPrayerList and
 * onPrayerDetail to the owning task.
 */
using Prirerex;
using System;
using UnityEngine;

namespace Game
{
/// <summary>
/// 祈りの系譜シーンの管理スクリプトです。
/// </summary>
public class PrayerRelationController {
	public PRPrayerRelationUI mainUI { get; private set; }
	public PRRelationData relationData { get; private set; }
	PRNewFlag newFlag;

	public event Action onHome;
	public event Action onReturn;
	public event Action onPrayerList;
	public Action<PRPrayerInfo> onPrayerDetail;

	PREpisodeTextDialog episodeTextDialog;
	PRNationDialog nationDialog;
	NewHelpDialog helpDialog;


	public PrayerRelationController() {
		newFlag = new PRNewFlag();
	}

	public void Ready( PRPrayerRelationUI ui, PRRelationData info, PRPageType pagetype ) {
		newFlag.Load();
		mainUI = ui;
		mainUI.SetUIActive( true );
		relationData = info;

		SetPage( pagetype );
	}

	public void Start() {
		mainUI.onHomeButton += OnHomeButton;
		mainUI.onReturnButton += OnReturnButton;
		mainUI.onPageSelect += this.OnPageButton;
		mainUI.onNationButton += OnNationButton;
		mainUI.onZoom += OnZoom;
		mainUI.onNextPrev += OnNextPrev;
		mainUI.onDetail += OnDetail;

		mainUI.onPrayerList += OnPrayerList;

		mainUI.stage.onPrayerDetail += OnSelectPrayerBox;
		mainUI.stage.onSelectEpisodeBox += OnSelectEpisodeBox;
		mainUI.stage.updateFocusPrayerBoxPoint.onFocusChanged += OnPrayerBoxFocusChanged;
		// Raised right after subscribing so the next, previous and detail buttons match the
		// current focus at once.
		mainUI.stage.updateFocusPrayerBoxPoint.InvokeOnFocusChanged();

		mainUI.ShowSideUI(true);
		mainUI.ShowBlockCollider(false);

		helpDialog = NewHelpDialog.create("HelpPrayerRelation");
		helpDialog.Show( mainUI.dialogParent );
	}

	public void Clear() {
		if( episodeTextDialog != null ) {
			episodeTextDialog.HideAndDestroy();
			episodeTextDialog = null;
		}

		if( nationDialog != null ) {
			nationDialog.HideAndDestroy();
			nationDialog = null;
		}

		if( helpDialog != null ) {
			helpDialog.EndDialog();
			helpDialog = null;
		}

		// The mainUI guard lets Clear run even when Ready was never called. The flags are still
		// saved.
		if( mainUI != null ) {
			mainUI.ShowSideUI(false);
			mainUI.stage.Clear();

			mainUI.onHomeButton -= OnHomeButton;
			mainUI.onReturnButton -= OnReturnButton;

			mainUI.onPrayerList -= this.OnPrayerList;
			mainUI.onPageSelect  -= this.OnPageButton;
			mainUI.onNationButton -= OnNationButton;
			mainUI.onZoom -= OnZoom;
			mainUI.onNextPrev -= OnNextPrev;
			mainUI.onDetail -= OnDetail;

			mainUI.stage.onPrayerDetail -= OnSelectPrayerBox;
			mainUI.stage.onSelectEpisodeBox -= OnSelectEpisodeBox;

			mainUI.stage.updateFocusPrayerBoxPoint.onFocusChanged -= OnPrayerBoxFocusChanged;

			mainUI.ShowBlockCollider(false);
			mainUI = null;
		}
		relationData = null;
		onHome = null;

		newFlag.Save();
		newFlag.Clear();
	}

	void OnHomeButton() {
		// The block collider stops further input while the owner handles the transition.
		mainUI.ShowBlockCollider(true);
		mainUI.ShowSideUI(false);
		if( onHome != null ) {
			onHome();
		}
	}
	void OnReturnButton() {
		mainUI.ShowBlockCollider(true);
		mainUI.ShowSideUI(false);
		if( onReturn != null ) {
			onReturn();
		}
	}

	void OnPrayerList() {
		if( onPrayerList != null ) {
			onPrayerList();
		}
	}

	public void SetPage( PRPageType pagetype ) {
		// The scroll is reset before the page swap, so the new page starts at the origin.
		mainUI.stage.ResetScrollValue();
		mainUI.SetCurrentPageType( pagetype, relationData );
		mainUI.stage.SetCurrentPage( mainUI.workPageList.GetPage(pagetype) );
		mainUI.stage.currentPageFG.PageUpdate(relationData, newFlag, pagetype);
		// The range is set before the value so that the carried-over zoom is clamped into the new
		// page's limits.
		mainUI.zoomSlider.SetMinMax( mainUI.stage.currentPageFG.pageMinScale, mainUI.stage.currentPageFG.pageMaxScale );
		mainUI.zoomSlider.zoomScale = mainUI.stage.currentPageFG.GetZoomScale();

		// Frees assets that are no longer referenced now that the previous page has been
		// destroyed.
		Resources.UnloadUnusedAssets();
	}

	void OnPageButton( PRPageType page ) {
		SetPage( page );
	}

	void OnSelectEpisodeBox(int episodeid) {
		// Only one episode dialog is open at a time. The close callback clears the field, so a
		// closed dialog is not destroyed a second time.
		if( episodeTextDialog != null ) {
			episodeTextDialog.HideAndDestroy(); episodeTextDialog = null;
		}
		episodeTextDialog = PREpisodeTextDialog.MakeDialog();
		episodeTextDialog.Show(
				mainUI.dialogParent
				, relationData.GetEpisodeText(episodeid)
				, relationData.GetEpisodePrayer( episodeid, 0 )
				, relationData.GetEpisodePrayer( episodeid, 1 )
				, ()=>{ episodeTextDialog = null; } );
	}
	void OnNationButton() {
		// Like the episode dialog, but with no close callback, so the field keeps the reference
		// until the next open or Clear.
		if( nationDialog != null ) {
			nationDialog.HideAndDestroy(); nationDialog = null;
		}
		nationDialog = PRNationDialog.MakeDialog();
		nationDialog.Show( mainUI.dialogParent, mainUI.currentGroup );
	}

	void OnZoom(float zoomvalue) {
		mainUI.stage.Zoom( zoomvalue );
	}

	void OnNextPrev( PRPrayerRelationUI.NextPrev nextprev ) {
		var box = mainUI.stage.updateFocusPrayerBoxPoint.focusPrayerBoxPoint;
		if( box == null ) {
			return;
		}
		PRPrayerBoxPoint nextobj;
		if( nextprev == PRPrayerRelationUI.NextPrev.Next ) {
			nextobj = box.nextCompletePrayerBoxPoint;
		}
		else {
			nextobj = box.prevCompletePrayerBoxPoint;
		}
		if( nextobj != null ) {
			mainUI.stage.updateFocusPrayerBoxPoint.SetFocusPrayerBoxPoint( nextobj );
			// Pausing the periodic scan keeps it from moving focus back to the box nearest the old
			// position while CenterOn scrolls.
			mainUI.stage.updateFocusPrayerBoxPoint.PauseUpdate(0.7f);
			nextobj.CenterOn();
		}
	}

	void OnSelectPrayerBox( PRPrayerInfo prayerinfo ) {
		if( onPrayerDetail != null ) {
			onPrayerDetail( prayerinfo );
		}
	}

	void OnDetail() {
		var box = mainUI.stage.updateFocusPrayerBoxPoint.focusPrayerBoxPoint;
		if( box == null ) {
			return;
		}
		if( onPrayerDetail != null ) {
			onPrayerDetail( box.prayerInfo );
		}
	}

	void OnPrayerBoxFocusChanged( PRPrayerBoxPoint box ) {
		// Next, previous and detail are enabled only while a box has focus.
		mainUI.SetNextPrevDetailButtonEnabled( box != null );
	}
}

}
