// Path-finding: a way graph built as a stage builds it (StageWayGraph with StageWayPoints linked through their
// original links, a WayGroupWall typing its edges, Connect), searched with AStarAlgorithm2 and AStarAlgorithm.
using System.Linq;
using UnityEngine;
using ValriNex;
using Xunit;

public class PathTests : GameTest
{
	StageWayGraph graph;

	// S(0,0) -wall-> G(0,2), and the ground way S -> A(2,0) -> B(2,2) -> G; X(5,5) leads only out, to A.
	StageWayPoint S, A, B, G, X;

	public PathTests()
	{
		GameObject go = new GameObject("StageWayGraph");
		this.graph = go.AddComponent<StageWayGraph>();
		this.S = this.Point("S", 0, 0);
		this.A = this.Point("A", 2, 0);
		this.B = this.Point("B", 2, 2);
		this.G = this.Point("G", 0, 2);
		this.X = this.Point("X", 5, 5);
		this.S.originalLinks.AddRange(new[] { this.A, this.G });
		this.A.originalLinks.Add(this.B);
		this.B.originalLinks.Add(this.G);
		this.X.originalLinks.Add(this.A);

		GameObject wallGo = new GameObject("Wall");
		Prirerex.Util.AddChildIdentity(this.graph.goGroupParent, wallGo);
		WayGroupWall wall = wallGo.AddComponent<WayGroupWall>();
		wall.stageWayPoints = new System.Collections.Generic.List<StageWayPoint> { this.G, this.S };
		wall.InvokePropertyChanged();

		this.graph.Connect();
	}

	StageWayPoint Point(string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		Prirerex.Util.AddChildIdentity(this.graph.goPointParent, go);
		go.transform.position = new Vector3(x, y, 0);
		return go.AddComponent<StageWayPoint>();
	}

	[Fact]
	public void AStarFindsAPathOnTheWayGraph()
	{
		EdgePassInfo pass = new EdgePassInfo().SetAllEdgePass();
		AStarResult2 result = new AStarAlgorithm2().Search(pass, this.S.wayPoint, this.G.wayPoint);

		Assert.True(result.calcSuccess);
		// The wall is the shortest way; its 2 units get two relay points (at 1/3 and 2/3).
		Assert.Equal(new[] { this.S.wayPoint, this.G.wayPoint }, new[] { result.wayPointList.First(), result.wayPointList.Last() });
		Assert.Equal(4, result.wayPointList.Count);
		Assert.Equal(2f, result.totalDistance, 3);
		Assert.True(result.edgeList.ContainsEdgeType(EdgeType.ClingUp));

		// The stage-point search takes the same way on the stage edges.
		AStarResult stage = new AStarAlgorithm().Search(pass, this.S, n => n.wayPoint == this.G);
		Assert.Equal(new[] { this.S, this.G }, stage.pointList);
		Assert.Equal(2f, stage.totalDistance, 3);
	}

	// The cost of an edge is the pass cost of its kind times its length: the cheaper kind wins, not the shorter way.
	// The wall's last relay point is taken first and reaches G first; the search ends only when G is the cheapest open point.
	[Fact]
	public void TheCostOfAnEdgeIsItsPassCostTimesItsLength()
	{
		EdgePassInfo pass = new EdgePassInfo();
		pass.SetPass(EdgeType.Ground, 1f);
		pass.SetPass(EdgeType.ClingUp, 3.5f);
		AStarResult2 result = new AStarAlgorithm2().Search(pass, this.S.wayPoint, this.G.wayPoint);

		// The wall (2 units at 3.5) costs more than the ground way (6 units at 1).
		Assert.True(result.calcSuccess);
		Assert.Equal(6f, result.totalDistance, 3);
		Assert.Contains(this.B.wayPoint, result.wayPointList);

		// The stage-point search weighs its edges by the same pass costs.
		AStarResult stage = new AStarAlgorithm().Search(pass, this.S, n => n.wayPoint == this.G);
		Assert.Equal(new[] { this.S, this.A, this.B, this.G }, stage.pointList);
	}

	// Edges lead one way: X reaches G, but nothing leads back to X.
	[Fact]
	public void NoPathGivesAFailedResult()
	{
		EdgePassInfo pass = new EdgePassInfo().SetAllEdgePass();
		AStarAlgorithm2 aStar = new AStarAlgorithm2();
		Assert.True(aStar.Search(pass, this.X.wayPoint, this.G.wayPoint).calcSuccess);

		AStarResult2 result = aStar.Search(pass, this.S.wayPoint, this.X.wayPoint);
		Assert.False(result.calcSuccess);
		Assert.Empty(result.wayPointList.ToList());
		Assert.Equal(0f, result.totalDistance);

		AStarResult stage = new AStarAlgorithm().Search(pass, this.S, n => n.wayPoint == this.X);
		Assert.False(stage.calcSuccess);
		Assert.Empty(stage.pointList);
	}
}
