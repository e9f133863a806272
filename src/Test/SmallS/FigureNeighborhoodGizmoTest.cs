/*
 * Adds two debug buttons. One shows the neighborhood data of the first fighter plug's AI on the
 * shared FigureNeighborhoodGizmo, and the other clears the gizmo.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test.SmallS
{
	// FigureNeighborhoodGizmo用のテストクラス
	public class FigureNeighborhoodGizmoTest : TestCmp<SmallStageTest>
	{
		ValriNex.AI2.FigureNeighborhoodGizmo neighborhoodGizmo;
		
		// 初期化
		public override void MainStart()
		{
			// The gizmo is fetched once here and used by both button handlers.
			neighborhoodGizmo = ValriNex.AI2.FigureNeighborhoodGizmo.Get();

			m.debugGUI.AddLabel("FigureNeighborhoodGizmoTest");
			m.debugGUI.AddButton("StartFirst", ()=>
			{
				var plug = PlugCtl.Get().fighterPlugSet.GetFirstPlug(true);
				neighborhoodGizmo.SetFigureNeighborhood(plug.fighterAI.fighterAIWork.wrkNeighborhood);
			});

			m.debugGUI.AddButton("Clear", ()=>
			{
				neighborhoodGizmo.Clear();
			});
		}
	}
}
