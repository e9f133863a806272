using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Lays out items in a layout (UIGrid or UITable) under a UIScrollView; the layout's first child is the template.
	/// </summary>
	public abstract class LayoutScrollView : MonoBehaviour
	{
		bool isInitialized;

		public UIScrollView uiScrollView { get; private set; }

		/// <summary>
		/// Template item (inactive).
		/// </summary>
		public GameObject sourceItem { get; private set; }

		GameObject layoutObject;

		/// <summary>
		/// Finds the layout component the items are children of.
		/// </summary>
		protected abstract Component FindLayout();

		/// <summary>
		/// Lays out the layout's children.
		/// </summary>
		protected abstract void RepositionLayout();

		void Awake()
		{
			Initialize();
		}

		void OnDestroy()
		{
			// The template lives outside the layout, so it is not destroyed with the items.
			if(sourceItem != null)
			{
				Destroy(sourceItem);
				sourceItem = null;
			}
		}

		protected void Initialize()
		{
			if(isInitialized)
				return;

			isInitialized = true;

			uiScrollView = Util.GetComponent<UIScrollView>(gameObject, true);
			Component layout = FindLayout();
			layoutObject = layout != null ? layout.gameObject : null;

			// The first child becomes the template. It is moved up beside the layout so that clearing
			// the layout does not destroy it.
			if(layout != null && layout.transform.childCount > 0)
			{
				sourceItem = layout.transform.GetChild(0).gameObject;
				Util.AddChildKeepLocalParam(layout.transform.parent.gameObject, sourceItem);
				Util.DestroyAllChildrenAndMoveRoot(layoutObject);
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
		/// Adds an item to the layout; Reposition lays it out.
		/// </summary>
		public void AddItem(GameObject item)
		{
			Initialize();
			Util.AddChildKeepLocalParam(layoutObject, item);
		}

		/// <summary>
		/// Removes every item.
		/// </summary>
		public void Clear()
		{
			Initialize();
			Util.DestroyAllChildrenAndMoveRoot(layoutObject);
		}

		/// <summary>
		/// Lays out the items again and scrolls back to the start.
		/// </summary>
		public void Reposition()
		{
			Initialize();
			RepositionLayout();
			uiScrollView.ResetPosition();
		}
	}
}
