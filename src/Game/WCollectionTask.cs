/*
 * Runs the warrior album: loads the WCollectionStage scene additively, subscribes to its home and
 * return events, and calls ReadyEnd only when the stage's WebLoad completes. OnSwitched forwards
 * to the stage's OnStart, and OnExit destroys the stage object. Return goes to a registered return
 * task if there is one, clearing it first; otherwise it goes to HomeTask after prefixing
 * "return_menu" with "@".
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// 図鑑タスク.
	/// </summary>
	public class WCollectionTask : TaskNode
	{
		/// <summary>
		/// ワーリア図鑑ステージ
		/// </summary>
		WCollectionStage collectionStage;

		public override void OnReady(TaskTransitionInfo info)
		{
			Log.Info("WCollectionTask OnReady");
			Root.Get().SceneLoad<WCollectionStage>(Root.SceneType.wcollection, (WCollectionStage stage)=>OnSceneLoadEnd(stage), SceneLoader.LoadType.Additive);
		}

		void OnSceneLoadEnd( WCollectionStage stage){
			collectionStage = stage;
			collectionStage.onHome += OnHome;
			collectionStage.onReturn += OnReturn;
			
			collectionStage.WebLoad(()=>this.ReadyEnd());
		}

		public override void OnSwitched(TaskTransitionInfo info)
		{
			collectionStage.OnStart();
		}

		/// <summary>
		/// Raises the exit event.
		/// </summary>
		/// <param name="info">Info.</param>
		public override void OnExit(TaskTransitionInfo info)
		{
			GameObject.Destroy( collectionStage.gameObject );
		}

		/// <summary>
		/// ホーム.
		/// </summary>
		void OnHome()
		{
			GameData.ResetReturnTask();

			GetSibling<FadeTask>().SetCurrentTo( GetSibling<HomeTask>());
		}
		/// <summary>
		/// 戻る.
		/// </summary>
		void OnReturn()
		{
			TaskNode returnTask = GameData.GetReturnTask(this);
			if(returnTask != null)
			{
				GameData.ResetReturnTask(this);
				GetSibling<FadeTask>().SetCurrentTo( returnTask );
			}
			else
			{
				if(GameData.param.ContainsKey("return_menu")){
					// Adds one "@" in front, e.g. "x" becomes "@x"; an absent key is left unset.
					GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
				}
				GetSibling<FadeTask>().SetCurrentTo( GetSibling<HomeTask>());
			}
		}
	}
}
