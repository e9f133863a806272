/*
 * Runs a magic attack. It plays the magic animation, then spawns magic at magicTargetFigure if one
 * is set, then makes nextState current. The job list is created once in the constructor and
 * cleared at each activation and deactivation, so it is reused.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.Human
{
	public class AttackMagic : AttackState
	{
		JobLinear jobLinear;

		public AttackMagic (ParamAccessor param)
			: base (param)
		{
			jobLinear = new JobLinear ();
		}

		public override void OnActive (StateTransitionInfo info)
		{
			Log.Assert (nextState != null, "nextStateが指定されてない");
			jobLinear.Clear ();
			jobLinear.Add(new JobFigureAnim(a.controller.figure, "MagicAttack.Attack"));

			// Because the spawn runs as a job, it happens only after the animation job has
			// finished.
			jobLinear.Add (new JobAction (delegate() {
				// ターゲット対象を計算してからスポーンする
				if(attackActionInfo.magicTargetFigure != null){
					a.figure.InvokeSpawnMagic (attackActionInfo.magicTargetFigure);
				}
			}));

			jobLinear.endCallback = delegate {
				nextState.SetCurrent(null);
			};
			jobLinear.Start ();
		}

		public override void OnDeactive (StateTransitionInfo info)
		{
			jobLinear.Clear ();
		}
	}
}
