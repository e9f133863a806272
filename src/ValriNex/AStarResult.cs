/*
 * Wraps the node path from an AStarAlgorithm search and derives the waypoint list, the edge list
 * and the total distance on demand. Each derived value is built on first read and cached in a
 * field: null means not built for the lists, and WayUtil.Infinite means not built for the
 * distance. Clear only empties these caches, so the next read rebuilds them from the same
 * nodePath. A null path means the search failed, and it yields empty lists and a distance of 0.
 */
using System.Collections.Generic;

using Prirerex;

using ValriNex;

namespace ValriNex {
    public class AStarResult {
        private List<StageWayPoint> mPointList;

        private StageEdgeList mEdgeList;

        /// <summary>
        /// Holds WayUtil.Infinite until totalDistance computes it, so it doubles as the "not yet
        /// computed" marker.
        /// </summary>
        private float mEdgeTotalDistance;

        /// <summary>
        /// Builds a failed result: the path is null, so calcSuccess is false.
        /// </summary>
        public AStarResult() {
            nodePath = null;
            Clear();
        }

        public AStarResult(LinkedList<AStarAlgorithm.Node> path) {
            nodePath = path;
            Clear();
        }

        public void Clear() {
            mPointList = null;
            mEdgeList = null;
            mEdgeTotalDistance = WayUtil.Infinite;
        }

        public LinkedList<AStarAlgorithm.Node> nodePath { get; private set; }

        public bool calcSuccess {
            get {
                return nodePath != null;
            }
        }

        /// <summary>
        /// WayPoint順に並んだリスト。
        /// </summary>
        public List<StageWayPoint> pointList {
            get {
                // The cached list is returned, so every caller gets the same instance and sees
                // changes made by the others.
                if (mPointList != null) return mPointList;

                mPointList = new List<StageWayPoint>();
                if (nodePath != null) {
                    foreach (AStarAlgorithm.Node n in nodePath) {
                        mPointList.Add(n.wayPoint);
                    }
                }

                return mPointList;
            }
        }

        public StageEdgeList edgeList {
            get {
                if (mEdgeList != null) return mEdgeList;
                mEdgeList = new StageEdgeList();
                if (nodePath != null) {
                    foreach (AStarAlgorithm.Node n in nodePath) {
                        // The start node has no parentEdge, so the result has one edge fewer than
                        // pointList; for path A,B,C it holds A→B and B→C.
                        if (n.parentEdge != null) mEdgeList.Add(n.parentEdge);
                    }
                }

                return mEdgeList;
            }
        }

        public float totalDistance {
            get {
                // Returns the cached value unless it is still the Infinite marker.
                if (!WayUtil.IsInfinite(mEdgeTotalDistance)) {
                    return mEdgeTotalDistance;
                }

                if (nodePath != null) {
                    mEdgeTotalDistance = edgeList.totalDistance;
                } else {
                    // A failed search reports a distance of 0, not infinite, so this value is
                    // cached as well.
                    mEdgeTotalDistance = 0;
                }

                return mEdgeTotalDistance;
            }
        }

        /// <summary>
        /// Lists the waypoints comma-separated inside brackets; a failed search has a null path,
        /// which gives empty brackets.
        /// </summary>
        public override string ToString() {
            string str = string.Empty;
            // Despite its name, this becomes true after the first waypoint is written, so a comma
            // goes before every waypoint except the first: "[A,B,C]".
            bool first = false;
            if (nodePath == null) return "[]";
            foreach (AStarAlgorithm.Node node in nodePath) {
                if (first) {
                    str += ",";
                }
                str += node.wayPoint.ToString();

                first = true;
            }

            return "[" + str + "]";
        }
    }
}
