/*
 * Loads the user-info scene additively on ready and attaches this task's handlers to the stage's
 * callbacks. ReadyEnd is called only after the stage's web load and label setup finish. On exit
 * the stage's GameObject is destroyed.
 */
using UnityEngine;

namespace Game
{
	public class UserInfoTask : TaskNodeBase
	{
		private UserInfoStage		stage_;

		public override void OnReady( Prirerex.TaskTransitionInfo info )
		{
			Prirerex.Log.Info("UserInfoTask OnReady");
			Root.Get().SceneLoad<UserInfoStage>( Root.SceneType.userinfo, OnSceneLoadEnd, Prirerex.SceneLoader.LoadType.Additive );
		}

		private void OnSceneLoadEnd( UserInfoStage stage )
		{
			stage_				= stage;
			stage_.onHome		+= this.OnHome;
			stage_.onCollection += this.onCollection;
			
			stage_.WebLoad( delegate() 
			{
				ReadyEnd();
			});
		}

		public override void OnExit(Prirerex.TaskTransitionInfo info)
		{
			Object.Destroy( stage_.gameObject );
		}
	}
}
