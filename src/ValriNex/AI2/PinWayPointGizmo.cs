/*
 * Draws a figure's current pin waypoint each frame as a red plane with a white cross at z -0.5,
 * reading the pin from the plug's AI work. The cross lines are rebuilt only when the pin's
 * position changes.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class PinWayPointGizmo : MonoBehaviour
	{
		const float GizmoSizeX = 0.2f;
		const float GizmoSizeY = 0.5f;

		LineDrawer lineDrawer;
		PlaneDrawer planeDrawer;
		FigurePlug figurePlug;

		void Awake()
		{
			GizmoUtil.SetEnable(this);
			
			planeDrawer = new PlaneDrawer(gameObject);
			planeDrawer.planeSize = new Vector2(GizmoSizeX, GizmoSizeY);
			planeDrawer.worldCoordinate = true;
			planeDrawer.color = Color.red;

			lineDrawer = new LineDrawer(gameObject);
			lineDrawer.color = Color.white;
			lineDrawer.worldCoordinate = true;
		}

		void Update()
		{
			if(figurePlug == null || !figurePlug.isActive) return;

			//配置の更新
			var w = figurePlug.ai.work.wrkPinWayPoint;

			// Without a pin, the drawers are not updated this frame.
			if(w == null) return;

			Vector2 pos = w.position;
			
			Vector3 cent = new Vector3(pos.x, pos.y, -0.5f);
			if(planeDrawer.planeCenter != cent) {
				planeDrawer.planeCenter = cent;

				lineDrawer.ClearLine();
				// The end point of each line is pulled 0.01 toward -z.
				lineDrawer.AddLine(cent - Vector3.right * GizmoSizeX * 0.5f, cent + Vector3.right * GizmoSizeX * 0.5f - Vector3.forward * 0.01f);
				lineDrawer.AddLine(cent + Vector3.up * GizmoSizeY * 0.5f, cent - Vector3.up * GizmoSizeY * 0.5f - Vector3.forward * 0.01f);
			}

			planeDrawer.Update();
			lineDrawer.Update();
		}

		/// <summary>
		/// plugに対してラインをくっつける、既にくっついている場合は何もしない
		/// </summary>
		/// <param name="plug">Plug.</param>
		public static void AddWayPointGizmo(FigurePlug plug)
		{
			// The component is created once per figure game object, and later calls only point it
			// at the given plug.
			var pinl = Prirerex.Util.AddComponentIfNotExist<PinWayPointGizmo>(plug.figure.gameObject);

			pinl.figurePlug = plug;
		}
	}
}
