/*
 * Forwards a cube gizmo to a CubeDrawer. OnEnable builds a fresh drawer for this GameObject and
 * pushes the inspector fields into it, then Update and OnDrawGizmos hand each frame's work to that
 * drawer. Edits to the fields reach the drawer only when UpdateProperty runs.
 */
using UnityEngine;

namespace ValriNex {
[ExecuteInEditMode]
public class CubeGizmo : MonoBehaviour {

	public Color color = Color.white;

	public bool hitGizmo = true;

	public float scale = 1.0f;

	public bool diffuseColor = true;

	public Texture2D mTexture2D;

	private CubeDrawer cubeDrawer;

	public bool wireFrame = false;

	void Awake() { GizmoUtil.SetEnable(this); }

	void OnEnable() {
		cubeDrawer = new CubeDrawer(gameObject);
		UpdateProperty();
	}

	void Update() {
		if (cubeDrawer == null) { return; }
		cubeDrawer.Update();
	}

	void OnDrawGizmos() {
		if (cubeDrawer == null) { return; }
		cubeDrawer.OnDrawGizmos();
	}

	public void UpdateProperty() {
		if (cubeDrawer == null) { return; }
		cubeDrawer.UpdateTexture2D(mTexture2D);
		cubeDrawer.color = color;
		cubeDrawer.hitGizmo = hitGizmo;
		cubeDrawer.scale = scale;
		cubeDrawer.wireFrame = wireFrame;
		cubeDrawer.diffuseColor = diffuseColor;
		cubeDrawer.UpdateProperty();
	}
}
}
