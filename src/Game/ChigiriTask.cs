/*
 * Loads the ChigiriStage scene additively and reports readiness only after the stage's own network
 * load completes. OnReady starts the load, and OnSceneLoadEnd keeps the stage, subscribes its
 * three events, then passes ReadyEnd to WebLoad. Each event moves to a sibling task through
 * FadeTask, and OnExit destroys the stage object.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	/// <summary>
	/// チギリタスク.
	/// </summary>
	public class ChigiriTask : TaskNode
	{
		/// <summary>
		/// チギリステージ
		/// </summary>
		ChigiriStage chigiriStage;

		public override void OnReady(TaskTransitionInfo info)
		{
			Log.Info("ChigiriTask OnReady");
			Root.Get().SceneLoad<ChigiriStage>(Root.SceneType.chigirichoices, (ChigiriStage stage)=>OnSceneLoadEnd(stage), SceneLoader.LoadType.Additive);
		}
		
		void OnSceneLoadEnd( ChigiriStage stage){
			chigiriStage = stage;

			chigiriStage.onHome += OnHome;
			chigiriStage.onReturn += OnReturn;
			chigiriStage.onGravida += OnGravida;
			
			//通信でデータロード
			chigiriStage.WebLoad(()=>this.ReadyEnd());
		}
		
		/// <summary>
		/// Raises the exit event.
		/// </summary>
		/// <param name="info">Info.</param>
		public override void OnExit(TaskTransitionInfo info)
		{
			GameObject.Destroy( chigiriStage.gameObject );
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
			if(GameData.param.ContainsKey("return_menu")){
				// Adds one "@" in front of the stored menu value, e.g. "x" becomes "@x"; when the
				// key is absent nothing is written.
				GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
			}
			GetSibling<FadeTask>().SetCurrentTo( GetSibling<HomeTask>());
		}
		/// <summary>
		/// ギフタ.
		/// </summary>
		void OnGravida()
		{
			GravidaListTask2 gravidaList = GetSibling<GravidaListTask2>();
			// Registers this task with the gravida list through GameData.SetReturnTask before the
			// fade switches to that list.
			GameData.SetReturnTask(gravidaList, this);
			GetSibling<FadeTask>().SetCurrentTo(gravidaList);
		}
	}
}
