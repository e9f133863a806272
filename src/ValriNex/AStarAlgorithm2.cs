/*
 * Runs an A* search on the WayPoint graph from a given start to a given goal, using straight-line
 * distance between positions as the estimate of the remaining cost. Every node keeps its cost from
 * the start, its estimate to the goal and their sum. PopFromOpen orders by that sum, while
 * decisions about replacing a route use only the cost from the start. Search resets the lists,
 * Traverse expands nodes until the goal comes off the open list, and TraverseSuccess rebuilds the
 * path from prevPoint links. On failure Search returns one shared static failure result. Waypoints
 * that are reached for the first time get a green gizmo label.
 */
using System.Collections.Generic;

using Prirerex;

using ValriNex;

namespace ValriNex
{
    public class AStarAlgorithm2
    {
        #region declare
        /// <summary>
        /// costFromStart is the edge cost accumulated so far, costToGoal is the straight-line
        /// distance to the goal, and totalCost is their sum, used only to pick the next node.
        /// </summary>
        public class Node
        {
            public float totalCost;
            public float costToGoal;
            public float costFromStart;
            public WayPoint wayPoint;
            public WayPoint prevPoint;
            public Edge prevEdge;

            /// <summary>
            /// Only totalCost is set here; Traverse fills in both cost parts and the sum right
            /// after construction.
            /// </summary>
            public Node(WayPoint w, WayPoint p, Edge edge)
            {
                wayPoint = w;
                prevPoint = p;
                prevEdge = edge;
                totalCost = 0f;
            }
        }
        #endregion
        #region private member
        private LinkedList<Node> openList;
        private LinkedList<Node> closeList;
        private Dictionary<WayPoint, Node> nodeMap;
        private LinkedList<Node> nodePath;
        private AStarResult2 aStarResult;
        #endregion

        public AStarAlgorithm2()
        {
            openList = new LinkedList<Node>();
            closeList = new LinkedList<Node>();
            nodeMap = new Dictionary<WayPoint, Node>();
            Clear();
        }

        /// <summary>
        /// A single static instance is returned for every failed search by every AStarAlgorithm2,
        /// so callers share it.
        /// </summary>
        private static AStarResult2 failureResult = new AStarResult2();
        public void Clear()
        {
            openList.Clear();
            closeList.Clear();
            nodeMap.Clear();
            nodePath = null;
            aStarResult = null;
        }

        /// <summary>
        /// Search.
        /// </summary> 
        public AStarResult2 Search(EdgePassInfo edgepass, WayPoint start, WayPoint goal)
        {
            Log.Assert(start != null);
            Log.Assert(goal != null);

            // Clear runs after the asserts, so the previous search's lists remain until the inputs
            // have been checked.
            Clear();
            Traverse(edgepass, start, goal);
            return aStarResult;
        }

        /// <summary>
        /// Traverse.
        /// </summary>
        private void Traverse(EdgePassInfo edgepass, WayPoint start, WayPoint goal)
        {
            Node first;
            first = new Node(start, null, null);
            first.costFromStart = 0.0f;
            // Example: start at (0,0,0) and goal at (3,4,0) give costToGoal 5 and totalCost 5.
            first.costToGoal = (start.position - goal.position).magnitude;
            first.totalCost = first.costFromStart + first.costToGoal;
            openList.AddLast(first);
            nodeMap[first.wayPoint] = first;

            while (openList.Count > 0)
            {
                Node n = PopFromOpen();
                // The goal is tested when it is popped, not when it is first reached, so a cheaper
                // route found later can still replace it; start == goal returns a one-node path.
                if (n.wayPoint == goal)
                {
                    TraverseSuccess(n.wayPoint); return;
                }

                {
                    closeList.AddLast(n);
                }

                {
                    foreach (Edge edge in n.wayPoint.edgeList)
                    {
                        // Edge.CalcCost decides the step cost from edgepass; only edge.w2 is
                        // followed, so edges are directed.
                        float newcost = n.costFromStart + edge.CalcCost(edgepass);
                        WayPoint w2 = edge.w2;
                        if (nodeMap.ContainsKey(w2))
                        {
                            // The comparison uses costFromStart, so the estimate never affects
                            // which route to a waypoint is kept; ties keep the existing route.
                            if (nodeMap[w2].costFromStart <= newcost) continue;
                            Node existingNode = nodeMap[w2];
                            existingNode.costFromStart = newcost;
                            existingNode.costToGoal = (w2.position - goal.position).magnitude;
                            existingNode.totalCost = existingNode.costFromStart + existingNode.costToGoal;
                            existingNode.prevPoint = n.wayPoint;
                            existingNode.prevEdge = edge;
                            // A closed node that improves goes back into the open list so that its
                            // neighbours are relaxed again with the lower cost.
                            if (closeList.Find(existingNode) != null)
                            {
                                closeList.Remove(existingNode);
                                openList.AddLast(existingNode);
                            }
                        }
                        else
                        {
                            Node cur = new Node(w2, n.wayPoint, edge);
                            cur.costFromStart = newcost;
                            cur.costToGoal = (w2.position - goal.position).magnitude;
                            cur.totalCost = cur.costFromStart + cur.costToGoal;

                            openList.AddLast(cur);
                            // Only waypoints seen for the first time get the green label; nodes
                            // updated through the branch above keep theirs.
                            w2.gizmoLabelIcon = IconManager.LabelIcon.Green;
                            nodeMap[w2] = cur;
                        }
                    }
                }
            }   // while (openList.Count > 0)

            {
                // No path: every failed search returns the shared static failureResult.
                aStarResult = failureResult;
            }
        }

        /// <summary>
        /// TraverseSuccess.
        /// </summary>
        private void TraverseSuccess(WayPoint end)
        {
            // Backtracks through prevPoint with AddFirst, giving the path in order from start to
            // goal; the start's null prevPoint ends the loop.
            nodePath = new LinkedList<Node>();
            WayPoint cw = end;
            while (cw != null)
            {
                nodePath.AddFirst(nodeMap[cw]);
                cw = nodeMap[cw].prevPoint;
            }

            aStarResult = new AStarResult2(nodePath);
        }

        /// <summary>
        /// PopFromOpen.
        /// </summary>
        private Node PopFromOpen()
        {
            // Linear scan by totalCost (cost plus estimate); strict < keeps the earlier node on
            // ties.
            Node minCost = null;
            foreach (Node node in openList)
            {
                if (minCost == null || node.totalCost < minCost.totalCost)
                {
                    minCost = node;
                }
            }

            openList.Remove(minCost);
            return minCost;
        }

    }
}
