/*
 * Runs the prayer relation scene as a task. OnReady loads the relation data, then the UI scene,
 * then the page scene. It hands the page list to the UI and, once the UI reports ready, readies
 * the controller and calls ReadyEnd. OnSwitched starts the controller, and OnExit tears everything
 * down and remembers the current page so that the next visit reopens it. The navigation handlers
 * choose which task to fade to.
 */
using System;
using Prirerex;
using UnityEngine;

namespace Game
{
public class PrayerRelationTask : TaskNode {
	public const string PrayerRelationUIAssetPath = "/Archive/Data/PrayerRelation/PrayerRelationUI";
	public const string PrayerRelationPageAssetPath = "/Archive/Data/PrayerRelation/PrayerRelationPage";

	AssetResourceSceneLoader sceneLoaderUI;
	AssetResourceSceneLoader sceneLoaderPage;
	PRPrayerRelationUI prayerRelationUI;
	PRRelationData relationData;
	PRPageType nextFirstPageType;
	PrayerDetailController detailController;
	PrayerRelationController relationController;

	public PrayerRelationTask() {
		sceneLoaderUI = new AssetResourceSceneLoader();
		sceneLoaderPage = new AssetResourceSceneLoader();
		relationData = new PRRelationData();
		relationController = new PrayerRelationController();
		detailController = new PrayerDetailController();
		// The default first page, replaced on every exit by the page last shown.
		nextFirstPageType = PRPageType.WorkPage1Normal;
	}

	public TaskNode nextTask { get; set; }

	public bool useLocalDataForDebug { get; set; }

	public override void OnReady (TaskTransitionInfo info) {
		if( useLocalDataForDebug == false ) {
			relationData.Initialize( OnEndRelationDataInitialize );
		}
		else {
			relationData.InitializeFromLocalData( OnEndRelationDataInitialize );
		}
	}

	void OnEndRelationDataInitialize() {
		sceneLoaderUI.LoadAdditive( PrayerRelationUIAssetPath, ui=>{
			prayerRelationUI = Util.GetComponent<PRPrayerRelationUI>(ui, true);
			sceneLoaderPage.LoadAdditive( PrayerRelationPageAssetPath, page=>{
				var workpagelist = Util.GetCompontInChildren<PRWorkPageList>( page, true );
				prayerRelationUI.SetWorkPageList( workpagelist, OnReadyScene );
				page.SetActive(false);
				// The loaded page root is hidden and destroyed three seconds later, after its work
				// page list has been handed to the UI.
				UnityEngine.Object.Destroy(page, 3 );
			});
		});
	}

	void OnReadyScene() {
		relationController.Ready( prayerRelationUI, relationData, nextFirstPageType );

		relationController.onHome += OnControllerHome;
		relationController.onReturn += OnControllerReturn;
		relationController.onPrayerList += OnControllerPrayerList;
		relationController.onPrayerDetail += OnPrayerDetail;
		ReadyEnd();
	}

	public override void OnSwitched (TaskTransitionInfo info) {
		relationController.Start();
	}

	public override void OnExit (TaskTransitionInfo info) {
		detailController.Clear();
		relationController.onPrayerDetail -= OnPrayerDetail;

		relationController.onHome -= OnControllerHome;
		relationController.onReturn -= OnControllerReturn;
		relationController.onPrayerList -= OnControllerPrayerList;
		relationController.Clear();

		if( prayerRelationUI != null ) {
			// Saved before the UI is destroyed, so that the next OnReady → Ready opens this page.
			nextFirstPageType = prayerRelationUI.currentPageType;
			UnityEngine.Object.Destroy( prayerRelationUI.gameObject );
			prayerRelationUI = null;
		}

		sceneLoaderUI.Clear();
		sceneLoaderPage.Clear();

		relationData.Clear();

		// A nextTask override lasts only for one visit.
		nextTask = null;
	}

	void OnPrayerDetail( PRPrayerInfo prayerinfo ) {
		// Any open detail view is closed before a new one opens with the prayer's evolution list
		// and current evolution level.
		detailController.Clear();
		detailController.Start( relationData.GetPrayerEvolutions( prayerinfo.master.master_prayer_id ), prayerinfo.evolutionLevel, relationController.mainUI.dialogParent, relationController.mainUI.gameObject, null );
	}

	void OnControllerPrayerList() {
		var task = rootNode.FindChild<PrayerListTask2>(false);
		if( task != null ) {
			// This task is registered as the list's return target. Nothing happens if there is no
			// PrayerListTask2.
			GameData.SetReturnTask( task, rootNode.currentTask );
			rootNode.FindChild<FadeTask>(true).SetCurrentTo( task );
		}
	}

	/// <summary>
	/// When nextTask is set, Home fades to nextTask; otherwise it fades to HomeTask.
	/// </summary>
	void OnControllerHome() {
		if( nextTask != null ) {
			rootNode.FindChild<FadeTask>(true).SetCurrentTo( nextTask );
		}
		else if( rootNode.FindChild<HomeTask>(false) != null ) {
			GameData.ResetReturnTask( null );
			rootNode.FindChild<FadeTask>(true).SetCurrentTo( rootNode.FindChild<HomeTask>(true) );
		}
	}

	void OnControllerReturn() {
		// A return target registered for this task takes priority and is reset so that it is used
		// only once.
		var task = GameData.GetReturnTask( this );
		if( task != null ) {
			GameData.ResetReturnTask( this );
			this.GetSibling<FadeTask>(true).SetCurrentTo( task );
			return;
		}

		if( rootNode.FindChild<HomeTask>(false) != null ) {
			if( GameData.param.ContainsKey("return_menu") ) {
				// A present return_menu value gets an "@" prefix, so "m" becomes "@m".
				GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
			}
			rootNode.FindChild<FadeTask>(true).SetCurrentTo( rootNode.FindChild<HomeTask>(true) );
		}
	}
}

}
