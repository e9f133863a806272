/*
 * A bullet weapon whose BoxCollider2D is fetched on first access and cached; boxCollider2DCenter
 * gives that collider's world-space bounds centre.
 */
using UnityEngine;


namespace ValriNex
{
	using Prirerex;



	// 弾を出す武器
	public class FigureBulletWeapon : FigureWeapon
	{
		BoxCollider2D mBoxCollider2D;

		public FigureBulletWeapon()
		{

		}

		public override BoxCollider2D boxCollider2D
		{
			get
			{
				// Unity's == null is also true for a destroyed collider, so a destroyed one is
				// looked up again.
				if (this.mBoxCollider2D == null) {
					this.mBoxCollider2D = Util.GetComponent<BoxCollider2D>(this.gameObject);
				}
				return this.mBoxCollider2D;
			}
		}


		public Vector2 boxCollider2DCenter
		{
			get
			{
				return this.boxCollider2D.bounds.center;
			}
		}
	}


}
