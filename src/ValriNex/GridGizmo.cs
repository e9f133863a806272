/*
 * Keeps grid settings as inspector fields and hands them to a GridDrawer created in OnEnable,
 * forwarding Update and OnDrawGizmos to it. UpdateProperty copies each field into the drawer,
 * whose setters flag only changed values, then forces an immediate rebuild through the drawer's
 * own UpdateProperty.
 */
using UnityEngine;
using Pivot = UIWidget.Pivot;

namespace ValriNex {
[ExecuteInEditMode]
public class GridGizmo : MonoBehaviour {
	
	/// <summary>
	/// <para>セルの色</para>
	/// </summary>
	public Color color = new Color(1.0f, 0.0f, 0.0f, 0.5f);
	
	/// <summary>
	/// <para>セルの横幅のサイズ</para>
	/// </summary>
	public float cellWidth = 1.0f;

	/// <summary>
	/// <para>セルの縦幅のサイズ</para>
	/// </summary>
	public float cellHeight = 1.0f;

	/// <summary>
	/// <para>Gizmoに当たり判定をつけるか</para>
	/// </summary>
	public bool hitGizmo = true;

	/// <summary>
	/// <para>ピポット位置</para>
	/// </summary>
	public Pivot mPivot;

	public float gridWidth = 1;
	public float gridHeight = 1;
	
	private GridDrawer gridDrawer;

	void Awake() { GizmoUtil.SetEnable(this); }

	void OnEnable() {
		gridDrawer = new GridDrawer(gameObject);
		UpdateProperty();
	}

	void OnDrawGizmos() {
		if (gridDrawer == null) { return; }
		gridDrawer.OnDrawGizmos();
	}

	void Update() {
		if (gridDrawer == null) { return; }
		gridDrawer.Update();
	}

	public void UpdateProperty() {
		// gridDrawer is null until OnEnable runs, so calls made earlier do nothing.
		if (gridDrawer == null) { return ; }
		gridDrawer.color = color;
		gridDrawer.cellWidth = cellWidth;
		gridDrawer.cellHeight = cellHeight;
		gridDrawer.hitGizmo = hitGizmo;
		gridDrawer.pivot = mPivot;
		gridDrawer.gridWidth = gridWidth;
		gridDrawer.gridHeight = gridHeight;
		gridDrawer.UpdateProperty();
	}
}
}
