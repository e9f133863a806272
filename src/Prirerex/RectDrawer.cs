/*
 * Draws a rectangle outline through a LineDrawer. The center and size setters mark it dirty only
 * on a real change, and the next Update rebuilds the four edges and the line mesh before drawing.
 * Color goes straight to the LineDrawer material, so it needs no rebuild.
 */
using UnityEngine;

/// <summary>
/// Draws the outline of a rectangle on the XY plane.
/// </summary>
public class RectDrawer
{
	LineDrawer lineDrawer;
	bool updateFlg = true;

	Vector3 mRectCenter = Vector3.zero;
	Vector2 mRectSize = Vector2.one;

	public RectDrawer(GameObject go)
	{
		lineDrawer = new LineDrawer(go);
		hitGizmo = true;
	}

	/// <summary>
	/// The outline makes no gizmo, so this is only kept.
	/// </summary>
	public bool hitGizmo { get; set; }

	public Vector3 rectCenter{
		get{ return mRectCenter; }
		set{ if(mRectCenter != value){ mRectCenter = value; updateFlg = true; } }
	}

	public Vector2 rectSize{
		get{ return mRectSize; }
		set{ if(mRectSize != value){ mRectSize = value; updateFlg = true; } }
	}

	public Color color{
		get{ return lineDrawer.color; }
		set{ lineDrawer.color = value; }
	}

	public void Update()
	{
		if(updateFlg)
		{
			updateFlg = false;

			// Center (0,0,0) and size (2,1) give corners from (-1,-0.5) to (1,0.5).
			Vector2 h = mRectSize * 0.5f;
			Vector3 c = mRectCenter;
			Vector3 p0 = c + new Vector3(-h.x, -h.y, 0f);
			Vector3 p1 = c + new Vector3( h.x, -h.y, 0f);
			Vector3 p2 = c + new Vector3( h.x,  h.y, 0f);
			Vector3 p3 = c + new Vector3(-h.x,  h.y, 0f);

			// Clear drops the previous edges; otherwise each rebuild would add four more lines.
			lineDrawer.Clear();
			lineDrawer.AddLine(p0, p1);
			lineDrawer.AddLine(p1, p2);
			lineDrawer.AddLine(p2, p3);
			lineDrawer.AddLine(p3, p0);
			lineDrawer.UpdateProperty();
		}

		lineDrawer.Update();
	}
}
