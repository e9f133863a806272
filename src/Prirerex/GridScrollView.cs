using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Lays out items in the UIGrid under a UIScrollView; the grid's first child is the template.
	/// </summary>
	public class GridScrollView : MonoBehaviour
	{
		bool isInitialized;

		public UIScrollView uiScrollView { get; private set; }

		public UIPanel panel { get; private set; }

		public UIGrid uiGrid { get; private set; }

		/// <summary>
		/// Template item (inactive).
		/// </summary>
		public GameObject sourceItem { get; private set; }

		void Awake()
		{
			Initialize();
		}

		void OnDestroy()
		{
			// The template lives outside the grid, so it is not destroyed with the items.
			if(sourceItem != null)
			{
				Destroy(sourceItem);
				sourceItem = null;
			}
		}

		void Initialize()
		{
			if(isInitialized)
				return;

			isInitialized = true;

			uiScrollView = Util.GetComponent<UIScrollView>(gameObject, true);
			panel = Util.GetComponent<UIPanel>(gameObject, true);
			uiGrid = Util.GetCompontInChildren<UIGrid>(gameObject, true);

			// The first child becomes the template. It is moved up beside the grid so that clearing
			// the grid does not destroy it.
			if(uiGrid != null && uiGrid.transform.childCount > 0)
			{
				sourceItem = uiGrid.transform.GetChild(0).gameObject;
				Util.AddChildKeepLocalParam(uiGrid.transform.parent.gameObject, sourceItem);
				Util.DestroyAllChildrenAndMoveRoot(uiGrid.gameObject);
				sourceItem.SetActive(false);
			}
		}

		/// <summary>
		/// Makes a clone of the template (active).
		/// </summary>
		public GameObject CloneSourceItem()
		{
			Initialize();
			Log.Assert(sourceItem != null, "複製元が存在しない hierarchy:{0}", Util.GetHierarchyPath(gameObject));

			GameObject item = (GameObject)Object.Instantiate(sourceItem);
			item.SetActive(true);
			return item;
		}

		/// <summary>
		/// Adds an item to the grid; Reposition lays it out.
		/// </summary>
		public void AddItem(GameObject item)
		{
			Initialize();
			Util.AddChildKeepLocalParam(uiGrid.gameObject, item);
		}

		/// <summary>
		/// Removes every item.
		/// </summary>
		public void Clear()
		{
			Initialize();
			Util.DestroyAllChildrenAndMoveRoot(uiGrid.gameObject);
		}

		/// <summary>
		/// Lays out the items again and scrolls back to the start.
		/// </summary>
		public void Reposition()
		{
			Initialize();
			uiGrid.Reposition();
			uiScrollView.ResetPosition();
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
