/*
 * Draws the BoxCollider2D's rectangle each frame through a RectDrawer, plus a filled plane from a
 * PlaneDrawer when fillRect is set. Before drawing, Update copies the collider's center and size,
 * the color and hitGizmo into both drawers. The drawers are built once, on the first OnEnable, and
 * Update and OnDrawGizmos do nothing before that.
 */
namespace ValriNex {
using UnityEngine;

// Gizmoで3D板ポリを描いてくれるやつ.
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]
public class BoxCollider2DGizmo : MonoBehaviour 
{
	private PlaneDrawer planeDrawer;
	private RectDrawer rectDrawer;

	private BoxCollider2D boxCollider2D;

	// ゲームビューでは非表示.
	public bool hideIfDisable = true;

	// 色
	public Color color = Color.white;
	
	// Gizmoを表示しない.
	public bool hitGizmo = true;

	// Trueなら板ポリを書くぞ.
	public bool fillRect = true;
	
	void Awake()
	{
		GizmoUtil.SetEnable(this);
	}
	
	void OnEnable()
	{
		if(planeDrawer != null)
		{
			return;
		}
		
		boxCollider2D = Prirerex.Util.GetComponent<BoxCollider2D>(gameObject, true);
		
		planeDrawer = new PlaneDrawer(gameObject);
		rectDrawer = new RectDrawer(gameObject);
	}
	
	void Update ()
	{
		if(planeDrawer == null)
		{
			return;
		}

		planeDrawer.planeCenter = boxCollider2D.center;
		planeDrawer.planeSize = boxCollider2D.size;
		planeDrawer.color = color;
		planeDrawer.hitGizmo = hitGizmo;

		rectDrawer.rectCenter = boxCollider2D.center;
		rectDrawer.rectSize = boxCollider2D.size;
		rectDrawer.color = color;
		rectDrawer.hitGizmo = hitGizmo;

		
		// ゲームビューのみ表示非フラグ.
		if(!hideIfDisable)
		{
			Draw ();			
		}
		else if(boxCollider2D.enabled)
		{
			Draw ();
		}
	}

	// Gizmo呼び出し.
	public void OnDrawGizmos()
	{
		if(planeDrawer == null)
		{
			return;
		}
		planeDrawer.OnDrawGizmos();
	}

	private void Draw()
	{	
		if(fillRect)
		{
			planeDrawer.Update();
		}
				
		rectDrawer.Update();
	}
}
}
