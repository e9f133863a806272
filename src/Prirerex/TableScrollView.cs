using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Lays out items in the UITable under a UIScrollView; the table's first child is the template.
	/// </summary>
	public class TableScrollView : MonoBehaviour
	{
		bool isInitialized;

		public UIScrollView uiScrollView { get; private set; }

		public UITable uiTable { get; private set; }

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
			uiTable = Util.GetCompontInChildren<UITable>(gameObject, true);

			// The first child becomes the template. It is moved up beside the grid so that clearing
			// the grid does not destroy it.
			if(uiTable != null && uiTable.transform.childCount > 0)
			{
				sourceItem = uiTable.transform.GetChild(0).gameObject;
				Util.AddChildKeepLocalParam(uiTable.transform.parent.gameObject, sourceItem);
				Util.DestroyAllChildrenAndMoveRoot(uiTable.gameObject);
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
		/// Adds an item to the table; Reposition lays it out.
		/// </summary>
		public void AddItem(GameObject item)
		{
			Initialize();
			Util.AddChildKeepLocalParam(uiTable.gameObject, item);
		}

		/// <summary>
		/// Removes every item.
		/// </summary>
		public void Clear()
		{
			Initialize();
			Util.DestroyAllChildrenAndMoveRoot(uiTable.gameObject);
		}

		/// <summary>
		/// Lays out the items again and scrolls back to the start.
		/// </summary>
		public void Reposition()
		{
			Initialize();
			uiTable.Reposition();
			uiScrollView.ResetPosition();
		}
	}
}
