/*
 * Builds and draws a line-mesh grid for a GameObject. Property setters raise updateFlg only when a
 * value really changes, and Update rebuilds the mesh and material lazily before drawing it each
 * frame. OnDrawGizmos separately draws an invisible, pickable box over the same area.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex {
public class GridDrawer {

	private GameObject gameObject;


	/// <summary>
	/// <para>セルの色</para>
	/// </summary>
	private Color mColor = new Color(1.0f, 0.0f, 0.0f, 0.5f);
	
	/// <summary>
	/// <para>セルの横幅のサイズ</para>
	/// </summary>
	private float mCellWidth = 1.0f;

	/// <summary>
	/// <para>セルの縦幅のサイズ</para>
	/// </summary>
	private float mCellHeight = 1.0f;

	/// <summary>
	/// <para>Gizmoに当たり判定をつけるか</para>
	/// </summary>
	private bool mHitGizmo = true;

	/// <summary>
	/// <para>ピポット位置</para>
	/// </summary>
	private Pivot mPivot;

	/// <summary>
	/// <para>座標を再計算するか</para>
	/// </summary>
	private bool updateFlg = false;

	/// <summary>
	/// Vertex columns along X and rows along Y; a value of 1 or less means no cell fits, and the
	/// mesh is then neither rebuilt nor drawn.
	/// </summary>
	private int horzVertexCount = 0;
	private int vertVertexCount = 0;

	private Material mMaterial;
	private Mesh mMesh;

	private float mGridWidth = 1f;
	private float mGridHeight = 1f;

	public GridDrawer (GameObject go) {
		gameObject = go;
	}

	public Color color {
		set {
			if (mColor == value) { return; }
				mColor = value;
				updateFlg = true;
		}
		get {
			return mColor;
		}
	}

	public float cellWidth {
		set {
			if (mCellWidth == value) { return; }
				mCellWidth = value;
				updateFlg = true;
		}
		get {
			return mCellWidth;
		}
	}
	
	public float cellHeight {
		set {
			if (mCellHeight == value) { return; }
				mCellHeight = value;
				updateFlg = true;
		}
		get {
			return mCellHeight;
		}
	}
	
	public bool hitGizmo {
		set {
			if (mHitGizmo == value) { return; }
				mHitGizmo = value;
				updateFlg = true;
		}
		get {
			return mHitGizmo;
		}
	}

	public Pivot pivot {
		set {
			if (mPivot == value) { return; }
				mPivot = value;
				updateFlg = true;
		}
		get {
			return mPivot;
		}
	}

	public float gridWidth {
		set {
			if (mGridWidth == value) { return; }
			mGridWidth = value;
			updateFlg = true;
		}
		get {
			return mGridWidth;
		}
	}

	public float gridHeight {
		set {
			if (mGridHeight == value) { return; }
			mGridHeight = value;
			updateFlg = true;
		}
		get {
			return mGridHeight;
		}
	}

	public void OnDrawGizmos() {
		if (horzVertexCount <= 1 || vertVertexCount <= 1) {
			return;
		}
		Vector2 pivot = LayoutUtil.GetPivotOffset(this.pivot);
		// The grid spans -pivot to (1 - pivot) times its size, so its middle sits at (0.5 - pivot)
		// times the size, matching MakeVertices.
		Vector3 center = new Vector3((-pivot.x + 0.5f) * gridWidth, (-pivot.y + 0.5f) * gridHeight, 0);
		if (hitGizmo) {
			Color col = color;
			// Zero alpha keeps the cube invisible while still giving the Scene view a clickable
			// area over the grid.
			col.a = 0.0f;
			Gizmos.color = col;
			Gizmos.matrix = gameObject.transform.localToWorldMatrix;
			Gizmos.DrawCube(center, new Vector3(gridWidth, gridHeight, 0));
		}
	}

	public void Update() {
		if (updateFlg) {
			UpdateProperty();
		}
		if (horzVertexCount <= 1 || vertVertexCount <= 1) {
			return;
		}
		// Graphics.DrawMesh queues the mesh for the current frame only, so it must be called on
		// every Update.
		Graphics.DrawMesh(mMesh, gameObject.transform.localToWorldMatrix, mMaterial, gameObject.layer);
	}

	public void UpdateProperty() {
		updateFlg = false;
		// One vertex per cell boundary plus the start: gridWidth 2.5 with cellWidth 1 gives
		// ceil(2.5) + 1 = 4 columns, while gridWidth 0 gives 1, which aborts the rebuild.
		horzVertexCount = (int)System.Math.Ceiling(gridWidth / cellWidth) + 1;
		vertVertexCount = (int)System.Math.Ceiling(gridHeight / cellHeight) + 1;
		if (horzVertexCount <= 1 || vertVertexCount <= 1) {
			return;
		}

		// The previous material and mesh are destroyed so that each rebuild replaces them instead
		// of leaving them behind.
		UnityEngine.Object.DestroyImmediate(mMaterial);
		UnityEngine.Object.DestroyImmediate(mMesh);
		mMaterial = new Material(Shader.Find("Layout/Line"));
		mMaterial.color = color;
		mMesh = new Mesh();
		mMesh.vertices = MakeVertices();
		mMesh.SetIndices(MakeIndices(), MeshTopology.Lines, 0);
		mMesh.RecalculateBounds();
	}

	private Vector3[] MakeVertices() {
		Vector2 pivot = LayoutUtil.GetPivotOffset(this.pivot);
		Vector3 center = new Vector3(-pivot.x * gridWidth, -pivot.y * gridHeight, 0);
		// Vertices are stored column by column, so the vertex at column horz, row vert sits at
		// index horz * vertVertexCount + vert, which MakeIndices relies on.
		Vector3[] vector = new Vector3[horzVertexCount * vertVertexCount];
		
		int i = 0;
		for (int horz = 0; horz < horzVertexCount; ++horz) {
			for (int vert = 0; vert < vertVertexCount; ++vert) {
				Vector3 vertex = new Vector3(horz * cellWidth, vert * cellHeight, 0);
				// The last column or row is clamped to the grid edge, so with width 2.5 the X
				// positions are 0, 1, 2 and 2.5 rather than 3.
				vertex.x = Mathf.Min(vertex.x, gridWidth);
				vertex.y = Mathf.Min(vertex.y, gridHeight);
				vector[i] = vertex + center;
				i++;
			}
		}
		return vector;
	}


	private int[] MakeIndices() {
		// Each cell outlines itself with four two-index segments, going up, right, down and back;
		// 4 by 3 vertices give 3 * 2 cells and 48 indices.
		int[] index = new int[(horzVertexCount - 1) * (vertVertexCount - 1) * 2 * 4];
		int i = 0;
		for (int horz = 0; horz < horzVertexCount - 1; ++horz) {
			for (int vert = 0; vert < vertVertexCount - 1; ++vert) {
				index[i++] = (horz + 0) * vertVertexCount + (vert + 0);
				index[i++] = (horz + 0) * vertVertexCount + (vert + 1);

				index[i++] = (horz + 0) * vertVertexCount + (vert + 1);
				index[i++] = (horz + 1) * vertVertexCount + (vert + 1);

				index[i++] = (horz + 1) * vertVertexCount + (vert + 1);
				index[i++] = (horz + 1) * vertVertexCount + (vert + 0);

				index[i++] = (horz + 1) * vertVertexCount + (vert + 0);
				index[i++] = (horz + 0) * vertVertexCount + (vert + 0);
			}
		}
		return index;
	}
}
}
