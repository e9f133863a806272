/*
 * Rearranges NGUI draw depths. Merge renumbers a subtree's widgets to start at a chosen depth
 * inside another tree's panel, pushes that panel's widgets at or above the same depth upward, and
 * detaches the subtree from its former panel. Merge stores its inputs in two static fields that
 * the two private collectors read, so the collectors only work while Merge runs and Merge calls
 * must not overlap. The other methods shift, measure or probe panel depths (every UIPanel under a
 * GameObject, inactive ones included) and widget depths (stopping at nested panels).
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Prirerex
{
	public static class PanelUtil
	{
		/// <summary>
		/// Sentinel values for Merge's new_subtree_depth: MAX_DEPTH means just above every widget
		/// the panel already owns and MIN_DEPTH means just below them, not a literal depth.
		/// </summary>
		public static readonly int MAX_DEPTH = 65535;
		public static readonly int MIN_DEPTH = -65535;

		private static GameObject subTree = null;
		private static UIPanel panelMyself = null;

		public static void Merge(GameObject maintree, GameObject subtree, int new_subtree_depth)
		{
			subTree = subtree;
			panelMyself = UIPanel.Find(maintree.transform, false);
			Log.Assert(panelMyself != null, "maintreeにパネルがみつからない");

			List<UIWidget> panenl_widgetList = GetPanelWidgetList();
			List<UIWidget> subtree_widgetList = GetSubTreeWidgetList();

			// LINQ Max and Min throw on an empty sequence, so the subtree always needs a widget,
			// and the panel needs one too when a sentinel is passed.
			if (new_subtree_depth == MAX_DEPTH) {
				new_subtree_depth = panenl_widgetList.Select( w => w.depth ).Max() + 1;
			}
			else if (new_subtree_depth == MIN_DEPTH) {
				new_subtree_depth = panenl_widgetList.Select( w => w.depth ).Min() - 1;
			}

			// Example: subtree depths 3 and 5 merged at 10 become 10 and 12, and col_depth is 13.
			// A panel widget at 10 then moves to 13 and one at 11 moves to 14, so everything at or
			// above the insertion point rises by the subtree span plus one.
			int now_depth = subtree_widgetList.Select( w => w.depth ).Min();
			foreach (var widget in subtree_widgetList) {
				widget.depth = widget.depth - now_depth + new_subtree_depth;
			}

			int col_depth = subtree_widgetList.Select( w => w.depth ).Max() + 1;
			foreach (var widget in panenl_widgetList) {
				if (widget.depth >= new_subtree_depth) {
					widget.depth = widget.depth - new_subtree_depth + col_depth;
				}
			}

			// A subtree widget still registered with a panel other than the target is removed from
			// that panel; widgets already on the target are left alone.
			foreach (var widget in subtree_widgetList) {
				if (widget.panel != null && widget.panel != panelMyself) {
					widget.panel.RemoveWidget(widget);
				}
			}

			if (subtree.GetComponent<UIPanel>() != null) {
				GameObject.DestroyImmediate(subtree.GetComponent<UIPanel>());
			}

			// Cleared so that the static fields do not keep the two GameObjects referenced after
			// the merge.
			subTree = null;
			panelMyself = null;
		}

		/// <summary>
		/// Collects the widgets drawn by the target panel; the walk does not descend into the
		/// subtree being merged or into any object that carries its own UIPanel.
		/// </summary>
		private static List<UIWidget> GetPanelWidgetList()
		{
			List<UIWidget> list = new List<UIWidget>();
			
			GameObjectEnumrate e = new GameObjectEnumrate();
			e.Preorder(panelMyself.gameObject, false, obj => {
				if (obj == subTree || obj.GetComponent<UIPanel>() != null) {
					return GameObjectEnumrate.Status.NoPush;
				}
				
				if (obj.GetComponent<UIWidget>() != null) {
					list.Add(obj.GetComponent<UIWidget>());
				}
				return GameObjectEnumrate.Status.Push;
			});
			
			return list;
		}
		
		/// <summary>
		/// Collects the subtree's widgets, including one on the subtree root itself. The root's own
		/// panel does not stop the walk, but nested panels below the root do.
		/// </summary>
		private static List<UIWidget> GetSubTreeWidgetList()
		{
			List<UIWidget> list = new List<UIWidget>();

			GameObjectEnumrate e = new GameObjectEnumrate();
			e.Preorder(subTree, true, obj => {
				if (obj != subTree && obj.GetComponent<UIPanel>() != null) {
					return GameObjectEnumrate.Status.NoPush;
				}

				if (obj.GetComponent<UIWidget>() != null) {
					list.Add(obj.GetComponent<UIWidget>());
				}
				return GameObjectEnumrate.Status.Push;
			});
			
			return list;
		}

		/// <summary>
		/// Shifts every panel under go so the lowest depth becomes depth, keeps their spacing, and
		/// returns the next depth above them. For example, depths 2, 4 and 7 shifted to 10 become
		/// 10, 12 and 15, and 16 is returned. With no panels nothing changes and int.MinValue + 1
		/// is returned.
		/// </summary>
		public static int SetStartAtPanelDepth(GameObject go, int depth)
		{
			UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
			int min_depth = int.MaxValue;
			int max_depth = int.MinValue;
			
			System.Array.ForEach(panels, _p => {
				min_depth = System.Math.Min(_p.depth, min_depth);
			});
			System.Array.ForEach(panels, _p => {
				_p.depth = _p.depth - min_depth + depth;
				max_depth = System.Math.Max(_p.depth, max_depth);
			});
			
			return max_depth + 1;
		}

		/// <summary>
		/// Returns false, with int.MaxValue as the out value, when go has no panels.
		/// </summary>
		public static bool GetMinPanelDepth(GameObject go, out int out_depth)
		{
			UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
			int min_depth = int.MaxValue;
			System.Array.ForEach(panels, _p => {
				min_depth = System.Math.Min(_p.depth, min_depth);
			});
			out_depth = min_depth;
			return min_depth != int.MaxValue;
		}
		public static bool GetMaxPanelDepth(GameObject go, out int out_depth)
		{
			UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
			int max_depth = int.MinValue;
			System.Array.ForEach(panels, _p => {
				max_depth = System.Math.Max(_p.depth, max_depth);
			});
			out_depth = max_depth;
			return max_depth != int.MinValue;
		}
		
		/// <summary>
		/// The running max starts at 0, so the result is at least 1 even when every panel depth is
		/// negative; for example, depths -3 and -1 give 1.
		/// </summary>
		public static int UnusedNextPanelDepth(GameObject go)
		{
			UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
			int max_depth = 0;
			foreach (var panel in panels) {
				max_depth = System.Math.Max(panel.depth, max_depth);
			}
			return max_depth + 1;
		}

		/// <summary>
		/// One below the lowest panel depth, or 0 when there are no panels.
		/// </summary>
		public static int UnusedPrevPanelDepth(GameObject go)
		{
			int out_depth;
			if (GetMinPanelDepth(go, out out_depth)) {
				return out_depth - 1;
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// Renumbers the widgets under go the same way, without crossing into nested panels, and
		/// returns depth plus span plus one. For example, widgets at 4 and 7 shifted to 0 become 0
		/// and 3, and 4 is returned; 0 is returned when no widget is found.
		/// </summary>
		public static int SetStartAtWidgetDepth(GameObject go, int depth)
		{
			GameObjectEnumrate e = new GameObjectEnumrate();
			int min_depth = int.MaxValue;
			int max_depth = int.MinValue;

			System.Collections.Generic.List<UIWidget> widgets = new System.Collections.Generic.List<UIWidget>();

			e.Preorder(go, true, _go => {
				UIPanel panel = _go.GetComponent<UIPanel>();
				if (panel != null && _go != go){
					return GameObjectEnumrate.Status.NoPush;
				}

				UIWidget widget = _go.GetComponent<UIWidget>();
				if(widget != null){
					widgets.Add(widget);
					min_depth = System.Math.Min(widget.depth, min_depth);
					max_depth = System.Math.Max(widget.depth, max_depth);
				}

				return GameObjectEnumrate.Status.Push;
			});

			widgets.ForEach(_w => {
				_w.depth = _w.depth - min_depth + depth;
			});

			return widgets.Count > 0 ? max_depth - min_depth + depth + 1 : 0;
		}

		public static bool GetMinWidgetDepth(GameObject go, out int out_depth)
		{
			GameObjectEnumrate e = new GameObjectEnumrate();
			int mindepth = int.MaxValue;
			
			e.Preorder(go, true, _go => {
				if (_go != go && _go.GetComponent<UIPanel>() != null){
					return GameObjectEnumrate.Status.NoPush;
				}
				
				UIWidget widget = _go.GetComponent<UIWidget>();
				if(widget != null){
					mindepth = System.Math.Min(widget.depth, mindepth);
				}
				
				return GameObjectEnumrate.Status.Push;
			});

			out_depth = mindepth;

			return mindepth != int.MaxValue;
		}

		public static bool GetMaxWidgetDepth(GameObject go, out int out_depth)
		{
			GameObjectEnumrate e = new GameObjectEnumrate();
			int maxdepth = int.MinValue;
			
			e.Preorder(go, true, _go => {
				if (_go != go && _go.GetComponent<UIPanel>() != null){
					return GameObjectEnumrate.Status.NoPush;
				}
				
				UIWidget widget = _go.GetComponent<UIWidget>();
				if(widget != null){
					maxdepth = System.Math.Max(widget.depth, maxdepth);
				}
				
				return GameObjectEnumrate.Status.Push;
			});

			out_depth = maxdepth;
			
			return maxdepth != int.MinValue;
		}
	}
}
