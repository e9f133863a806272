/*
 * Runs a skit for one prayer episode as a task. OnReady loads the skit scene additively, hides the
 * controller's root object, fetches the episode script and readies SkitRoot with it. OnSwitched
 * starts playback and subscribes to skip. Both the normal end and a skip reach SkitEnd, which
 * switches to the PrayerDetailDialogTask sibling through FadeTask. OnExit destroys the skit UI and
 * shows the root again. SetUseData must come before OnReady, because the script lookup reads the
 * episode.
 */
using UnityEngine;

namespace Game
{
	using Prirerex;
	using System;

	//-------------------------------------------------------
	public class SkitTask : TaskNode
	{
		const string SkitAssetPath = "/Archive/Data/PrayerRelation/Skit";
		AssetResourceSceneLoader sceneLoader;

		public SkitTask( PrayerDetailController c )
		{
			controller = c;
			sceneLoader = new AssetResourceSceneLoader();
			prayerInfo = null;
		}

		SkitEpisodeInfo skitEpisodeInfo;
		PRPrayerInfo prayerInfo;
		public void SetUseData(SkitEpisodeInfo skitepisode, PRPrayerInfo prayerinfo)
		{
			skitEpisodeInfo = skitepisode;
			prayerInfo = prayerinfo;
		}

		SkitUI skitUI;
		PrayerDetailController controller;
		SkitData skitData{
			get{ return controller.skitData; }
		}

		public override void OnReady( TaskTransitionInfo info )
		{
			sceneLoader.LoadAdditive(SkitAssetPath, (GameObject _go) => {
				skitUI = Util.GetComponent<SkitUI>( _go );
					//この場合Skitへのフェードはスキットの用意が出来たらフェードなので、
				if(controller.rootGameObject != null ) controller.rootGameObject.SetActive(false);
				ReadySkitRoot();
			});
		}

		void ReadySkitRoot()
		{
			skitData.GetSkitScript( skitEpisodeInfo.master.master_prayer_episode_id, ( string _script )=>{
				// A null or empty script becomes empty text, so Ready still runs and the skit
				// finishes with no commands.
				if( string.IsNullOrEmpty(_script) ){
					Log.Warning("_script is empty");
					_script = string.Empty;
				}
				skitUI.skitRoot.Ready( skitEpisodeInfo.master.episode_name, _script, prayerInfo, skitData.GetMasterPrayerList, ()=>{
					ReadyEnd();
				});
			});
		}

		public override void OnSwitched( TaskTransitionInfo info )
		{	
			skitUI.skitRoot.ShowStart( ()=>{ SkitEnd(); } );
			// Added after ShowStart; SkitEnd removes it, so a skip leads to SkitEnd once.
			skitUI.skitRoot.onSkip += OnSkitSkip;
		}

		void OnSkitSkip()
		{
			 SkitEnd();
		}

		void SkitEnd()
		{
			skitUI.skitRoot.onSkip -= OnSkitSkip;
			var next = GetSibling<PrayerDetailDialogTask>();
			next.backFromSkitTask = true; //ここで切り替えないと、黒フェードの戻り挙動についていけないので、フェードタスクで切り替える前の日にフラグを見る
			var fadeTask = GetSibling<FadeTask>();
			fadeTask.SetCurrentTo(next, null);
		}

		public override void OnExit( TaskTransitionInfo info )
		{
			if( skitUI != null ){
				UnityEngine.Object.Destroy( skitUI.gameObject );
				skitUI = null;
			}

			if( controller.rootGameObject != null ) controller.rootGameObject.SetActive(true);
			// Cleared so a later run of this task starts from nothing.
			sceneLoader.Clear();
			skitEpisodeInfo = null;
			prayerInfo = null;
		}
	}
}
