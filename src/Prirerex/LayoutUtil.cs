using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout helpers and meshes for debug displays.
/// </summary>
public static class LayoutUtil
{
	/// <summary>
	/// Position of a pivot, (0,0) bottom left to (1,1) top right.
	/// </summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pivot)
	{
		Vector2 v = Vector2.zero;

		if(pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Bottom){
			v.x = 0.5f;
		}
		else if(pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight){
			v.x = 1f;
		}

		if(pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Right){
			v.y = 0.5f;
		}
		else if(pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.TopRight){
			v.y = 1f;
		}

		return v;
	}

	/// <summary>
	/// Clamps v into the rectangle of the given size around center.
	/// </summary>
	public static Vector2 ClampRect(Vector2 v, Vector2 center, Vector2 size)
	{
		Vector2 half = size * 0.5f;
		v.x = Mathf.Clamp(v.x, center.x - half.x, center.x + half.x);
		v.y = Mathf.Clamp(v.y, center.y - half.y, center.y + half.y);
		return v;
	}

	/// <summary>
	/// Clamps point into the convex quadrilateral p1-p2-p3-p4 on the XY plane: outside, the nearest point on an edge; z is kept.
	/// </summary>
	public static Vector3 ClipTetragon(Vector3 point, Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
	{
		Vector2 p = point;
		Vector2[] corners = { p1, p2, p3, p4 };

		// Inside when the point is on the same side of every edge.
		bool positive = false;
		bool negative = false;
		for(int i = 0; i < 4; i++)
		{
			Vector2 a = corners[i];
			Vector2 b = corners[(i + 1) % 4];
			float cross = (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
			if(cross > 0f) positive = true;
			if(cross < 0f) negative = true;
		}

		if(positive == false || negative == false)
			return point;

		Vector2 nearest = p;
		float nearestdistance = float.MaxValue;
		for(int i = 0; i < 4; i++)
		{
			Vector2 a = corners[i];
			Vector2 ab = corners[(i + 1) % 4] - a;
			float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
			Vector2 q = a + ab * t;
			float distance = (p - q).sqrMagnitude;
			if(distance < nearestdistance)
			{
				nearest = q;
				nearestdistance = distance;
			}
		}

		return new Vector3(nearest.x, nearest.y, point.z);
	}

	/// <summary>
	/// Mesh of a box of the given size around center (4 vertices per face).
	/// </summary>
	public static Mesh MakeCubeMesh(Vector3 center, Vector3 size)
	{
		return MakeCube(center, size, false);
	}

	/// <summary>
	/// MakeCubeMesh with vertex colors whose brightness depends on the face direction.
	/// </summary>
	public static Mesh MakeColoredCubeMesh(Vector3 center, Vector3 size)
	{
		return MakeCube(center, size, true);
	}

	/// <summary>
	/// Line mesh of the edges of a triangle mesh (each edge once).
	/// </summary>
	public static Mesh MakeLineMeshFromTriangle(Mesh mesh)
	{
		int[] triangles = mesh.triangles;
		Vector3[] vertices = mesh.vertices;
		List<int> indices = new List<int>();
		HashSet<long> edges = new HashSet<long>();

		for(int i = 0; i + 2 < triangles.Length; i += 3)
		{
			AddEdge(triangles[i], triangles[i + 1], indices, edges);
			AddEdge(triangles[i + 1], triangles[i + 2], indices, edges);
			AddEdge(triangles[i + 2], triangles[i], indices, edges);
		}

		Mesh line = new Mesh();
		line.vertices = vertices;
		line.SetIndices(indices.ToArray(), MeshTopology.Lines, 0);
		return line;
	}

	//////////////////////////////////////////////////////////////////

	static void AddEdge(int a, int b, List<int> indices, HashSet<long> edges)
	{
		long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;

		if(edges.Add(key))
		{
			indices.Add(a);
			indices.Add(b);
		}
	}

	static Mesh MakeCube(Vector3 center, Vector3 size, bool colored)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();

		Vector3[] faceNormals = {
			Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back,
		};

		Vector3 half = size * 0.5f;

		foreach(Vector3 n in faceNormals)
		{
			// Two axes across the face, chosen so the corners wind the same way on every face.
			Vector3 u = new Vector3(n.y, n.z, n.x);
			Vector3 v = Vector3.Cross(n, u);
			int start = vertices.Count;

			// Top faces are brightest, bottom faces darkest.
			float light = 0.75f + 0.25f * n.y - 0.1f * Mathf.Abs(n.x);

			foreach(Vector3 corner in new Vector3[] { -u - v, u - v, u + v, -u + v })
			{
				Vector3 p = n + corner;
				vertices.Add(center + new Vector3(p.x * half.x, p.y * half.y, p.z * half.z));
				colors.Add(new Color(light, light, light, 1f));
			}

			triangles.Add(start);
			triangles.Add(start + 2);
			triangles.Add(start + 1);
			triangles.Add(start);
			triangles.Add(start + 3);
			triangles.Add(start + 2);
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		if(colored){
			mesh.colors = colors.ToArray();
		}
		return mesh;
	}
}
