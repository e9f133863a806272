/*
 * Loads the warrior-list scene, points its callbacks at task transitions, and only calls ReadyEnd
 * after the stage's WebLoad has finished.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    public class WarriorListTask3 : TaskNode
    {
        private WarriorListStage3 warriorStage;

        public override void OnReady(TaskTransitionInfo info)
        {
            Log.Info("WarriorListTask OnReady");
            var root = Root.Get();
            root.SceneLoad<WarriorListStage3>(Root.SceneType.warriorlist3, OnSceneLoadEnd);
        }

        private void OnSceneLoadEnd(WarriorListStage3 homestage)
        {
            this.warriorStage = homestage;

            warriorStage.onHome = OnHome;
			warriorStage.onChigiri = OnChigiri;
			warriorStage.onPartySet = OnPartySet;
			warriorStage.onReturn = OnReturn;

			warriorStage.WebLoad(() =>
			{
				this.ReadyEnd();
			});
        }

        public override void OnSwitched(TaskTransitionInfo info)
        {
			// Starts the stage's slide-in once the task becomes current.
			warriorStage.OnStart();
        }

        public override void OnExit(TaskTransitionInfo info)
        {
            GameObject.Destroy(this.warriorStage.gameObject);
        }

        private void OnHome()
        {
			GameData.ResetReturnTask();
            this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true));
        }

		private void OnChigiri()
        {
            this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<ChigiriTask>(true));
        }

		private void OnPartySet()
		{
            var partySetTask = this.GetSibling<PartySetTask2>(true);
			// PartySetTask2 is told to return here.
			GameData.SetReturnTask(partySetTask, this);
            var fadeTask = this.GetSibling<FadeTask>(true);
            fadeTask.SetCurrentTo(partySetTask);
		}

		void OnReturn()
		{
            // Uses the registered return task when one exists, clearing it first. Otherwise it
            // goes home, prefixing any "return_menu" value with "@".
            TaskNode returnTask = GameData.GetReturnTask(this);
			if (returnTask != null)
			{
				GameData.ResetReturnTask(this);
				this.GetSibling<FadeTask>(true).SetCurrentTo(returnTask);
			}
			else
			{
				if (GameData.param.ContainsKey("return_menu"))
				{
					GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
				}
				this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true));
			}
		}
	}
}
