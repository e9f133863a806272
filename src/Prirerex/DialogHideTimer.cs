using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Hides and destroys the Dialog of the same object hideTime seconds after its show animation ended.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class DialogHideTimer : MonoBehaviour
	{
		public float hideTime = 3f;

		WaitTimerSecond waitTimer = new WaitTimerSecond();

		void OnDestroy()
		{
			waitTimer.Clear();
		}

		void OnDialogShowAnimationEnd()
		{
			ResetTimer();
		}

		/// <summary>
		/// Hides hideTime seconds from now.
		/// </summary>
		public void ResetTimer()
		{
			waitTimer.Clear();
			waitTimer.Start(hideTime, _n => {
				Util.GetComponent<Dialog>(gameObject, true).HideAndDestroy();
			});
		}
	}
}
