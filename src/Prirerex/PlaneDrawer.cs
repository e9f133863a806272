using UnityEngine;
using Prirerex;

/// <summary>
/// Draws a filled rectangle on the XY plane; the mesh is rebuilt in the next Update after a change.
/// </summary>
public class PlaneDrawer
{
	GameObject gameObject;
	Mesh mMesh;
	Material mMaterial;
	bool updateFlg = true;

	Vector3 mPlaneCenter = Vector3.zero;
	Vector2 mPlaneSize = Vector2.one;
	Color mColor = Color.white;

	public PlaneDrawer(GameObject go)
	{
		gameObject = go;
		hitGizmo = true;
	}

	/// <summary>
	/// When true the positions are world positions, otherwise local to gameObject.
	/// </summary>
	public bool worldCoordinate { get; set; }

	/// <summary>
	/// Whether a transparent gizmo is drawn so it can be picked in the scene view.
	/// </summary>
	public bool hitGizmo { get; set; }

	public Vector3 planeCenter{
		get{ return mPlaneCenter; }
		set{ if(mPlaneCenter != value){ mPlaneCenter = value; updateFlg = true; } }
	}

	public Vector2 planeSize{
		get{ return mPlaneSize; }
		set{ if(mPlaneSize != value){ mPlaneSize = value; updateFlg = true; } }
	}

	public Color color{
		get{ return mColor; }
		set{ if(mColor != value){ mColor = value; updateFlg = true; } }
	}

	public void Update()
	{
		if(updateFlg){
			UpdateProperty();
		}

		Graphics.DrawMesh(mMesh, DrawMatrix(), mMaterial, gameObject.layer);
	}

	public void OnDrawGizmos()
	{
		if(hitGizmo)
		{
			// Alpha 0 keeps the plane pickable in the scene view without drawing over it.
			Gizmos.color = new Color(mColor.r, mColor.g, mColor.b, 0f);
			Gizmos.matrix = DrawMatrix();
			Gizmos.DrawCube(mPlaneCenter, new Vector3(mPlaneSize.x, mPlaneSize.y, 0f));
		}
	}

	Matrix4x4 DrawMatrix()
	{
		return worldCoordinate ? Matrix4x4.identity : gameObject.transform.localToWorldMatrix;
	}

	void UpdateProperty()
	{
		updateFlg = false;

		Object.DestroyImmediate(mMesh);
		Object.DestroyImmediate(mMaterial);

		mMaterial = new Material(Util.FindShader("Layout/Plane"));
		mMaterial.color = mColor;

		Vector2 h = mPlaneSize * 0.5f;
		Vector3 c = mPlaneCenter;

		mMesh = new Mesh();
		mMesh.vertices = new Vector3[] {
			c + new Vector3(-h.x, -h.y, 0f),
			c + new Vector3( h.x, -h.y, 0f),
			c + new Vector3( h.x,  h.y, 0f),
			c + new Vector3(-h.x,  h.y, 0f),
		};
		mMesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
	}
}
