/*
 * Loads the party setup stage additively, and readiness ends only when the stage's web load calls
 * back: OnReady, then OnSceneLoadEnd, then WebLoad, then ReadyEnd. OnSwitched starts the stage and
 * OnExit destroys it. The stage's home and return events pick the next task, which is reached
 * through FadeTask.
 */
namespace Game
{
  public class PartySetTask2 : Prirerex.TaskNode
  { 
		public override void OnReady(Prirerex.TaskTransitionInfo info)
		{
			Prirerex.Log.Info("PrayerList2 Task OnReady");
			Root.Get().SceneLoad<PartySetStage2>(Root.SceneType.partyset2,OnSceneLoadEnd,Prirerex.SceneLoader.LoadType.Additive);
		}

		private void OnSceneLoadEnd(PartySetStage2 stage)
		{
			// OnSwitched and OnExit dereference partySetStage, so they depend on this callback
			// having run first.
			partySetStage = stage;
			partySetStage.onHome+=OnHome;
			partySetStage.onReturn+=OnReturn;
			partySetStage.WebLoad(()=>{ReadyEnd();});
		}

		public override void OnSwitched(Prirerex.TaskTransitionInfo info)
		{
			partySetStage.OnStart();
		}

		public override void OnExit(Prirerex.TaskTransitionInfo info)
		{
			UnityEngine.Object.Destroy(partySetStage.gameObject);
		}
		private void OnHome()
		{
			GameData.ResetReturnTask(null);
			this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true));
		}
		private void OnReturn()
		{
			// A stored return task takes priority. Without one, the world map is chosen if
			// "worldmap_return" is set, and home otherwise.
			Prirerex.TaskNode node=GameData.GetReturnTask(this);
			if(node!=null)
			{
				GameData.ResetReturnTask(this);
				this.GetSibling<FadeTask>(true).SetCurrentTo(node);
			}
			else
			{
				if(GameData.param.ContainsKey("worldmap_return"))
				{
				// The stored value gets an "@" prefix before leaving, so "abc" becomes "@abc".
				GameData.param["worldmap_return"]="@"+GameData.param["worldmap_return"];
				this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<WorldMapTask2>(true));
				}
				else
				{
				if(GameData.param.ContainsKey("return_menu"))
				{
					GameData.param["return_menu"]="@"+GameData.param["return_menu"];
				}
				this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true));
				}
			}
		}
		private PartySetStage2 partySetStage;

    public PartySetTask2(){}
  }
}
