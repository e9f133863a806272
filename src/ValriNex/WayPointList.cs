/*
 * Wraps a List<WayPoint> so it can be enumerated and indexed, with lookups by name and by nearest
 * position, and a way to set every point's gizmo label icon at once. The copy constructor copies
 * the list of references, so both lists share the same WayPoint objects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


namespace ValriNex
{
    public class WayPointList : IEnumerable<WayPoint>
    {
        public WayPointList()
        {
            points = new List<WayPoint>();
        }

        public WayPointList(WayPointList other)
        {
            // Only the list is copied; later adds or removes on one list do not affect the other.
            points = new List<WayPoint>(other.points);
        }

        IEnumerator<WayPoint> IEnumerable<WayPoint>.GetEnumerator()
        {
            return points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return points.GetEnumerator();
        }

        //=====================

        public void Add(WayPoint w)
        {
            this.points.Add(w);
        }

        public void Clear()
        {
            this.points.Clear();
        }

        public bool Contains(WayPoint w)
        {
            return this.points.Contains(w);
        }

        /// <summary>
        /// The inner list is handed out directly, so changes made through it change this list.
        /// </summary>
        public List<WayPoint> points { get; private set; }

        public void Remove(WayPoint w)
        {
            this.points.Remove(w);
        }

        public void RemoveAt(int index)
        {
            this.points.RemoveAt(index);
        }

        public int Count { get { return this.points.Count; } }

        public WayPoint this[int index] { get { return this.points[index]; } set { this.points[index] = value; } }
        
		//=====================

		public WayPoint FindFromName(string name)
		{
			// Returns the first point with that name, or null when none matches.
			return points.Find (_w => _w.name == name);
		}

		//=====================

		public void ResetGizmoLabelIcon() {
			// Teal is also the icon each WayPoint gets in its constructor.
			SetGizmoLabelIcon(Prirerex.IconManager.LabelIcon.Teal);
		}

		public void SetGizmoLabelIcon(Prirerex.IconManager.LabelIcon icon) {
			foreach (WayPoint w in points) {
				w.gizmoLabelIcon = icon;
			}
		}

		//=========================================================
		//=========================================================
		// Editor関連
		//=========================================================
		//=========================================================

		public WayPoint FindNearestWayPoint (Vector2 pos) {

			WayPoint nearWayPoint = null;
			// The starting 0 is never compared, since the first point is always taken through the
			// null check.
			float nearDist = 0;

			foreach (WayPoint wp in points) {
				float d = (wp.position - pos).sqrMagnitude;
				// Squared distances keep the same order as real distances; with a tie the earlier
				// point stays because the test is strict, and an empty list returns null.
				if (nearWayPoint == null || d < nearDist) {
					nearWayPoint = wp;
					nearDist = d;
				}
			}

			return nearWayPoint;
		}
	
	}
}
