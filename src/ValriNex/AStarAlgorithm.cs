/*
 * Runs a uniform-cost search (no distance estimate) over StageWayPoint edges, from a start
 * waypoint to the cheapest reachable waypoint, other than the start, that a caller's predicate
 * accepts. Search clears the previous search's lists and stores the predicate. Traverse then keeps
 * taking the cheapest open node, closing it and relaxing its outgoing edges. nodeMap holds exactly
 * one Node per waypoint reached, so a cheaper route updates that node in place and moves it back
 * from the closed list to the open list. On success, TraverseSuccess follows parent links to build
 * the path; on failure, the result wraps a null path.
 */
using System;
using System.Collections.Generic;

using Prirerex;

using ValriNex;

namespace ValriNex {

    public class AStarAlgorithm {

        #region declare
        /// <summary>
        /// One search record per waypoint: totalCost is the cost from the start along the parent
        /// links, and a null parentWayPoint marks the start node.
        /// </summary>
        public class Node {
            public float totalCost;
            public StageWayPoint wayPoint;
            public StageWayPoint parentWayPoint;
            public StageEdge parentEdge;

            public Node(StageWayPoint w, float c, StageWayPoint p, StageEdge edge) {
                wayPoint = w;
                totalCost = c;
                parentWayPoint = p;
                parentEdge = edge;
            }
        }
        #endregion
        #region private member
        private LinkedList<Node> openList;
        private LinkedList<Node> closeList;
        private Dictionary<StageWayPoint, Node> nodeMap;
        private LinkedList<Node> nodePath;
        private AStarResult aStarResult;
        private Predicate<Node> completionPredicate;

        #endregion

        public AStarAlgorithm() {
            openList = new LinkedList<Node>();
            closeList = new LinkedList<Node>();
            nodeMap = new Dictionary<StageWayPoint, Node>();
            Clear();
        }

        /// <summary>
        /// Also drops the result, so the AStarResult from an earlier Search stays valid only
        /// through the reference its caller kept.
        /// </summary>
        public void Clear() {
            openList.Clear();
            closeList.Clear();
            nodeMap.Clear();
            nodePath = null;
            aStarResult = null;
            completionPredicate = null;
        }

        /// <summary>
        /// Search.
        /// </summary> 
        public AStarResult Search(
            EdgePassInfo passinfo, StageWayPoint w1, Predicate<Node> completion) {
            // Reset first so that nodes and cached costs from an earlier search cannot take part
            // in this one.
            Clear();
            Log.Assert(completion != null);
            completionPredicate = completion;
            Traverse(passinfo, w1);
            return aStarResult;
        }

        /// <summary>
        /// Traverse.
        /// </summary>
        private void Traverse(EdgePassInfo passinfo, StageWayPoint start) {
            // The start costs 0 and has no parent, which is what stops the backtracking loop in
            // TraverseSuccess.
            Node first = new Node(start, 0f, null, null);
            openList.AddLast(first);

            nodeMap[first.wayPoint] = first;
            while (openList.Count > 0) {
                Node n = PopFromOpen();

                // The start is never tested against the predicate, so a start that already
                // satisfies it still leads to some other waypoint or to failure.
                if ((n.wayPoint != start) && completionPredicate(n)) {
                    TraverseSuccess(n.wayPoint); return;
                }

                {
                    // Closing is not final: a node found later by a cheaper route is taken back
                    // out of this list.
                    closeList.AddLast(n);
                }

                {
                    foreach (StageEdge edge in n.wayPoint.edgeList) {
                        // The edge costs the pass cost of its type times its length. For example, a
                        // node with cost 3 and an edge of cost 1 and length 2 offers 5 to the neighbour.
                        float newcost = n.totalCost + passinfo.GetPassCost(edge.edgeAttribute.edgeType) * edge.distance;
                        // Only sw2 is treated as the neighbour, so each edge is followed in one
                        // direction, from the node being expanded.
                        StageWayPoint w2 = edge.sw2;
                        if (nodeMap.ContainsKey(w2)) {
                            // On an equal cost the existing route is kept, so ties favour the
                            // route found first.
                            if (nodeMap[w2].totalCost <= newcost) continue;

                            Node existingNode = nodeMap[w2];
                            existingNode.totalCost = newcost;
                            existingNode.parentWayPoint = n.wayPoint;
                            existingNode.parentEdge = edge;
                            // Find scans the closed list linearly; a node that is still open only
                            // has its cost and parent updated.
                            if (closeList.Find(existingNode) != null) {
                                closeList.Remove(existingNode);
                                openList.AddLast(existingNode);
                            }
                        } else {
                            Node cur = new Node(w2, newcost, n.wayPoint, edge);
                            openList.AddLast(cur);
                            nodeMap[w2] = cur;
                        }
                    }
                }
            }   // while (openList.Count > 0) 

            {
                // The open list ran dry without a match: the result has a null path, so
                // calcSuccess is false.
                aStarResult = new AStarResult(null);
            }
        }

        /// <summary>
        /// TraverseSuccess.
        /// </summary>
        private void TraverseSuccess(StageWayPoint end) {
            // Walks back from the end through parent links with AddFirst, so the path reads start
            // to end; for A→B→C it adds C, then B before it, then A.
            nodePath = new LinkedList<Node>();
            StageWayPoint cw = end;
            while (cw != null) {
                nodePath.AddFirst(nodeMap[cw]);
                cw = nodeMap[cw].parentWayPoint;
            }

            aStarResult = new AStarResult(nodePath);
        }

        /// <summary>
        /// PopFromOpen.
        /// </summary>
        private Node PopFromOpen() {
            // Linear scan for the lowest totalCost; strict < keeps the earliest-added node on
            // ties.
            Node minCost = null;
            foreach (Node node in openList) {
                if (minCost == null || node.totalCost < minCost.totalCost) {
                    minCost = node;
                }
            }

            openList.Remove(minCost);
            return minCost;
        }
    }
}
