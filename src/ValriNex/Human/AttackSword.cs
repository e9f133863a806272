/*
 * Chooses the sword attack variant. If targetPosition is more than 2 units above the body, it
 * passes the info and nextState to the jump child; otherwise it passes them to the ground child.
 * Example: a height difference of 2.5 gives a jump attack, while exactly 2.0 gives a ground
 * attack.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Human
{
	public class AttackSword : AttackState
	{
		AttackSwordGround attackGround;
		AttackSwordJump attackJump;
		
		public AttackSword (ParamAccessor param)
			: base (param)
		{
			attackGround = new AttackSwordGround (param);
			attackJump = new AttackSwordJump (param);

			AddChildNode (attackGround);
			AddChildNode (attackJump);
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");

			var targetY = attackActionInfo.targetPosition.y - a.figure.bodyPosition.y;
			if (targetY > 2.0f) {
				// The child states read these properties, so they are copied over before
				// SetCurrent activates the child.
				attackJump.attackActionInfo = attackActionInfo;
				attackJump.nextState = nextState;
				attackJump.SetCurrent(null);
			} else {
				attackGround.attackActionInfo = attackActionInfo;
				attackGround.nextState = nextState;
				attackGround.SetCurrent(null);
			}
		}
	}
}
