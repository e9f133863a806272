using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Debug display of the current task's path and of a running transition.
	/// </summary>
	public class DebugCurrentTask : MonoBehaviour
	{
		public Rect drawRect = new Rect(0f, 0f, 250f, 100f);

		/// <summary>
		/// Task tree to show.
		/// </summary>
		public TaskRootNode taskRootNode { get; set; }

		void OnGUI()
		{
			if(taskRootNode == null)
				return;

			string text = TaskNodeUtil.GetFullPath(taskRootNode.currentTask);
			if(taskRootNode.nowTransition){
				text += string.Format("\n-> {0} ({1})", TaskNodeUtil.GetFullPath(taskRootNode.taskTransitionInfo.nextCurrent), taskRootNode.waitingStep);
			}

			GUI.Box(drawRect, string.Empty);
			GUI.Label(drawRect, text);
		}
	}
}
