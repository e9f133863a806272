/*
 * Collision test scene. Three debug buttons move collider1 by the offset that ColliderUtil
 * computes against collider2, so the two boxes end up touching without overlapping. Two ClosestOBB
 * overloads find the point of an oriented box nearest to a 2D point. They project onto the box's
 * right, up and forward axes and clamp each projection to a half size. One overload takes the half
 * sizes from a BoxCollider2D's bounds, the other from a transform's lossy scale.
 */
using UnityEngine;
using ValriNex;

namespace Test 
{
	/// <summary>
	/// 衝突テスト
	/// </summary>
	public class CollisionTest : MonoBehaviour 
	{
		private Prirerex.LabelGUI 		labelGUI1;
		private Prirerex.LabelGUI 		labelGUI2;
		private Prirerex.DebugGUI 		debugGUI;
		private Transform			p1;
		private Transform			p2;
		private Transform			duplicateCenter;
		private BoxCollider2D 		collider1;
		private BoxCollider2D 		collider2;

		/// <summary>
		/// 開始時
		/// </summary>
		void Start () 
		{
			this.p1			= Prirerex.Util.FindAndGetComponent<Transform>(this.gameObject, "P1", true);
			this.p2			= Prirerex.Util.FindAndGetComponent<Transform>(this.gameObject, "P2", true);
			this.collider1	= Prirerex.Util.FindAndGetComponent<BoxCollider2D>(this.gameObject, "Collider1", true);
			this.collider2	= Prirerex.Util.FindAndGetComponent<BoxCollider2D>(this.gameObject, "Collider2", true);
			this.labelGUI1	= Prirerex.Util.FindAndGetComponent<Prirerex.LabelGUI>(this.gameObject, "LabelGUI1", true);
			this.labelGUI2	= Prirerex.Util.FindAndGetComponent<Prirerex.LabelGUI>(this.gameObject, "LabelGUI2", true);
			
			this.debugGUI = Prirerex.Util.GetComponent<Prirerex.DebugGUI>(this.gameObject, true);
			
			// collider1とcollider2を引っ付けて、重なり合わないように動かす
			this.debugGUI.AddButton("StickyLeftSide", () => {
					var v = ColliderUtil.StickyLeftSide(collider1, collider2);
					// Only x and y of the returned offset are applied, so the collider keeps its
					// z.
					collider1.transform.position += new Vector3(v.x, v.y, 0);
				});
			
			this.debugGUI.AddButton("StickyRightSide", () => {
					var v = ColliderUtil.StickyRightSide(collider1, collider2);
					collider1.transform.position += new Vector3(v.x, v.y, 0);
				});
			
			this.debugGUI.AddButton("StickyVector", () => {
					var v = ColliderUtil.StickyVector(collider1, collider2, -2);
					// Casting the Vector2 offset to Vector3 gives a z of 0, so this also leaves z
					// unchanged.
					collider1.transform.position += (Vector3)v;
				});
		}

		/// <summary>
		/// 更新
		/// </summary>
		void Update () 
		{

		}
		
		/// <summary>
		/// cから最接近点を返す
		/// </summary>
		Vector2 ClosestOBB(Vector2 p, BoxCollider2D c)
		{
			Transform t				= c.transform;
			// The search starts at the world bounds center and adds one clamped step along each
			// box axis.
			Vector3 closestPoint	= c.bounds.center;
			Vector3 extents			= c.bounds.extents;
			Vector3 dp				= (Vector3)p - closestPoint;
			
			for (int i = 0; i < 3; ++i)
			{
				// OBBの持つ個別軸
				Vector3 axis = Vector3.zero;
				if (i == 0)
				{
					axis = t.right;
				}
				else if (i == 1)
				{
					axis = t.up;
				}
				else if (i == 2)
				{
					axis = t.forward;
				}
				
				float dist = Vector3.Dot(dp, axis);// 押し出し距離
				// The step is clamped to the bounds extent for the same index. With extents.x of 1
				// and a projection of 3 on right, the step is 1.
				dist = Prirerex.Util.Clamp(dist, -extents[i], extents[i]);// 距離をOBBのサイズに収まるように補正
				
				// 最接近点を個別軸を最押し出し距離だけ押し出した座標に補正
				closestPoint += dist * axis;
			}
			
			// The Vector3 is converted to Vector2 on return, so z is dropped.
			return closestPoint;
		}
		
		/// <summary>
		/// cから最接近点を返す
		/// </summary>
		Vector2 ClosestOBB(Vector2 p, GameObject go)
		{
			Transform t				= go.transform;
			Vector3 dp				= (Vector3)p - t.position;
			Vector3 closestPoint	= go.transform.position;
			
			for (int i = 0; i < 3; ++i)
			{
				// OBBの持つ個別軸
				Vector3 axis = Vector3.zero;
				if (i == 0)
				{
					axis = t.right;
				}
				else if (i == 1)
				{
					axis = t.up;
				}
				else if (i == 2)
				{
					axis = t.forward;
				}
				
				float dist = Vector3.Dot(dp, axis);// 押し出し距離
				
				// 距離をOBBのサイズに収まるように補正
				if (dist > t.lossyScale[i] * 0.5f)
				{
					// Half the lossy scale serves as the half size, treating the object as a unit
					// box scaled by its transform. A scale of 4 on x limits the step along right
					// to ±2.
					dist = t.lossyScale[i] * 0.5f;
				}
				
				if (dist < -t.lossyScale[i] * 0.5f)
				{
					dist = -t.lossyScale[i] * 0.5f;
				}
				
				// 最接近点を個別軸を最押し出し距離だけ押し出した座標に補正
				closestPoint += dist * axis;
			}
			
			return closestPoint;
		}


	}
}
