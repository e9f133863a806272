/*
 * OnHome has the sibling FadeTask switch to the sibling HomeTask; onCollection only logs a
 * warning.
 */
using Prirerex;
using Game;

namespace Game
{
	//-----------------------------------
	public class TaskNodeBase : TaskNode
	{
		public void OnHome()
		{		
			GetSibling<FadeTask>().SetCurrentTo(GetSibling<HomeTask>());
		}

		public void onCollection()
		{
			Log.Warning("xxxxxxxxxxxxxxxxxxxx");
		}
	}
}
