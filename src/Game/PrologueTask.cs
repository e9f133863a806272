/*
 * Task node that owns the prologue scene. OnReady loads the PrologueStage scene additively, and
 * OnSceneLoadEnd keeps the stage, subscribes to onTown and reports ready. OnSwitched starts the
 * cutscene, and OnExit destroys the stage object. When the cutscene ends, OnTown either hands
 * control to the tutorial or fades to HomeTask.
 */
using System;
using Prirerex;

namespace Game
{
	using ValriNex;

	public class PrologueTask : TaskNode
	{
		#region Field

		PrologueStage prologueStage;

		#endregion

		#region TaskNodeMethod

		public override void OnReady(TaskTransitionInfo info)
		{
			Root.Get().SceneLoad<PrologueStage>(Root.SceneType.prologue, OnSceneLoadEnd, SceneLoader.LoadType.Additive);
		}

		void OnSceneLoadEnd(PrologueStage stage)
		{
			this.prologueStage = stage;
			
			this.prologueStage.onTown += this.OnTown;

			// ReadyEnd comes only after the stage is stored, so OnSwitched can use it.
			this.ReadyEnd();
		}

		//========================================>

		public override void OnSwitched(TaskTransitionInfo info)
		{
			this.prologueStage.OnStart();
		}

		//========================================>

		public override void OnLeave(TaskTransitionInfo info)
		{
			this.LeaveEnd();
		}

		//========================================>

		public override void OnExit(TaskTransitionInfo info)
		{
			//	UnityのDestroyメソッド。
			//	MonoBehavourを継承しているクラスをDestroyすると、
			//	ヒエラルキーから即時に削除する。（★重要）処理終了タイミング（ターン終了時）ではないので注意
			//	ヒエラルキーから削除後は、AutoDestroyManagerによって、リソースの破棄がおこなわれる
			if (this.prologueStage != null)
			{
				UnityEngine.Object.Destroy(this.prologueStage.gameObject);
			}
		}

		//========================================>
		public void OnTown()
		{
			// チュートリアルだったら黒にして遷移
			if(TutorialManager.IsTutorial())
			{
				// Shows the stage's "black" cover so the screen stays dark while the tutorial
				// moves on.
				UnityEngine.GameObject black = Util.Find(prologueStage.gameObject,"black",true);
				black.SetActive(true);

				//	チュートリアルを進める
				TutorialManager.OnEvent("PrologueEnd");
			}
			else
			{		
				// 場所選択へ
				this.GetSibling<FadeTask>(true).SetCurrentTo( this.GetSibling<HomeTask>(true) );
			}
		}

		//========================================>
		public void Startingame()
		{
			// バトル準備
			ActionPartDataMaker adm = new ActionPartDataMaker();

			// Startingame sets up the tutorial battle task, sets HomeTask as where it goes
			// afterwards, and enters it through LoadingTask.
			ActionPartTask valriNexTask = rootNode.FindChild<ActionPartTask>(true);
			adm.SetTutorialActionPartTask(valriNexTask);

			// バトル終了後の遷移先設定
			valriNexTask.nextTask = this.GetSibling<HomeTask>(true);

			// ローディングへ→バトル
			rootNode.FindChild<LoadingTask>(true).SetCurrentTo( valriNexTask );
		}

		#endregion
	}
}
