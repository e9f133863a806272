using System.Collections.Generic;
using UnityEngine;
using Prirerex;

/// <summary>
/// Draws a set of line segments: AddLine adds, UpdateProperty builds the mesh, Update draws it every frame.
/// </summary>
public class LineDrawer
{
	GameObject gameObject;
	List<Vector3> points = new List<Vector3>();
	Mesh mMesh;
	Material mMaterial;
	Color mColor = Color.white;

	public LineDrawer(GameObject go)
	{
		gameObject = go;
	}

	/// <summary>
	/// When true the line positions are world positions, otherwise local to gameObject.
	/// </summary>
	public bool worldCoordinate { get; set; }

	public Color color{
		get{
			return mColor;
		}
		set{
			mColor = value;
			if(mMaterial != null){
				mMaterial.color = value;
			}
		}
	}

	public void AddLine(Vector3 from, Vector3 to)
	{
		points.Add(from);
		points.Add(to);
	}

	/// <summary>
	/// Removes the lines (the drawn mesh stays until the next UpdateProperty).
	/// </summary>
	public void ClearLine()
	{
		points.Clear();
	}

	/// <summary>
	/// Removes the lines and the mesh.
	/// </summary>
	public void Clear()
	{
		points.Clear();
		Object.DestroyImmediate(mMesh);
		Object.DestroyImmediate(mMaterial);
		mMesh = null;
		mMaterial = null;
	}

	/// <summary>
	/// Rebuilds the mesh from the added lines.
	/// </summary>
	public void UpdateProperty()
	{
		Object.DestroyImmediate(mMesh);
		Object.DestroyImmediate(mMaterial);

		mMaterial = new Material(Util.FindShader("Layout/Line"));
		mMaterial.color = mColor;

		int[] indices = new int[points.Count];
		for(int i = 0; i < indices.Length; i++){
			indices[i] = i;
		}

		mMesh = new Mesh();
		mMesh.vertices = points.ToArray();
		mMesh.SetIndices(indices, MeshTopology.Lines, 0);
	}

	public void Update()
	{
		if(mMesh == null || mMaterial == null)
			return;

		Matrix4x4 matrix = worldCoordinate ? Matrix4x4.identity : gameObject.transform.localToWorldMatrix;
		Graphics.DrawMesh(mMesh, matrix, mMaterial, gameObject.layer);
	}
}
