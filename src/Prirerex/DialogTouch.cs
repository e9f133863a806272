using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Puts a touch-blocking collider over the dialog and takes it away.
	/// </summary>
	public class DialogTouch : MonoBehaviour
	{
		TouchColliderPanel touchColliderPanel;

		/// <summary>
		/// Puts a collider above the dialog's top panel.
		/// </summary>
		public void ShowCollider()
		{
			if(touchColliderPanel != null)
				return;

			touchColliderPanel = TouchColliderPanel.Make(gameObject, PanelUtil.UnusedNextPanelDepth(gameObject));
		}

		/// <summary>
		/// Removes the collider.
		/// </summary>
		public void ClearCollider()
		{
			if(touchColliderPanel == null)
				return;

			Util.DestroyAndMoveRoot(touchColliderPanel.gameObject);
			touchColliderPanel = null;
		}
	}
}
