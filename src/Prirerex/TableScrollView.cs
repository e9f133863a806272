using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Lays out items in the UITable under a UIScrollView; the table's first child is the template.
	/// </summary>
	public class TableScrollView : LayoutScrollView
	{
		public UITable uiTable { get; private set; }

		protected override Component FindLayout()
		{
			uiTable = Util.GetCompontInChildren<UITable>(gameObject, true);
			return uiTable;
		}

		protected override void RepositionLayout()
		{
			uiTable.Reposition();
		}
	}
}
