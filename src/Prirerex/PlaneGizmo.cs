using UnityEngine;
using Prirerex;

/// <summary>
/// Debug display of a rectangle on the XY plane at the object; pivot is the point of the rectangle placed on the object.
/// </summary>
public class PlaneGizmo : MonoBehaviour
{
	public Color color = Color.white;
	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
	public Vector2 planeSize = Vector2.one;

	PlaneDrawer planeDrawer;

	/// <summary>
	/// Applies color, pivot and size to the drawing.
	/// </summary>
	public void UpdateProperty()
	{
		if(planeDrawer == null){
			planeDrawer = new PlaneDrawer(gameObject);
		}

		Vector2 offset = LayoutUtil.GetPivotOffset(pivot);
		planeDrawer.planeCenter = new Vector2((0.5f - offset.x) * planeSize.x, (0.5f - offset.y) * planeSize.y);
		planeDrawer.planeSize = planeSize;
		planeDrawer.color = color;
	}

	void Update()
	{
		if(planeDrawer == null){
			UpdateProperty();
		}

		planeDrawer.Update();
	}

	void OnDrawGizmos()
	{
		if(planeDrawer != null){
			planeDrawer.OnDrawGizmos();
		}
	}
}
