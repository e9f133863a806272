/*
 * During MainReady, registers a debug start position and facing with Service.serviceDebugOption,
 * taking the position from CalcStartPosition, which returns Vector2.zero. It also adds a "test"
 * button that calls CalcStartPosition and a "hit" button that casts a 2D ray.
 */
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test.SmallS
{
	// スタート時のカメラポジションのテスト
	public class StartSceneCameraPosition : TestCmp<SmallStageTest>
	{
		// ====================
		// メンバー
		// ====================
		// 出撃する方向
		public Facing moveFacing = Facing.R;

		// Y座標の初期値
		public float startYPosition = 10.0f;

		// raycast関係
		public Vector2 raycastStartPos = new Vector2(1.0f, 10.0f);
		/// <summary>
		/// The length of the ray the "hit" button casts straight down from raycastStartPos.
		/// </summary>
		public float raycastDistance = 10.0f;

		// ====================
		// 動作
		// ====================
		public override void MainReady()
		{
			m.debugGUI.AddButton("test", ()=>
			{
				CalcStartPosition();
			});
			
			m.debugGUI.AddButton("hit", ()=>
			{
				Vector2 rayStart = new Vector2(1.0f, 100.0f);
				LayerMask checkLayerMask = ActionLayer.actionGroundLayer;
				RaycastHit2D hit = Physics2D.Raycast( raycastStartPos, new Vector2(0,-1), raycastDistance );
			});
			
			// Runs at ready time, so the moveFacing value in the inspector at that moment is the
			// one used.
			Service.serviceDebugOption.SetStartPosition(true, moveFacing, CalcStartPosition());
		}

		// 開始座標の計算
		Vector2 CalcStartPosition()
		{
			return Vector2.zero;
		}
	}
}
