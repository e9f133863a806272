/*
 * Geometry helpers for 2D box colliders. They build axis-aligned rects from a collider's bounds
 * centre and scaled size, then compute per-axis gaps, push vectors and overlap points between two
 * boxes. ClosestBoxCollider2D instead finds the point on an oriented box nearest a position. Every
 * helper except ClosestBoxCollider2D takes sizes from BoxCollider2DExtents, which ignores
 * rotation.
 */
using UnityEngine;
using System.Linq;
using Prirerex;

namespace ValriNex{
	public static class ColliderUtil {

		// leftの面からrightの面へ突き刺す
		public static Vector2 StickyLeftSide(BoxCollider2D c1,BoxCollider2D c2){
			Vector2 ans = Vector2.zero;
			Rect r1 = BoxCollider2DRect(c1);
			Rect r2 = BoxCollider2DRect(c2);
			ans.x = r2.min.x - r1.max.x;

			if( r1.max.y < r2.min.y ){
				ans.y = r2.min.y - r1.max.y;
			}else if( r2.max.y < r1.min.y ){
				ans.y = r2.max.y - r1.min.y;
			}
			return ans;
		}

		// rightの面からleftの面へ突き刺す
		public static Vector2 StickyRightSide(BoxCollider2D c1,BoxCollider2D c2){
			Vector2 ans = Vector2.zero;
			Rect r1 = BoxCollider2DRect(c1);
			Rect r2 = BoxCollider2DRect(c2);
			// Mirror of StickyLeftSide: x is measured from c1's left edge to c2's right edge and
			// is negative when c2 lies to the left.
			ans.x = r2.max.x - r1.min.x;

			if( r1.max.y < r2.min.y ){
				ans.y = r2.min.y - r1.max.y;
			}else if( r2.max.y < r1.min.y ){
				ans.y = r2.max.y - r1.min.y;
			}
			return ans;
		}
		/// <summary>
		/// On each axis, gives the move that brings c1 to touch c2 plus margin, or 0 if they
		/// already overlap on that axis: centres 0 and 5 with half-widths 1 each and margin 0 give
		/// x = max(0, 5-0-2) = 3.
		/// </summary>
		public static Vector2 StickyVector(BoxCollider2D c1,BoxCollider2D c2,float margin = 0f){
			Log.Assert(c1 != null,"c1がnull");
			Log.Assert(c2 != null,"c2がnull");

			Vector2 ans = Vector2.zero;

			Vector2 center1 = c1.bounds.center;
			Vector2 extents1 = BoxCollider2DExtents(c1);
			Vector2 center2 = c2.bounds.center;
			Vector2 extents2 = BoxCollider2DExtents(c2);

			if(center1.x < center2.x){
				ans.x = Mathf.Max(0,center2.x + margin - center1.x - (extents2.x + extents1.x) );
			}else{
				ans.x = Mathf.Min(0,center2.x - margin - center1.x + (extents2.x + extents1.x) );
			}

			if(center1.y < center2.y){
				ans.y = Mathf.Max(0,center2.y + margin - center1.y - (extents2.y + extents1.y) );
			}else{
				ans.y = Mathf.Min(0,center2.y - margin - center1.y + (extents2.y + extents1.y) );
			}
			return ans;
		}
		
		public static float StickyMagnitude(BoxCollider2D c1,BoxCollider2D c2,float margin){
			return StickyVector(c1,c2,margin).magnitude;
		}

		/// <summary>
		/// Per axis, takes the centre of a box lying strictly inside the other, otherwise the
		/// midpoint between the near edges: r1 0..4 and r2 3..6 give (4+3)/2 = 3.5.
		/// </summary>
		public static Vector2 OverlapCenter(BoxCollider2D c1,BoxCollider2D c2){
			Vector2 ans = Vector2.zero;
			Rect r1 = BoxCollider2DRect(c1);
			Rect r2 = BoxCollider2DRect(c2);

			// 横
			if(r1.min.x < r2.min.x && r2.max.x < r1.max.x){
				// 2が1の内側
				ans.x = r2.center.x;
			}else if(r2.min.x < r1.min.x && r1.max.x < r2.max.x){
				// 1が2の内側
				ans.x = r1.center.x;
			}else if(r1.center.x < r2.center.x){
				ans.x = (r1.max.x + r2.min.x) * 0.5f;
			}else{
				ans.x = (r2.max.x + r1.min.x) * 0.5f;
			}

			// 縦
			if(r1.min.y < r2.min.y && r2.max.y < r1.max.y){
				// 2が1の内側
				ans.y = r2.center.y;
			}else if(r2.min.y < r1.min.y && r1.max.y < r2.max.y){
				// 1が2の内側
				ans.y = r1.center.y;
			}else if(r1.center.y < r2.center.y){
				ans.y = (r1.max.y + r2.min.y) * 0.5f;
			}else{
				ans.y = (r2.max.y + r1.min.y) * 0.5f;
			}
			return ans;
		}

		/// <summary>
		/// Half of size times lossyScale, made positive so a negative scale still yields a valid
		/// box; rotation is not applied.
		/// </summary>
		public static Vector2 BoxCollider2DExtents(BoxCollider2D c){
			return new Vector2(
				Mathf.Abs(c.transform.lossyScale.x * c.size.x),
				Mathf.Abs(c.transform.lossyScale.y * c.size.y)
			) * 0.5f;
		}

		public static Rect BoxCollider2DRect(BoxCollider2D collider){
			Vector2 extentsC1 = BoxCollider2DExtents(collider);
			Vector2 centerC1 = collider.bounds.center;
			return new Rect(centerC1.x-extentsC1.x , centerC1.y-extentsC1.y , extentsC1.x*2f , extentsC1.y*2f);
		}

		// Boundsを回転させたOBBとの最短距離を計算する
		//   Pからの最短距離の点を求める
		public static Vector3 ClosestBoxCollider2D(Vector3 p,BoxCollider2D c){
			
			Transform t = c.transform;
			Vector3 center = c.bounds.center;
			Vector3 extents = c.bounds.extents;
			Vector3 d = p - center;
			
			// XYZ軸チェック
			for(int i=0;i<3;i++){
				Vector3 axis = Vector3.zero;
				if(i==0){
					axis = t.right;  // X軸
				}else if(i==1){
					axis = t.up;     // Y軸
				}else if(i==2){
					axis = t.forward;// Z軸
				}
				float len = Vector3.Dot(d, axis);
				len = Util.Clamp(len, -extents[i], extents[i]);
				center = center + len * axis;
 			}
			
			return center;
		}
	}
}
