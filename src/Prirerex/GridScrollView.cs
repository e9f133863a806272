using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Lays out items in the UIGrid under a UIScrollView; the grid's first child is the template.
	/// </summary>
	public class GridScrollView : LayoutScrollView
	{
		public UIPanel panel { get; private set; }

		public UIGrid uiGrid { get; private set; }

		protected override Component FindLayout()
		{
			panel = Util.GetComponent<UIPanel>(gameObject, true);
			uiGrid = Util.GetCompontInChildren<UIGrid>(gameObject, true);
			return uiGrid;
		}

		protected override void RepositionLayout()
		{
			uiGrid.Reposition();
		}

		/// <summary>
		/// Recalculates the scroll bounds after the items changed.
		/// </summary>
		public void InvalidateBounds()
		{
			Initialize();
			uiScrollView.UpdateScrollbars(true);
		}

		/// <summary>
		/// Scrolls so that item is at the center of the panel.
		/// </summary>
		public void Centering(GameObject item)
		{
			Initialize();

			Vector4 clip = panel.finalClipRegion;
			Vector3 center = new Vector3(clip.x, clip.y, 0f);
			Vector3 position = panel.transform.InverseTransformPoint(item.transform.position);
			Vector3 offset = center - position;

			// Only the axis the view scrolls along moves.
			if(uiScrollView.canMoveHorizontally == false) offset.x = 0f;
			if(uiScrollView.canMoveVertically == false) offset.y = 0f;
			offset.z = 0f;

			uiScrollView.DisableSpring();
			uiScrollView.MoveRelative(offset);
			uiScrollView.RestrictWithinBounds(true);
		}
	}
}
