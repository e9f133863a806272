using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Hides and destroys the Dialog of the same object when the screen is touched anywhere.
	/// With waitShowAnimationEnd, touches count only after the show animation; and only after touchWaitTime seconds.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class DialogHideOnTouch : MonoBehaviour
	{
		public bool waitShowAnimationEnd = false;
		public float touchWaitTime = 0f;

		TouchColliderPanel touchColliderPanel;
		bool showAnimationEnd;
		float waitTime;

		void Start()
		{
			touchColliderPanel = TouchColliderPanel.Make(gameObject, PanelUtil.UnusedNextPanelDepth(gameObject));
			touchColliderPanel.onClick += OnClickColliderPanel;
		}

		void Update()
		{
			if(waitShowAnimationEnd && showAnimationEnd == false)
				return;

			waitTime += Time.unscaledDeltaTime;
		}

		void OnDialogShowAnimationEnd()
		{
			showAnimationEnd = true;
		}

		void OnClickColliderPanel()
		{
			if(waitShowAnimationEnd && showAnimationEnd == false)
				return;

			if(waitTime < touchWaitTime)
				return;

			Util.GetComponent<Dialog>(gameObject, true).HideAndDestroy();
		}
	}
}
