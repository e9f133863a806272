/*
 * Debug buttons launch the Ball at P1 with a velocity from ActionUtil.ShootToTargetVelocity. The
 * two shots differ only in the final flag, false for Normal and true for Arch. Reset puts the ball
 * at the world origin and stops it.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test
{
	public class ShootTest : MonoBehaviour
	{
		public float shotVelocity=10;
		DebugGUI debugGUI;
		GameObject goBall;
		Rigidbody2D ballRigidbody2D;
		GameObject goP1;

		void Awake()
		{
			goBall = Util.Find ( gameObject, "Ball", true );
			ballRigidbody2D = goBall.rigidbody2D;
			goP1 = Util.Find ( gameObject, "P1", true );

			debugGUI = gameObject.AddComponent<DebugGUI>();
			debugGUI.AddButton( "Shoot Normal", delegate(){
				// Gravity is passed as a positive magnitude: a gravity y of -9.81 with
				// gravityScale 2 gives 19.62.
				float gravity = Mathf.Abs( Physics2D.gravity.y * ballRigidbody2D.gravityScale );
				Vector2 velocity = ActionUtil.ShootToTargetVelocity( shotVelocity, gravity, goBall.transform.position, goP1.transform.position, false );
				ballRigidbody2D.velocity = velocity;
			});
			debugGUI.AddButton( "Shoot Arch", delegate(){
				float gravity = Mathf.Abs( Physics2D.gravity.y * ballRigidbody2D.gravityScale );
				Vector2 velocity = ActionUtil.ShootToTargetVelocity( shotVelocity, gravity, goBall.transform.position, goP1.transform.position, true );
				ballRigidbody2D.velocity = velocity;
			});
			debugGUI.AddButton( "Reset", delegate(){
				goBall.transform.position = Vector3.zero;
				ballRigidbody2D.velocity = Vector2.zero;
			});
		}
	}
}
